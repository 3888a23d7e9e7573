/*
 * Drives a drag game with six item groups. Each draggable object shows the next item of its group,
 * and dropping it near the group's destination reveals that item in the scene and loads the
 * following one. Per-group counters (item0C to item5C) track progress, while the shared tempAry
 * and rand fields carry the chosen group between steps. After 36 successful drops the level is
 * finished, and a delayed panel and a hand hint introduce the first drag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemDragManager : MonoBehaviour
{
    public GameObject nextBtn;
    public GameObject panel;
    public GameObject hand;
    public Camera myCamera;
    public Color tempClr;
    public ParticleSystem partcle;
    public GameObject[] dragObjs;
    public GameObject[] destObjs;
    public GameObject[] groupObjs;
    public GameObject[] items0;
    public GameObject[] items1;
    public GameObject[] items2;
    public GameObject[] items3;
    public GameObject[] items4;
    public GameObject[] items5;
    public GameObject[] tempAry;
    public Sprite[] itemSprs;
    public AudioSource revSnd;

    int dragSuccessCount;
    int rand, item0C, item1C, item2C, item3C, item4C, item5C;
    ItemManager dragObjMngr;
    ItemManager destObjMngr;
    int[] itemAry;
    List<int> itemList = new List<int>(); 

    // Use this for initialization
    void Start()
    {
        // The panel appears after 1.5 seconds and the hand hint 0.3 seconds after that, while the
        // first sprites are set right away.
        Invoke("ShowPropsPanel", 1.5f);
        SetSpriteForPanelProps();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ShowPropsPanel()
    {
        panel.SetActive(true);
        Invoke("ShowHand", .3f);
    }
    void ShowHand()
    {
        CommonManager.arrowhandAnim(hand, dragObjs[0], destObjs[0], 1f);
    }
    void SetSpriteForPanelProps()
    {
        // Each of the six drag objects starts with the sprite at index rand of its group; rand is
        // still 0 when Start calls this, so the first item of each group is shown.
        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
            {
                tempAry = items0;
            }
            else if (i == 1)
            {
                tempAry = items1;
            }
            else if (i == 2)
            {
                tempAry = items2;
            }
            else if (i == 3)
            {
                tempAry = items3;
            }
            else if (i == 4)
            {
                tempAry = items4;
            }
            else if (i == 5)
            {
                tempAry = items5;
            }
            Sprite sp = tempAry[rand].GetComponent<UnityEngine.UI.Image>().sprite;
            SetSprite(sp, dragObjs[i]);
        }
    }
    void SetSprite(Sprite sp, GameObject obj)
    {
        float x = 0, y = 0;
        obj.GetComponent<UnityEngine.UI.Image>().sprite = sp;
        // Sprite bounds are in world units; multiplying by 100 gives the UI size in pixels for a
        // sprite imported at 100 pixels per unit.
        x = sp.bounds.size.x * 100;
        y = sp.bounds.size.y * 100;
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
    }

    void GenerateRandDragItems()
    {
        itemAry = new int[destObjs.Length];

        for(int i = 0; i < itemAry.Length; i++)
        {
            itemList.Add(i);
        }
        for (int i = 0; i < itemAry.Length; i++)
        {
            rand = Random.Range(0, itemList.Count);
            itemAry[i] = itemList[rand];
            itemList.RemoveAt(rand);
        }
        for (int i = 0; i < dragObjs.Length; i++)
        {
            Sprite sp = destObjs[i].GetComponent<UnityEngine.UI.Image>().sprite;
            SetSprite(sp, dragObjs[i]);
        }
    }

    public void HitTest(GameObject obj)
    {
        dragObjMngr = obj.GetComponent<ItemManager>();
        float dist = 0;
        // Only the destination of the object's own group counts, and the drop must land within 25
        // units of it.
        dist = Vector3.Distance(obj.transform.position, destObjs[dragObjMngr.myGroup].transform.position);
        if (dist < 25)
        {
            // rand takes the group's counter before it increments, so the first drop reveals item
            // 0, the second item 1, and so on.
            if (dragObjMngr.myGroup == 0)
            {
                tempAry = items0;
                rand = item0C++;
            }
            else if (dragObjMngr.myGroup == 1)
            {
                tempAry = items1;
                rand = item1C++;
            }
            else if (dragObjMngr.myGroup == 2)
            {
                tempAry = items2;
                rand = item2C++;
            }
            else if (dragObjMngr.myGroup == 3)
            {
                tempAry = items3;
                rand = item3C++;
            }
            else if (dragObjMngr.myGroup == 4)
            {
                tempAry = items4;
                rand = item4C++;
            }
            else if (dragObjMngr.myGroup == 5)
            {
                tempAry = items5;
                rand = item5C++;
            }
            tempAry[rand].SetActive(true);
            // Worked example: on a group's third drop rand is 2, so item 2 is revealed and the
            // object goes home showing item 3's sprite. On the sixth drop rand is 5 and the object
            // is hidden, so each group holds six items.
            if (rand < 5)
            {
                obj.transform.localPosition = dragObjMngr.myStartPos;
                Sprite sp = tempAry[++rand].GetComponent<UnityEngine.UI.Image>().sprite;
                SetSprite(sp, obj);
            }
            else
            {
                obj.SetActive(false);
            }

            obj.transform.localPosition = dragObjMngr.myStartPos;
            partcle.gameObject.transform.position = destObjs[dragObjMngr.myGroup].transform.position;
            partcle.Emit(30);
            revSnd.Play();
            // 36 is reached after six drops in each of the six groups; the panel then plays its
            // closing animation and the next button appears.
            dragSuccessCount++;
            if (dragSuccessCount >= 36)
            {
                print("Level finished");
                panel.GetComponent<Animator>().Play("PropsPanelAnim1");
                nextBtn.SetActive(true);
            }
        }
        else
        {
            obj.transform.localPosition = dragObjMngr.myStartPos;
        }
    }
    public void OnDrag(GameObject obj)
    {
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        // SetAsLastSibling draws the dragged object above its siblings in the UI.
        obj.transform.SetAsLastSibling();
    }
    /// <summary>
    /// Starting any drag ends the hand hint for good.
    /// </summary>
    public void BeginDrag()
    {
        iTween.Stop(hand);
        hand.SetActive(false);
    }
}
