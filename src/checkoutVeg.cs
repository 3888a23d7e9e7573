/*
 * Bagging scene for vegetable customers that also decides whether another customer follows. Start
 * labels six items with their weights, sets the sprites, shows the customer at CharCount, and
 * starts the hand hint. Dropping an item within 30 units of the bag moves it into the bag. When
 * all six table items are hidden, endLevel advances CharCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class checkoutVeg : MonoBehaviour {

    public Image[] tableItem, bagItem;
    public Text[] barcode1 ;
    public Vector3 pos;
    public GameObject curItem,bag,nextBtn,ad,hand,NextCustomerBtn;
    public Camera cam;
    public AudioSource revSnd;
    public GameObject[] chars;
    public ParticleSystem spark, flower1, flower2;

    int itemNo;
    // Use this for initialization
    void Start () {
        for (int a = 0; a < 6; a++)
        {
            // The bag images show the same vegetables as the table items.
            barcode1[a].text = tempVariable.vegWeight[a];
            tableItem[a].sprite = tempVariable.vegSp[a];
            bagItem[a].sprite = tempVariable.vegSp[a];
        }
        chars[tempVariable.vegCharNo[tempVariable.CharCount]].SetActive(true);
        ShowHand();
    }
    void ShowHand()
    {
        CommonManager.arrowhandAnim(hand, tableItem[0].gameObject, bag, 1.3f);
    }
	
	public void bDragItem (int no) {
        iTween.Stop(hand);
        hand.SetActive(false);
        curItem = tableItem[no].gameObject;
        pos = curItem.transform.position;
        itemNo = no;
	}
	public void dragItem(){
		curItem.transform.position = (cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,100)));
	}

	public void dropItem(){
        // Distance is measured in world units between the held item and the bag.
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
        int count = 0;
        for (int a = 0; a < 6; a++)
        {
            // Only inactive table items count, so all six must be bagged before endLevel runs.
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
        // CharCount rises by one for each finished customer. If the new value is below 4, only
        // NextCustomerBtn appears; for example, going from 2 to 3 offers another customer. Going
        // from 3 to 4 sets Level1 and shows the ad, the next button and the flowers.
        tempVariable.CharCount++;
        if(tempVariable.CharCount<4)
        {
            NextCustomerBtn.SetActive(true);
        }
        else{
        PlayerPrefs.SetInt("Level1", 1);
        print("Finished");
        ad.SetActive(true);
        nextBtn.SetActive(true);
        flower1.Play();
        flower2.Play();
        }
    }
    
  
}
