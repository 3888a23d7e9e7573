/*
 * Bagging scene for the sweets customer, with the same drag-to-bag flow as the other checkout
 * scenes. Start begins the hand hint from tableItem[0] to the bag, then fills four cake and cake2
 * images with sweet sprites sized from their bounds. A drop within 30 units of the bag hides the
 * held item and shows its bag copy. It then plays a sound and sparks and ends the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkoutSweet : MonoBehaviour {

    public Image[] cake, cake2;
    public Text[] barcode1;
    public Vector3 pos;
    public GameObject[] tableItem, bagItem;
    public GameObject curItem, bag, nextBtn, ad,hand;
    public Camera cam;
    public AudioSource revSnd;
    public GameObject[] chars;
    public ParticleSystem spark, flower1, flower2;

    int itemNo;
    // Use this for initialization
    void Start()
    {
        ShowHand();
        for (int a = 0; a < 4; a++)
        {
            cake[a].sprite = tempVariable.sweetSp[a];
            cake2[a].sprite = tempVariable.sweetSp[a];
            float wid, he;
            // Uses the same bounds-times-100 sizing as the sweet cash scene, so a 2 by 1 sprite
            // gets a 200 by 100 rect.
            wid = tempVariable.sweetSp[a].bounds.size.x * 100;
            he = tempVariable.sweetSp[a].bounds.size.y * 100;
            cake[a].GetComponent<RectTransform>().sizeDelta = new Vector2(wid, he);
            cake2[a].GetComponent<RectTransform>().sizeDelta = new Vector2(wid, he);
        }
        chars[tempVariable.sweetCharNo].SetActive(true);
    }
    void ShowHand()
    {
        CommonManager.arrowhandAnim(hand, tableItem[0].gameObject, bag, 1.3f);
    }

    public void bDragItem(int no)
    {
        iTween.Stop(hand);
        hand.SetActive(false);
        curItem = tableItem[no].gameObject;
        pos = curItem.transform.position;
        itemNo = no;
    }
    public void dragItem()
    {
        // The held item follows the pointer at 100 units from the camera until dropItem runs.
        curItem.transform.position = (cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100)));
    }

    public void dropItem()
    {
        float dist = Vector3.Distance(curItem.transform.position, bag.transform.position);

        if (dist < 30)
        {
            curItem.gameObject.SetActive(false);
            bagItem[itemNo].gameObject.SetActive(true);
            curItem.transform.position = pos;
            revSnd.Play();
            spark.Emit(30);
            checkLevelEnd();
        }
        else
        {
            curItem.transform.position = pos;
        }
    }
    void checkLevelEnd()
    {
        // count is fixed at 1, so endLevel runs after the first bagged item.
        int count = 1;
        print(count);
        if (count == 1)
        {
            endLevel();
        }
    }
    void endLevel()
    {
        print("Finished");
        ad.SetActive(true);
        // This writes the same Level3 key as the cake checkout.
        PlayerPrefs.SetInt("Level3",1);
        nextBtn.SetActive(true);
        flower1.Play();
        flower2.Play();
    }
}
