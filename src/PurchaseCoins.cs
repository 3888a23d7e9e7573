/*
 * Links the shop buttons to the Purchaser component on the same GameObject and reacts to its
 * results. Purchase outcomes arrive through PurchaseNonConsumableCompleted or PurchaseFailed, and
 * the two flags saved in PlayerPrefs hide the matching buy buttons on later starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CompleteProject;

public class PurchaseCoins : MonoBehaviour
{
    private CompleteProject.Purchaser purchase;

    public GameObject[] buyBtns;
    private int curPanel;
    public Text[] info_txt;
    public GameObject[] okBtn, yesBtn, noBtn;
    public GameObject removeAdsBtn,unlockall_btn;
    private int[] coinsValue = { 500, 1500, 2500, 5000 };

    void Start()
    {
        purchase = gameObject.GetComponent<Purchaser>();
        // GAME_UNLOCK and GAME_NOADS default to 0, so the buttons stay visible until a purchase
        // sets them to 1.
        if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
        {
            unlockall_btn.SetActive(false);
        }
        if (PlayerPrefs.GetInt("GAME_NOADS", 0) == 1)
        {
            removeAdsBtn.SetActive(false);
        }
    }
    public void buyNoAds()
    {
        purchase.BuyNoAds();
    }
    public void buyUnlockAll()
    {
        purchase.BuyUnlockAll();
    }

    public void PurchaseCompleted(int n)
    {
        print("cc " + n);
    }
    public void PurchaseFailed()
    {
        print("Inside Purchase Manager : FAILED");
    }
    public void PurchaseNonConsumableCompleted(int a)
    {
        // a is 0 for the no-ads product and 1 for unlock-all, matching the calls in
        // Purchaser.ProcessPurchase; the same index selects that dialog's text, OK, yes and no
        // objects.
        if(a == 0)
        {
            PlayerPrefs.SetInt("GAME_NOADS", 1);
            info_txt[0].text = "Ads Removed Successfully for 7 Days.";
            removeAdsBtn.SetActive(false);
            okBtn[0].SetActive(true);
            yesBtn[0].SetActive(false);
            noBtn[0].SetActive(false);
            removeAdsBtn.SetActive(false);
            print("Purchased - NO ADS Successfully");
        }
        else if(a == 1)
        {
            PlayerPrefs.SetInt("GAME_UNLOCK", 1);
            okBtn[1].SetActive(true);
            yesBtn[1].SetActive(false);
            noBtn[1].SetActive(false);
            unlockall_btn.SetActive(false);

            info_txt[1].text = "Unlocked All Successfully.";
            print("Purchased - UNLOCK ALL Successfully");
        }
    }

    public void dayCheck()
    {
    }
}
