/*
 * Runs a two-phase sorting game on a UI canvas. In the first phase, arr2.Count items drawn at
 * random in Start are dragged from a tray onto their matching stand slots. A slot turns from
 * myColor to gColor when its item is placed, and once the first seven arr2 items are placed, the
 * girl leaves and guests arrive one at a time. For each guest, six distinct items are drawn into
 * arr3 and dragged, through one shared dummy image, into the basket; tick and arr3 shrink together
 * until that guest is served, and four guests end the level. Reward-ad events unlock items whose
 * flags are saved as a string of "0"/"1" characters under the "Cleaning" PlayerPrefs key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CleaningManager : MonoBehaviour
{
    //items
    public Image[] standItem;
    public Image[] trayItem;
    public Image[] trayItem2;
    public List<int> arr1 = new List<int>();
    public List<int> arr2 = new List<int>();
    public List<int> arr3 = new List<int>();
    public List<int> arr4 = new List<int>();
    public List<GameObject> chars = new List<GameObject>();
    public List<GameObject> tick = new List<GameObject>();
    public List<GameObject> tick2 = new List<GameObject>();
    //Color
    public Color myColor; public Color gColor;
    public Sprite[] itemSp;
    public Animator tray; public Animator tray2;
    public ParticleSystem Spark;
    public Camera cam;
    public GameObject curItem;
    public GameObject girlChar; public GameObject guestChar;
    public GameObject girlPosInObj; public GameObject girlPosOutObj; public GameObject charPos1Obj; public GameObject charPos2Obj; public GameObject charPos3Obj;
    public GameObject basket; public GameObject dummy; public GameObject dragI; public GameObject curChar;
    public Vector3 pos;
    public Vector3 girlposIn; public Vector3 girlPosOut; public Vector3 charPos1; public Vector3 charPos2; public Vector3 charPos3;
    public GameObject nextBtn;
    public GameObject popup;
    public AudioSource revSnd;
    /// <summary>
    /// Index of the item being dragged in either phase; used for the standItem, itemSp and
    /// dragItem4 lookups.
    /// </summary>
    int itemNo;
    /// <summary>
    /// Next free basket slot for the current guest; reset to 0 each round and used to index
    /// basketItem and the tempVariable size arrays.
    /// </summary>
    int count;
    public GameObject[] basketItem;
    public GameObject[] dragItem4;
    /// <summary>
    /// Number of guests served; the level ends when it reaches 4.
    /// </summary>
    int player;
    int charNo;

    /// <summary>
    /// Position of the dummy drag image at Start; every guest-phase drop sends the dummy back here.
    /// </summary>
    private Vector3 dummyStartPos;

    //rewardVideo
    public GameObject adPop1, adPop2;
    public GameObject[] rewardBtn;
    public GameObject curRewardBtn;
    private int[] makeReward = new int[] { 2, 13, 17, 12, 8, 4 };
    /// <summary>
    /// Maps each reward slot to the item index it unlocks; slot 1, for example, unlocks item 13.
    /// </summary>
    private int[] lockNo = new int[] { 2, 13, 17, 12, 8, 4 };
    private int curRewardId;
    private bool isAvailable;
    public ParticleSystem rewardPart;
    //Levels
    public Image[] panel3PropsImg = new Image[24];
    /// <summary>
    /// Filled from and written back to the "Cleaning" PlayerPrefs string, one character per slot,
    /// in the same order as rewardBtn and lockNo.
    /// </summary>
    public string[] levelsComplete=new string[6]; // 0 For not comolete, 1 for complete
    private void Start()
    {
        dummyStartPos = dummy.transform.position;
       
        tray2.Play("New State");
        // Fills arr1 with 0,1,2,… and keeps a copy in arr4, because arr1 is used up by the draws
        // below and is rebuilt from arr4 for every guest; arr4 must be at least as long as arr1.
        for (int i = 0; i < arr1.Count; i++)
        {
            arr1[i] = i;
            arr4[i] = arr1[i];
        }
        // Names the first four characters "0".."3" so charEnter can parse the original index of
        // the one it picks after removals have shifted chars.
        for (int i = 0; i < 4; i++)
        {
            chars[i].name = i.ToString();
        }
        // tick2 keeps references to the first six ticks, because tick shrinks as items are found
        // and is refilled from tick2 for the next guest.
        for (int i = 0; i < 6; i++)
        {
            tick2[i] = tick[i];
        }

        // Draws without repetition, since each pick removes its value from arr1. With arr1 =
        // [0,1,2] and rndm = 1, arr2 gets 1 and arr1 becomes [0,2]. The drawn item's stand slot is
        // tinted myColor, and the tray image is named with the item index so bDragItem can parse
        // it.
        for (int i = 0; i < arr2.Count; i++)
        {
            int rndm = Random.Range(0, arr1.Count);
            arr2[i] = arr1[rndm];
            arr1.RemoveAt(rndm);
            standItem[arr2[i]].color = myColor;
            trayItem[i].sprite = itemSp[arr2[i]];
            trayItem[i].gameObject.name = arr2[i].ToString();
        }
        girlposIn = girlPosInObj.transform.position;
        girlPosOut = girlPosOutObj.transform.position;
        charPos1 = charPos1Obj.transform.position;
        charPos2 = charPos2Obj.transform.position;
        charPos3 = charPos3Obj.transform.position;

        iTween.MoveTo(girlChar, girlposIn, 1);
        popup.SetActive(true);
        player = 0;
        checkRewardItems();
    }

    private void OnEnable()
    {
        print("Enabled");
        // Subscribes four reward-video handlers; OnDisable removes the same four, so calling the
        // pair back to back resets the subscriptions.
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += onVideoComplete;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += adFecthFailed;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += adInComplete;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded += videoAvailable;

    }

    private void OnDisable()
    {
        print("Disabled");

        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= onVideoComplete;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= adFecthFailed;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= adInComplete;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded -= videoAvailable;
        isAvailable = false;

    }

    private void videoAvailable(object s, System.EventArgs tag)
    {
        isAvailable = true;
    }


    void checkRewardItems()
    {
        // Unlocks the first 19 drag items before the lock pass below, so only items tied to
        // unearned slots end up locked.
        for (int i = 0; i < 19; i++)
        {
            dragItem4[i].GetComponent<CanvasGroup>().interactable = true;
            dragItem4[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        // The saved string must hold at least levelsComplete.Length characters, since each one is
        // read by index; "001000" marks slot 2 as earned.
        string str = PlayerPrefs.GetString("Cleaning");
        print("Starting"+ str);
        for (int i = 0; i < levelsComplete.Length; i++)
        {
            levelsComplete[i] = str[i].ToString();
        }

        // A GAME_UNLOCK value of 1 overrides the saved string and unlocks every reward item.
        if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
        {
            for (int i = 0; i < levelsComplete.Length; i++)
            {
                rewardBtn[i].SetActive(false);
                dragItem4[lockNo[i]].GetComponent<CanvasGroup>().interactable = true;
                dragItem4[lockNo[i]].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
        else
        {
            for (int i = 0; i < levelsComplete.Length; i++)
            {

                // Only the character "0" locks an item; any other character counts as earned.
                if (levelsComplete[i] == "0")
                {
                    rewardBtn[i].SetActive(true);
                    dragItem4[lockNo[i]].GetComponent<CanvasGroup>().interactable = false;
                    dragItem4[lockNo[i]].GetComponent<CanvasGroup>().blocksRaycasts =false;
                }
                else
                {
                    rewardBtn[i].SetActive(false);
                    dragItem4[lockNo[i]].GetComponent<CanvasGroup>().interactable = true;
                    dragItem4[lockNo[i]].GetComponent<CanvasGroup>().blocksRaycasts = true;

                }
            }
        }
    }

    public  void rewardAdClick(int n)
    {
        
        // Stores the tapped slot only when a video is ready, so onVideoComplete credits that slot;
        // otherwise adPop2 is shown and curRewardId keeps its previous value.
        if (CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded())
        {

            adPop1.SetActive(true);
            curRewardId = n;
        }
        else
        {
            adPop2.SetActive(true);
        }
    }

    public void closeAndPlayAd()
    {
        adPop1.SetActive(false);
        // The result comes back through the handlers subscribed in OnEnable.
        CG_MediationHandler.Instance.ShowRewardBasedVideo();
     
    }

    void adFecthFailed(object s, System.EventArgs tag)
    {
        print("Ad Status: Ad Fetch Failed");
        // Runs the unsubscribe and subscribe pair again, which also clears isAvailable.
        OnDisable();
        OnEnable();
    }

    void adInComplete(object s, System.EventArgs tag)
    {
        print("Ad Status: InComplete");

    }

    void onVideoComplete(object s, System.EventArgs tag)
    {

        print("Ad Status: Completed");
        // Unlocks the item for the stored slot and plays the reward particles at its stand slot.
        // For example, curRewardId 2 unlocks item 17, and "000000" is saved as "001000".
        dragItem4[lockNo[curRewardId]].GetComponent<CanvasGroup>().interactable = true;
        dragItem4[lockNo[curRewardId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
        rewardPart.transform.position = standItem[lockNo[curRewardId]].transform.position;
        rewardBtn[curRewardId].SetActive(false);

        levelsComplete[curRewardId] = "1";
        string s1 = string.Empty;
        for (int i = 0; i < levelsComplete.Length; i++)
        {
            s1 += levelsComplete[i];
        }
        PlayerPrefs.SetString("Cleaning",s1);
        OnDisable();
        OnEnable();
        print("Ad Status: Completed + Rewared" + s1);
        rewardPart.Play();

    }
    public void bDragItem(GameObject no)
    {
        curItem = no;
        // The name holds the item index set in Start; the starting position is kept so dropItem
        // can return the item there.
        itemNo = int.Parse(curItem.name);
        pos = curItem.transform.position;
    }
    public void dragItem()
    {
        // Converts the pointer to a world point at depth 100 from cam, so the item follows the
        // pointer on a plane at that distance.
        curItem.transform.position = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }
    public void dropItem()
    {
        float dist1 = Vector3.Distance(curItem.transform.position, standItem[itemNo].transform.position);
        // An item counts as placed only within 10 world units of its own stand slot; anywhere else
        // it snaps back. A placed item is hidden and also moved back to its start.
        if (dist1 < 10)
        {
            Spark.transform.position = standItem[itemNo].transform.position;
            Spark.Emit(30);
            standItem[itemNo].color = gColor;
            curItem.gameObject.SetActive(false);
            curItem.transform.position = pos;
            revSnd.Play();
        }
        else
        {
            curItem.transform.position = pos;
        }
        // Runs after every drop, whether it hit or missed.
        checkTrayEnd();

    }

    void checkTrayEnd()
    {
        int trayCount = 0;
        // Only the first seven arr2 entries are checked, so arr2 needs at least seven; a gColor
        // tint is what marks a slot as placed.
        for (int i = 0; i < 7; i++)
        {
            if (standItem[arr2[i]].color == gColor)
            {
                trayCount++;
            }
        }
        if (trayCount == 7)
        {
            tray.Play("tray out");
            iTween.MoveTo(girlChar, girlPosOut, 1f);
            Invoke("charEnter", 1f);

        }
    }

    /// <summary>
    /// Hides the previous guest and the six basket images, then picks a random remaining character
    /// and removes it from chars so no guest comes twice. checkTrayEnd calls this once and
    /// checkPlayerEnd calls it three more times (while player &lt; 4), which matches the four named
    /// characters.
    /// </summary>
    void charEnter()
    {
        if (curChar != null)
        {
            curChar.SetActive(false);
        }
        for (int i = 0; i < 6; i++)
        {
            basketItem[i].SetActive(false);
        }

        int rndm = Random.Range(0, chars.Count);
        chars[rndm].SetActive(true);
        // The chosen character's name, set in Start, gives its original index.
        tempVariable.cleanCharNo = int.Parse(chars[rndm].name);
        curChar = chars[rndm];
        chars.RemoveAt(rndm);
        guestChar.transform.position = charPos1;
        iTween.MoveTo(guestChar, charPos2, 2);
        // The six new items are set up one second into the guest's two-second walk.
        Invoke("setRandomItems", 1);

    }

    void setRandomItems()
    {
        tray2.Play("tray in");
        for (int i = 0; i < arr1.Count; i++)
        {
            arr1[i] = i;
        }
        // arr1 is rebuilt from arr4's first 19 values and all 19 drag items are shown again, so
        // items hidden last round can be used again; their CanvasGroup locks are not changed here.
        arr1.Clear();
        for (int i = 0; i < 19; i++)
        {

            arr1.Insert(i, arr4[i]);
            dragItem4[i].SetActive(true);



        }

        // Six distinct items are drawn the same way as in Start; arr3, the trayItem2 names and
        // tempVariable.cleanNo/cleanSp hold them in the same order.
        for (int i = 0; i < 6; i++)
        {

            int rndm = Random.Range(0, arr1.Count);
            arr3.Insert(i, arr1[rndm]);
            arr1.RemoveAt(rndm);
            trayItem2[i].sprite = itemSp[arr3[i]];
            trayItem2[i].gameObject.name = arr3[i].ToString();
            tempVariable.cleanNo[i] = arr3[i];
            tempVariable.cleanSp[i] = standItem[arr3[i]].GetComponent<Image>().sprite;
        }
        // count restarts so this guest's found items fill basket slots from 0.
        count = 0;
        dragI.SetActive(true);
    }
    public void bDragItem2(int no)
    {
        // One dummy image stands in for any guest-phase item by copying that stand item's sprite
        // and size.
        dummy.GetComponent<Image>().sprite = standItem[no].GetComponent<Image>().sprite;
        dummy.GetComponent<RectTransform>().sizeDelta = standItem[no].GetComponent<RectTransform>().sizeDelta;
        itemNo = no;
        pos = dummyStartPos;
    }
    public void dragItem2()
    {
        dummy.transform.position = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }
    public void dropItem2()
    {
        float dist1 = Vector3.Distance(dummy.transform.position, basket.transform.position);

        // A drop counts only within 20 units of the basket, and only for an item still in arr3.
        if (dist1 < 20)
        {
            for (int i = 0; i < arr3.Count; i++)
            {
                if (itemNo == arr3[i])
                {
                    // arr3 and tick stay parallel, and removing index i from both keeps each
                    // remaining tick paired with its item. Example: with arr3 [5,12,3] and ticks
                    // [t0,t1,t2], dropping 12 shows t1 and leaves [5,3] and [t0,t2].
                    arr3.RemoveAt(i);
                    tick[i].SetActive(true);
                    tick.RemoveAt(i);
                    tempVariable.cleanSize[count] = dummy.GetComponent<RectTransform>().sizeDelta.x;
                    tempVariable.cleanSize2[count] = dummy.GetComponent<RectTransform>().sizeDelta.y;
                    Spark.transform.position = dummy.transform.position;
                    Spark.Emit(30);

                    basketItem[count].SetActive(true);
                    // Hiding the drag source stops the same item from being counted twice.
                    dragItem4[itemNo].SetActive(false);
                    basketItem[count].GetComponent<Image>().sprite = itemSp[itemNo];

                    dummy.transform.position = pos;
                    revSnd.Play();
                    count++;
                    break;

                }
                else
                {
                    dummy.transform.position = pos;
                }
            }

        }
        else
        {
            dummy.transform.position = pos;
        }
        // Whatever happened above, the dummy ends back at its start.
        dummy.transform.position = pos;
        checkPlayerEnd();
    }

    void checkPlayerEnd()
    {
        // An empty tick list means all six items for this guest were found.
        if (tick.Count == 0)
        {
            player = player + 1;
            tray2.Play("tray out");
            iTween.MoveTo(guestChar, charPos3, 5f);

            if (player < 4)
            {
                // Refills tick with the six stored references, hidden again and in their original
                // order, for the next guest's arr3.
                for (int i = 0; i < 6; i++)
                {
                    tick2[i].gameObject.SetActive(false);
                    tick.Insert(i, tick2[i]);

                }
                // The three-second delay lets the served guest start walking out before the next
                // one arrives.
                Invoke("charEnter", 3f);
            }
            else
            {
                endLevel();
            }
        }

    }
    void endLevel()
    {
        print("Level Ended");
        nextBtn.SetActive(true);

    }
}
