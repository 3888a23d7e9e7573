/*
 * Runs a sweet-shop round: four customers come in one after another, and each is given a shuffled
 * order of items shown on a panel. GenerateRandDragItems fills the panel and the wanted-item list,
 * then calls customerEntry, which walks a random character in and opens the panel and basket.
 * HitTest accepts a drop near the basket only if the item is still wanted. When the order is
 * empty, customerExit walks the customer out and GotoNextCustomer clears the basket and starts the
 * next order, until levelC reaches 4.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SweetCollectManager : MonoBehaviour
{

    public Camera myCamera;
    public GameObject dragObj, basket, nextBtn, panel1, charPos1, charPos2, charPos3, customer;
    public ParticleSystem partcle;
    public GameObject[] panelProps, basketProps;
    public Sprite[] itemSprs;
    public GameObject[] btns;
    public AudioSource revSnd;
    /// <summary>
    /// dragSuccessCount is both the number of items in the basket this round and the index of the
    /// next basketProps slot.
    /// </summary>
    public int dragSuccessCount, rand, curItemID;
    private GameObject curChar;
    public List<int> curItemList = new List<int>();
    public List<GameObject> chars = new List<GameObject>();
    ItemManager dragObjMngr, destObjMngr;
    int[] itemAry;
    public List<int> vegList2 = new List<int>();
    List<int> itemList = new List<int>();
    public int levelC;

    // Use this for initialization
    void Start()
    {
        basket.SetActive(false);
        panel1.SetActive(false);
        // The names "0" to "3" keep each character's original index after removal from chars, and
        // customerEntry stores that index in tempVariable.sweetCharNo. chars needs at least four
        // entries.
        for (int a = 0; a < 4; a++)
        {
            chars[a].name = a.ToString();
        }

        GenerateRandDragItems();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The drag image is sized at 120 per sprite world unit. A sprite 1.5 by 1 units gives 180 by
    /// 120. It is placed at the pointer, 100 units from the camera.
    /// </summary>
    public void OnDrag(int n)
    {
        curItemID = n;
        dragObj.GetComponent<Image>().sprite = itemSprs[n];
        Sprite spr = dragObj.GetComponent<Image>().sprite;
        float width, height;
        width = spr.bounds.size.x * 120;
        height = spr.bounds.size.y * 120;
        dragObj.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        dragObj.SetActive(true);
        dragObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }

    public void HitTest()
    {
        float dist = Vector3.Distance(basket.transform.position, dragObj.transform.position);
        if (dragSuccessCount < panelProps.Length)
        {

            bool isCorrect = false;
            int ind = 0;
            // If the id appears more than once, ind ends on the last match, and only that entry is
            // removed.
            for (int a = 0; a < curItemList.Count; a++)
            {
                if (curItemID == curItemList[a])
                {
                    isCorrect = true;
                    ind = a;
                }
            }

            // A drop counts only within 30 units of the basket and for a still-wanted item. A
            // wrong or far drop just hides the drag image below.
            if (dist < 30 && isCorrect)
            {
                curItemList.RemoveAt(ind);
                for (int a = 0; a < panelProps.Length; a++)
                {
                    if (curItemID == panelProps[a].GetComponent<ItemManager>().myID)
                    {
                        panelProps[a].GetComponent<ItemManager>().myPart.SetActive(true);
                    }
                }
                // basketProps needs at least as many entries as panelProps, since dragSuccessCount
                // can reach panelProps.Length.
                basketProps[dragSuccessCount].GetComponent<Image>().sprite = itemSprs[curItemID];
                Sprite spr = basketProps[dragSuccessCount].GetComponent<Image>().sprite;
                float width, height;
                width = spr.bounds.size.x * 100;
                height = spr.bounds.size.y * 100;
                basketProps[dragSuccessCount].GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                basketProps[dragSuccessCount].SetActive(true);
                dragSuccessCount++;
                partcle.Emit(30);
                revSnd.Play();
                if (curItemList.Count <= 0)
                {
                    levelC++;
                    // After the fourth order the customer leaves at once, all item buttons stop
                    // taking input, and the next button appears. Earlier orders leave after 0.5 s.
                    if (levelC >= 4)
                    {
                        customerExit();
                        print("Game Finished");
                        for (int a = 0; a < btns.Length; a++)
                        {
                            btns[a].GetComponent<CanvasGroup>().interactable = false;
                            btns[a].GetComponent<CanvasGroup>().blocksRaycasts = false;
                        }
                        nextBtn.SetActive(true);
                    }
                    else
                    {
                        Invoke("customerExit", 0.5f);
                    }
                }

            }
        }
        dragObj.SetActive(false);
    }

    void customerExit()
    {
        basket.SetActive(false);
        panel1.SetActive(false);
        // The customer moves to charPos3 over 5 s. The next one is prepared 3 s later, while the
        // exit is still under way.
        iTween.MoveTo(customer, charPos3.transform.position, 5);
        // The fourth customer's exit brings in no other.
        if (levelC < 4)
            Invoke("GotoNextCustomer", 3);

    }

    void customerEntry()
    {
        // The choice draws from the characters not yet used, because each one is removed below.
        int rand = Random.Range(0, chars.Count);
        print(rand);
        if (curChar != null)
        {
            curChar.SetActive(false);
        }
        tempVariable.sweetCharNo = int.Parse(chars[rand].name);
        chars[rand].SetActive(true);
        curChar = chars[rand];
        // Each character is removed once shown, so no character comes back; four customers enter.
        chars.RemoveAt(rand);
        customer.transform.position = charPos1.transform.position;
        iTween.MoveTo(customer, charPos2.transform.position, 2);
        Invoke("ShowPopups", 2);

    }

    void ShowPopups()
    {
        basket.SetActive(true);
        panel1.SetActive(true);
    }

    /// <summary>
    /// Clears the basket and the panel highlights before a new order is drawn, so nothing from the
    /// last customer stays visible.
    /// </summary>
    void GotoNextCustomer()
    {

        dragSuccessCount = 0;
        for (int a = 0; a < basketProps.Length; a++)
        {
            basketProps[a].SetActive(false);
        }
        for (int a = 0; a < panelProps.Length; a++)
        {
            panelProps[a].GetComponent<ItemManager>().myPart.SetActive(false);
        }
        GenerateRandDragItems();
    }

    void GenerateRandDragItems()
    {
        itemAry = new int[itemSprs.Length];
        itemList.Clear();
        // Draws sprite indices without replacement to shuffle them. With 5 sprites, each pass
        // picks one of the remaining indices, giving an order such as 3,0,4,1,2.
        for (int a = 0; a < itemAry.Length; a++)
        {
            itemList.Add(a);
        }
        for (int a = 0; a < itemAry.Length; a++)
        {
            rand = Random.Range(0, itemList.Count);
            itemAry[a] = itemList[rand];
            itemList.RemoveAt(rand);
        }
        // Only the first panelProps.Length shuffled ids are used, so itemSprs must hold at least
        // that many. curItemList is appended to, not cleared, and is empty here only because a
        // round ends once HitTest has removed every item.
        for (int a = 0; a < panelProps.Length; a++)
        {
            float width, height;
            Sprite spr;
            spr = itemSprs[itemAry[a]];
            panelProps[a].GetComponent<Image>().sprite = spr;
            panelProps[a].GetComponent<ItemManager>().myID = itemAry[a];
            curItemList.Add(itemAry[a]);
            width = spr.bounds.size.x * 100;
            height = spr.bounds.size.y * 100;
            panelProps[a].GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            tempVariable.sweetSp[a] = spr;
            
        }
        customerEntry();

    }
}
