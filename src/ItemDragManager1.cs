/*
 * Matches six shuffled drag objects to six destinations. Each drag object takes a random
 * destination's sprite and group, and dropping it within 15 units of that destination hides it and
 * turns the destination's colour to white. Six successful drops log the end of the level.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemDragManager1 : MonoBehaviour
{
    public Camera myCamera;
    public Color tempClr;
    public ParticleSystem partcle;
    public GameObject[] dragObjs;
    public GameObject[] destObjs;
    public GameObject[] items0;
    public GameObject[] items1;
    public GameObject[] items2;
    public GameObject[] items3;
    public GameObject[] items4;
    public GameObject[] items5;
    public Sprite[] itemSprs;

    int dragSuccessCount;
    int rand;
    ItemManager dragObjMngr;
    ItemManager destObjMngr;
    int[] itemAry;
    List<int> itemList = new List<int>(); 

    // Use this for initialization
    void Start()
    {
        // The shuffle size is fixed at six, so dragObjs may hold at most six objects.
        itemAry = new int[6];
        GenerateRandDragItems();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void GenerateRandDragItems()
    {
        // Draws from a list of 0 to 5 without replacement, giving a permutation; the list is empty
        // again when the loop ends.
        for (int i = 0; i < itemAry.Length; i++)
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
            float x = 0, y = 0;
            Sprite sp = destObjs[itemAry[i]].GetComponent<UnityEngine.UI.Image>().sprite;
            dragObjs[i].GetComponent<UnityEngine.UI.Image>().sprite = sp;
            // Copying myGroup is what ties the drag object to its destination in HitTest.
            dragObjs[i].GetComponent<ItemManager>().myGroup = destObjs[itemAry[i]].GetComponent<ItemManager>().myGroup;
            x = sp.bounds.size.x * 100;
            y = sp.bounds.size.y * 100;
            dragObjs[i].GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        }
    }

    public void HitTest(GameObject obj)
    {
        dragObjMngr = obj.GetComponent<ItemManager>();
        float dist = 0;
        dist = Vector3.Distance(obj.transform.position, destObjs[dragObjMngr.myGroup].transform.position);
        if (dist < 15)
        {
            obj.SetActive(false);
            destObjs[dragObjMngr.myGroup].GetComponent<UnityEngine.UI.Image>().color = Color.white;
            partcle.gameObject.transform.position = destObjs[dragObjMngr.myGroup].transform.position;
            partcle.Emit(30);
            dragSuccessCount++;
            if (dragSuccessCount >= 6)
            {
                print("Level finished");
            }
        }
        else
        {
            // A missed drop sends the object back to the local position that ItemManager recorded
            // at Start.
            obj.transform.localPosition = dragObjMngr.myStartPos;
        }
    }
    public void OnDrag(GameObject obj)
    {
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        obj.transform.SetAsLastSibling();
    }
}
