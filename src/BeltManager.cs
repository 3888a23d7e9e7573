/*
 * Runs a conveyor sorting level. Start gives each bag a random item id and sticker, StartUp spawns
 * seven belt items stacked upward, and the player drags a dummy copy of an item onto the bag with
 * the same id. BeginDrag, Drag and EndDrag share curObjMngr and the dummy, so for one item they
 * must run in that order. Each correct drop raises objCount, grows the bar, speeds the belt in
 * tiers and re-rolls that bag's id, until maxCount ends the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BeltManager : MonoBehaviour {

    /// <summary>
    /// Item id held by each bag, index-aligned with bagMngrs and bagStickers. genRandItem draws
    /// from it, so every new item matches a current bag.
    /// </summary>
    public int[] curBags;
    public SettingsManager settingsMngr;
    public Camera myCamera;
    public GameObject nextBtn, floweP, progressbar, bar, panel1, rewardP,hand;   
    public ItemManager dummyObjMngr,ruObjMngr;
    public Transform startPos,endPos, parent;
    public Vector3 startPosV, endPosV,lstPos;
    public List<GameObject> tempList = new List<GameObject>();
    /// <summary>
    /// Vertical gap between stacked items.
    /// </summary>
    float glassSpace = 3f;
    public Text countTxt;    
    public int objCount, maxCount;
    public float speed;
    public GameObject[] bagStickers;
    public ItemManager[] bagMngrs;
    public Sprite[] objSprs, bagSprs;
    public AudioSource rev;

    float dist;
    ItemManager itemMngr;
    ItemManager curObjMngr;
    void Start()
    {        
        // Sized to bagMngrs; bagStickers must have at least as many entries.
        curBags = new int[bagMngrs.Length];

        startPosV = startPos.transform.position;
        endPosV = endPos.transform.position;
        // The first spawned item goes at the start marker.
        lstPos = startPosV;
        CommonManager.GenerateRandArray(curBags, objSprs.Length);

        for (int i = 0; i < curBags.Length; i++)
        {
            CommonManager.SetSprite(bagStickers[i], objSprs[curBags[i]], 50f);            
            bagMngrs[i].myID = curBags[i];            
        }
        ShowCountTxt();
        
    }
	void Update () {
	    
	}
    public void StartUp()
    {
        panel1.SetActive(false);
        // Spawns the first seven items, each 3 units above the one before.
        for (int i = 0; i < 7; i++)
        {
            genRandItem();
        }      
    }

    /// <summary>
    /// The real item is hidden (alpha 0) while the dummy carries its sprite under the pointer;
    /// isDraging flags the item's MoveManager for the length of the drag.
    /// </summary>
    public void BeginDrag(ItemManager objMngr)
    {
        curObjMngr = objMngr;
        curObjMngr.Iam.GetComponent<MoveManager>().isDraging = true;
        curObjMngr.myCanvasGroup.alpha = 0;
        CommonManager.CGControl(curObjMngr.Iam, false);        
        CommonManager.SetSprite(dummyObjMngr.Iam, curObjMngr.myImg.sprite, 100f);
        dummyObjMngr.Iam.SetActive(true);
    }        
    public void Drag()
    {
        dummyObjMngr.Iam.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));            
    }
    public void EndDragDummy()
    {
        print("dummy Hide");
        dummyObjMngr.Iam.SetActive(false);
    }

    /// <summary>
    /// The item is made visible again before the bag test, so a miss simply leaves it where it was.
    /// A hit needs the dummy within 1 unit of a bag and the item's id equal to that bag's id.
    /// </summary>
    public void EndDrag()
    {     
        curObjMngr.Iam.GetComponent<MoveManager>().isDraging = false;
        dummyObjMngr.Iam.SetActive(false);
        curObjMngr.myCanvasGroup.alpha = 1;
        curObjMngr.Iam.SetActive(true);
        CommonManager.CGControl(curObjMngr.Iam, true);
        for (int i = 0; i < bagMngrs.Length; i++)
        {
            dist = Vector3.Distance(dummyObjMngr.Iam.transform.position, bagMngrs[i].Iam.transform.position);
            if (dist < 1)
            {
                if (curObjMngr.myMoveMngr.myID == bagMngrs[i].myID)
                {                                          
                    settingsMngr.DropSnd();
                    curObjMngr.myCanvasGroup.alpha = 0;
                    CommonManager.CGControl(curObjMngr.Iam, false);
                    objCount++;
                    rev.Play();
                    // Each hit adds 0.1 to the bar's x scale, so ten hits add 1.
                    bar.transform.localScale = new Vector3(bar.transform.localScale.x + 0.1f, 1, 1);
                    ShowCountTxt();                                        
                    // Reaching maxCount hides the whole belt parent and finishes the level.
                    if (objCount >= maxCount)
                    {
                        print("Level Finished");
                        parent.gameObject.SetActive(false);
                        LevelFinished();
                    }
                    else
                    {
                        StartCoroutine(ChangeBag(bagMngrs[i]));
                        // Speed tiers by hits so far: for example, objCount 16 gives 2.2, 31 gives
                        // 2.6 and 46 gives 3.
                        if (objCount > 45)
                        {
                            speed = 3;
                        }
                        else if (objCount > 40)
                        {
                            speed = 2.8f;
                        }
                        else if (objCount > 30)
                        {
                            speed = 2.6f;
                        }
                        else if (objCount > 20)
                        {
                            speed = 2.4f;
                        }
                        else if (objCount > 15)
                        {
                            speed = 2.2f;
                        }
                        else
                        {
                            speed = 2f;
                        }
                    }
                    
                }                        
            }           
        }
    }

    /// <summary>
    /// After 0.25 s, plays the reward particles at the bag and shrinks it to 0.1 over 0.5 s, then
    /// grows it to 0.7 after a 0.5 s delay. The new id is drawn from all sprites and may repeat an
    /// existing one. The sticker is swapped at once, not when the bag is at its smallest.
    /// </summary>
    IEnumerator ChangeBag(ItemManager bagMgr)
    {
        yield return new WaitForSeconds(0.25f);
        rewardP.transform.position = bagMgr.Iam.transform.position;
        rewardP.GetComponent<ParticleSystem>().Play();
        iTween.ScaleTo(bagMgr.Iam, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
        iTween.ScaleTo(bagMgr.Iam, iTween.Hash("scale", new Vector3(0.7f, 0.7f, 0.7f), "delay", 0.5f, "time", 0.6f, "easetype", iTween.EaseType.easeOutBack));
        int objID = Random.Range(0, objSprs.Length);
        // The changed bag's own entry in curBags takes the new id.
        int bagID = System.Array.IndexOf(bagMngrs, bagMgr);
        CommonManager.SetSprite(bagMgr.myPart, objSprs[objID], 50);
        bagMgr.myID = objID;
        curBags[bagID] = objID;
    }

    void StickerChange()
    {
    
    }
   /// <summary>
   /// Places the new item 3 units above the last one in tempList (a last item at y 5 gives y 8),
   /// keeping the x and z of lstPos. The item takes the id and sprite of a randomly chosen current
   /// bag, and its name embeds that id.
   /// </summary>
   public void genRandItem()
    {
        if(tempList.Count!=0)
        lstPos.y = tempList[tempList.Count-1].transform.position.y + glassSpace;

        GameObject obj = Instantiate(ruObjMngr.Iam);        
        obj.transform.SetParent(parent);
        obj.transform.localScale = Vector3.one;
        int rand = Random.Range(0, curBags.Length);
        obj.GetComponent<Image>().sprite = objSprs[curBags[rand]];
        obj.transform.position = lstPos;
        obj.name = "Obj"+ curBags[rand];
        MoveManager objMngr = obj.GetComponent<MoveManager>();
        objMngr.isOnScene = true;
        objMngr.myID = curBags[rand];
        tempList.Add(obj);
    }
    void LevelFinished()
    {
        progressbar.SetActive(false);
        nextBtn.SetActive(true);
        // Marks Level9 as completed in PlayerPrefs.
        PlayerPrefs.SetInt("Level9", 1);
        floweP.gameObject.SetActive(true);
        settingsMngr.LevelFinishSnd();
        settingsMngr.BtnClickSnd();
    }
    void ShowCountTxt()
    {        
        // Shows the hits still needed; for example, maxCount 50 and objCount 12 shows 38.
        countTxt.text = "" + (maxCount - objCount);
    }



}
