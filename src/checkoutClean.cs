/*
 * Bagging scene for the cleaning customer's six items. Start copies the sprites and the sizes in
 * cleanSize and cleanSize2 to both the table and bag images, and a hand animation hints at
 * dragging from the first item to the bag. Each drop within 30 units of the bag hides the table
 * item and shows its bag copy. checkLevelEnd finishes the level once all six table items are
 * inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkoutClean : MonoBehaviour
{

    public Image[] tableItem, bagItem;
    public Text[] barcode1;
    public Vector3 pos;
    public GameObject curItem, bag, nextBtn, ad, hand;
    public Camera cam;
    public AudioSource revSnd;
    public GameObject[] chars;
    public ParticleSystem spark, flower1, flower2;

    int itemNo;
        // Use this for initialization
    void Start ()
    {
        for (int a = 0; a < 6; a++)
        {
            bagItem[a].sprite = tempVariable.cleanSp[a];
            tableItem[a].sprite = tempVariable.cleanSp[a];
            tableItem[a].GetComponent<RectTransform>().sizeDelta = new Vector2( tempVariable.cleanSize[a], tempVariable.cleanSize2[a]);
            bagItem[a].GetComponent<RectTransform>().sizeDelta = new Vector2(tempVariable.cleanSize[a], tempVariable.cleanSize2[a]);
        }
        chars[tempVariable.cleanCharNo].SetActive(true);
        ShowHand();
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
        // pos is where the item snaps back to after a missed drop. It is also where a bagged item
        // is put back after being hidden.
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
            // itemNo links the held table item to the bag image at the same index.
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
        int count = 0;
        // Counts hidden table items, and any table item that is inactive for any reason counts
        // toward the six. The level ends only when all six are hidden.
        for (int a = 0; a < 6; a++)
        {
            if (!tableItem[a].gameObject.activeSelf)
            {
                count++;
            }
        }
        print(count);
        if (count == 6)
        {
            endLevel();
        }
    }
    void endLevel()
    {
        ad.SetActive(true);
        print("Finished");
        nextBtn.SetActive(true);
        PlayerPrefs.SetInt("Level4",1);
        flower1.Play();
        flower2.Play();
    }
}
