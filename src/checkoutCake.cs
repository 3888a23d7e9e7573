/*
 * Bagging scene for the cake customer. Four cake sprites are copied into two image sets, and a
 * hand animation points from the first cake to the bag. The player then drags table items into the
 * bag. bDragItem stops the hand and stores which item is held and where it started. dropItem bags
 * the item if it lands within 30 units of the bag; otherwise it returns the item to its start.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkoutCake : MonoBehaviour
{

    public Image[] cake, cake2;
    public Text[] barcode1;
    public Vector3 pos;
    public GameObject[] tableItem, bagItem;
    public GameObject curItem, bag, nextBtn, ad, hand;
    public Camera cam;
    public AudioSource revSnd;
    public GameObject[] chars;
    public ParticleSystem spark, flower1, flower2;

    int itemNo;
    // Use this for initialization
    void Start()
    {
        for (int a = 0; a < 4; a++)
        {
            cake[a].sprite = tempVariable.cakeSp[a];
            cake2[a].sprite = tempVariable.cakeSp[a];
        }
        chars[tempVariable.cakeCharNo].SetActive(true);
        ShowHand();
    }
    void ShowHand()
    {
        CommonManager.arrowhandAnim(hand, cake[0].gameObject, bag, 1.3f);
    }

    public void bDragItem(int no)
    {
        iTween.Stop(hand);
        hand.SetActive(false);

        // no indexes both tableItem and bagItem, so the two arrays must match item for item.
        curItem = tableItem[no].gameObject;
        pos = curItem.transform.position;
        itemNo = no;
    }
    public void dragItem()
    {
        curItem.transform.position = (cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100)));
    }

    public void dropItem()
    {
        float dist = Vector3.Distance(curItem.transform.position, bag.transform.position);

        if (dist < 30)
        {
            curItem.gameObject.SetActive(false);
            bagItem[itemNo].gameObject.SetActive(true);
            // The hidden item is put back at its start spot, so it is not left lying by the bag.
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
        // count is fixed at 1, so the first bagged item ends the level.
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
        nextBtn.SetActive(true);
        PlayerPrefs.SetInt("Level3",1);
        flower1.Play();
        flower2.Play();
    }
}
