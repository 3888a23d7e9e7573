/*
 * Runs a drag-and-drop dress-up or cake-decorating screen: each item dropped close enough to its
 * slot on the model swaps that slot's sprite, and once every slot has been filled the done button
 * appears. ShowPanel3Parts opens one item category and builds curRewardingBtns from its two button
 * groups. checkRewardItems then reads a saved string of '0'/'1' characters to lock up to two items
 * per category behind reward badges. Tapping a badge leads through a popup to a rewarded video,
 * and the OnAdRewarded handler unlocks the item and saves the updated string. levelMode chooses
 * the reward table and PlayerPrefs key, and gameMode controls whether cake sprites are shared
 * through tempVariable.cakeSp.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;

public class DressupManager : MonoBehaviour
{
    /// <summary>
    /// Handed unchanged to VideoAdHandler.ShowRewardVideo in closeAndPlayAd; it starts as null.
    /// </summary>
    public Action AddMoneyFreeMoney = null;
    public Camera myCamera;
    /* Models */
    public GameObject model;
    public GameObject dummyModel;

    /* Panels */
    public GameObject panel2;
    public GameObject panel3;

    /* Btns */
    public GameObject p3BtnUp;
    public GameObject p3BtnDown;
    public GameObject doneBtn;
    public GameObject nextBtn;

    /* Panel2 Group1 and Group2 */
    public GameObject panel2G1;
    public GameObject panel2G2;

    /* AdsRelated */
    public GameObject ad;
    public GameObject reward1;
    public GameObject reward2;
    public GameObject curRewardBtn;
    public GameObject adPop1;
    public GameObject adPop2;

    public Transform parentObj;

    public ParticleSystem partcle;
    public ParticleSystem flower1;
    public ParticleSystem flower2;
    public ParticleSystem rewardPart;

    /// <summary>
    /// Drop radius in world units: CheckHit accepts a drop only when the distance to the slot is
    /// strictly less than this.
    /// </summary>
    public int hitAmnt;
    /// <summary>
    /// Index into curRewardingBtns, parsed from the tapped badge's name in rewardAdClick;
    /// onVideoComplete uses it to find which button to unlock.
    /// </summary>
    public int curRewardId;

    /// <summary>
    /// Category index set by ShowPanel3Parts; curN * 2 is the first of the two reward-table entries
    /// for that category.
    /// </summary>
    public int curN;

    /// <summary>
    /// Compared against "CakeBox", "Dress" and "Cake" for sprite sharing and for showing the ad
    /// object, while levelMode picks the reward data.
    /// </summary>
    public string gameMode;
    public string levelMode;
    /// <summary>
    /// One entry per model group, set to 1 when that group receives an item; CheckHit shows the
    /// done button once the entries add up to the array length.
    /// </summary>
    public int[] finalCheckAry;

    /// <summary>
    /// Drop target for each group, indexed by ItemManager.myGroup; CheckHit activates the target
    /// and changes its sprite.
    /// </summary>
    public GameObject[] modelParts;
    public GameObject[] Panel3Parts;
    public GameObject[] objs;
    /// <summary>
    /// Rebuilt by each ShowPanel3Parts call: curG1's children come first, then curG2's, so a
    /// reward-table value is a position in this combined list.
    /// </summary>
    public GameObject[] curRewardingBtns;

    /// <summary>
    /// props0Sprs to props5Sprs are indexed by ItemManager.myID, and the group number decides which
    /// of these arrays CheckHit reads.
    /// </summary>
    public Sprite[] props0Sprs;
    public Sprite[] props1Sprs;
    public Sprite[] props2Sprs;
    public Sprite[] props3Sprs;
    public Sprite[] props4Sprs;
    public Sprite[] props5Sprs;

    /// <summary>
    /// Filled in Start from tempVariable.cakeSp when gameMode is "CakeBox", so a cake decorated
    /// earlier appears on the dummy.
    /// </summary>
    public Image[] dummyModelParts;

    /// <summary>
    /// Two entries per category, read at curN * 2 and curN * 2 + 1; each is a curRewardingBtns
    /// index. This table covers curN 0 to 5; the two cake tables with eight entries cover curN 0 to
    /// 3. Example: curN = 1 gives entries 2 and 3, so buttons 3 and 7 can be locked.
    /// </summary>
    private int[] makeReward = new int[] { 1, 7, 3, 7, 1, 5, 2, 7, 3, 7, 2, 7 };
    private int[] cake1Reward = new int[] { 0, 5, 2, 5, 3, 0, 2, 5 };
    private int[] cake2Reward = new int[] { 1, 5, 2, 5, 4, 5, 4, 1 };

    /* Sounds Here */
    public AudioSource revSnd;
    public AudioSource btnSnd;

    /* Utilities */
    private ItemManager itemMngr;
    float amnt;
    /// <summary>
    /// First and second button groups of the open category, set by ShowPanel3Parts; curG3 is
    /// assigned only when the category has a third child.
    /// </summary>
    GameObject curG1, curG2, curG3;

    /* For reward ads */
    public UnityEngine.UI.Text disp;
    public Image[] panel3PropsImg;
    public string[] levelsComplete;
    /// <summary>
    /// A button index below this value gets its badge parented under curG1, any other under curG2.
    /// Because curRewardingBtns lists curG1 first, the split matches when this equals curG1's child
    /// count.
    /// </summary>
    public int curChilLength;
    /// <summary>
    /// Set by videoAvailable and reset in OnDisable; rewardAdClick checks the ad's readiness with
    /// IsLoaded instead.
    /// </summary>
    private bool isAvailable = false; //Checking if a specific ad network is available and loaded with added descriptors

    // Start is called before the first frame update
    void Start()
    {
        // For Cake Box Game
        if (gameMode == "CakeBox")
        {
            // Copies the sprites picked on the earlier cake screen, slot by slot; cakeSp needs at
            // least as many entries as dummyModelParts.
            for (int i = 0; i < dummyModelParts.Length; i++)
            {
                dummyModelParts[i].sprite = tempVariable.cakeSp[i];
                print(tempVariable.cakeSp[i]);
            }
        }

        // Sizes the progress array to the saved string. checkRewardItems then reads positions
        // curId and curId + 1, so the stored string must be at least curN * 2 + 2 characters long,
        // or those reads go out of range.
        if (levelMode == "Dress")
        {
            levelsComplete = new string[PlayerPrefs.GetString("GirlDress").Length];
        }
        else
        if (levelMode == "Cake")
        {
            print("MyCake" + PlayerPrefs.GetString("Cake1"));
            levelsComplete = new string[PlayerPrefs.GetString("Cake1").Length];
        }
        if (levelMode == "CakeBox")
        {
            levelsComplete = new string[PlayerPrefs.GetString("Cake2").Length];
        }
    }

    /// <summary>
    /// Adds the rewarded-video handlers. OnDisable removes them, so adFecthFailed and
    /// onVideoComplete can call OnDisable then OnEnable to rebind while keeping a single
    /// subscription of each handler.
    /// </summary>
    void OnEnable()
    {
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += onVideoComplete; // Fetch Void when a game played
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += adFecthFailed; // Fetch Void if any fetch issue is there
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += adInComplete; // Fetch Void if the ad is closed
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded += videoAvailable; // Fetch Void if an ad is loaded and ready to play
    }

    void OnDisable()
    {
        print("Disabled");

        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= onVideoComplete; // Same as OnEnable
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= adFecthFailed; // Same as OnEnable
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= adInComplete; // Same as OnEnable
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded -= videoAvailable;
        // Clears the loaded flag, since a later OnAdLoaded will set it again.
        isAvailable = false; //And we vice versa as a standard defauld
    }

    /// <summary>
    /// OnAdLoaded handler; it only marks a video as ready.
    /// </summary>
    void videoAvailable(object s, EventArgs tag)
    {
        isAvailable = true; //Checking if a specific ad network is available and loaded with added descriptors
    }

    /// <summary>
    /// Refreshes the two possible reward locks for the open category. It relies on ShowPanel3Parts
    /// having set curN, curG1, curG2 and curRewardingBtns first. The three levelMode branches do
    /// the same work with a different table and PlayerPrefs key.
    /// </summary>
    void checkRewardItems()
    {
        // Initialization
        for (int i = 0; i < panel3PropsImg.Length; i++)
        {
            // Every prop image is made usable again first, so locks left over from a previous
            // category don't persist.
            panel3PropsImg[i].GetComponent<CanvasGroup>().interactable = true;
            panel3PropsImg[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
        }

        // Example: curN = 2 gives curId = 4, so entries 4 and 5 of the active table name this
        // category's two lockable buttons.
        int curId = curN * 2;

        if (levelMode == "Dress")
        {
            string s = PlayerPrefs.GetString("GirlDress");
            print(s);
            for (int i = 0; i < levelsComplete.Length; i++)
            {
                // Each character becomes a one-character string; "0" means still locked and any
                // other character means unlocked.
                levelsComplete[i] = s[i].ToString();
            }

            // a1 and a2 are the button indices whose badges will be placed; they only pick the
            // badge's parent group here.
            int a1 = makeReward[curId];
            int a2 = makeReward[curId + 1];

            // Seting the locations for G1 and G2
            if (a1 < curChilLength)
            {
                reward1.transform.SetParent(curG1.transform);
            }
            else
            {
                reward1.transform.SetParent(curG2.transform);
            }

            if (a2 < curChilLength)
            {
                reward2.transform.SetParent(curG1.transform);
            }
            else
            {
                reward2.transform.SetParent(curG2.transform);
            }

            /* Unlcked all ads */
            if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
            {
                // With GAME_UNLOCK set to 1, the badge is hidden and the button enabled whatever
                // the progress string says.
                reward1.SetActive(false);
                curRewardingBtns[makeReward[curId]].GetComponent<CanvasGroup>().interactable = true;
                curRewardingBtns[makeReward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                // Locked item: the badge is shown and named with the button index so rewardAdClick
                // can parse it back, and the button stops taking clicks or raycasts.
                if (levelsComplete[curId] == "0")
                {
                    reward1.SetActive(true);
                    reward1.name = makeReward[curId].ToString();
                    curRewardingBtns[makeReward[curId]].GetComponent<CanvasGroup>().interactable = false;
                    curRewardingBtns[makeReward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = false;
                    // The world position is copied first, and the next line then moves the badge
                    // 20 left and 45 down in anchored space relative to that spot; swapping the
                    // two steps would lose the offset.
                    reward1.transform.position = curRewardingBtns[makeReward[curId]].transform.position;
                    reward1.GetComponent<RectTransform>().anchoredPosition = new Vector2(reward1.GetComponent<RectTransform>().anchoredPosition.x - 20, reward1.GetComponent<RectTransform>().anchoredPosition.y - 45);
                }
                else
                {
                    reward1.SetActive(false);
                    curRewardingBtns[makeReward[curId]].GetComponent<CanvasGroup>().interactable = true;
                    curRewardingBtns[makeReward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
            }

            if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
            {
                reward2.SetActive(false);
                curRewardingBtns[makeReward[curId + 1]].GetComponent<CanvasGroup>().interactable = true;
                curRewardingBtns[makeReward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                if (levelsComplete[curId + 1] == "0")
                {
                    reward2.SetActive(true);
                    reward2.name = makeReward[curId + 1].ToString();
                    reward2.transform.position = curRewardingBtns[makeReward[curId + 1]].transform.position;
                    reward2.GetComponent<RectTransform>().anchoredPosition = new Vector2(reward2.GetComponent<RectTransform>().anchoredPosition.x - 20, reward2.GetComponent<RectTransform>().anchoredPosition.y - 45);
                    curRewardingBtns[makeReward[curId + 1]].GetComponent<CanvasGroup>().interactable = false;
                    curRewardingBtns[makeReward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = false;
                }
                else
                {
                    reward2.SetActive(false);
                    curRewardingBtns[makeReward[curId + 1]].GetComponent<CanvasGroup>().interactable = true;
                    curRewardingBtns[makeReward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
            }
        }

        // Same steps as the Dress branch, but using cake1Reward and the "Cake1" key.
        if (levelMode == "Cake")
        {
            string s = PlayerPrefs.GetString("Cake1");
            print(s);
            for (int i = 0; i < levelsComplete.Length; i++)
            {
                levelsComplete[i] = s[i].ToString();
            }

            int a1 = cake1Reward[curId];
            int a2 = cake1Reward[curId + 1];

            // Debug output of the first group's size, which can be compared with curChilLength
            // when badges are placed under the wrong group.
            print(curG1.transform.childCount);
            // Seting the locations for G1 and G2
            if (a1 < curChilLength)
            {
                reward1.transform.SetParent(curG1.transform);
            }
            else
            {
                reward1.transform.SetParent(curG2.transform);
            }

            if (a2 < curChilLength)
            {
                reward2.transform.SetParent(curG1.transform);
            }
            else
            {
                reward2.transform.SetParent(curG2.transform);
            }

            if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
            {
                reward1.SetActive(false);
                curRewardingBtns[cake1Reward[curId]].GetComponent<CanvasGroup>().interactable = true;
                curRewardingBtns[cake1Reward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                if (levelsComplete[curId] == "0")
                {
                    reward1.SetActive(true);
                    print(curId + " / " + cake1Reward[curId]);
                    reward1.name = cake1Reward[curId].ToString();
                    curRewardingBtns[cake1Reward[curId]].GetComponent<CanvasGroup>().interactable = false;
                    curRewardingBtns[cake1Reward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = false;
                    reward1.transform.position = curRewardingBtns[cake1Reward[curId]].transform.position;
                    reward1.GetComponent<RectTransform>().anchoredPosition = new Vector2(reward1.GetComponent<RectTransform>().anchoredPosition.x - 20, reward1.GetComponent<RectTransform>().anchoredPosition.y - 45);
                }
                else
                {
                    reward1.SetActive(false);
                    curRewardingBtns[cake1Reward[curId]].GetComponent<CanvasGroup>().interactable = true;
                    curRewardingBtns[cake1Reward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
            }

            if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
            {
                reward2.SetActive(false);
                curRewardingBtns[cake1Reward[curId + 1]].GetComponent<CanvasGroup>().interactable = true;
                curRewardingBtns[cake1Reward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                if (levelsComplete[curId + 1] == "0")
                {
                    reward2.SetActive(true);
                    reward2.name = cake1Reward[curId + 1].ToString();
                    reward2.transform.position = curRewardingBtns[cake1Reward[curId + 1]].transform.position;
                    reward2.GetComponent<RectTransform>().anchoredPosition = new Vector2(reward2.GetComponent<RectTransform>().anchoredPosition.x - 20, reward2.GetComponent<RectTransform>().anchoredPosition.y - 45);
                    curRewardingBtns[cake1Reward[curId + 1]].GetComponent<CanvasGroup>().interactable = false;
                    curRewardingBtns[cake1Reward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = false;
                }
                else
                {
                    reward2.SetActive(false);
                    curRewardingBtns[cake1Reward[curId + 1]].GetComponent<CanvasGroup>().interactable = true;
                    curRewardingBtns[cake1Reward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
            }
        }

        // Same steps again with cake2Reward and the "Cake2" key; like the Cake branch it reads
        // only curN values 0 to 3.
        if (levelMode == "CakeBox")
        {
            string s = PlayerPrefs.GetString("Cake2");
            print(s);
            for (int i = 0; i < levelsComplete.Length; i++)
            {
                levelsComplete[i] = s[i].ToString();
            }

            int a1 = cake2Reward[curId];
            int a2 = cake2Reward[curId + 1];

            print(curG1.transform.childCount);
            // Seting the locations for G1 and G2
            if (a1 < curChilLength)
            {
                reward1.transform.SetParent(curG1.transform);
            }
            else
            {
                reward1.transform.SetParent(curG2.transform);
            }

            if (a2 < curChilLength)
            {
                reward2.transform.SetParent(curG1.transform);
            }
            else
            {
                reward2.transform.SetParent(curG2.transform);
            }

            if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
            {
                reward1.SetActive(false);
                curRewardingBtns[cake2Reward[curId]].GetComponent<CanvasGroup>().interactable = true;
                curRewardingBtns[cake2Reward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                if (levelsComplete[curId] == "0")
                {
                    reward1.SetActive(true);
                    print(curId + " / " + cake2Reward[curId]);
                    reward1.name = cake2Reward[curId].ToString();
                    curRewardingBtns[cake2Reward[curId]].GetComponent<CanvasGroup>().interactable = false;
                    curRewardingBtns[cake2Reward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = false;
                    reward1.transform.position = curRewardingBtns[cake2Reward[curId]].transform.position;
                    reward1.GetComponent<RectTransform>().anchoredPosition = new Vector2(reward1.GetComponent<RectTransform>().anchoredPosition.x - 20, reward1.GetComponent<RectTransform>().anchoredPosition.y - 45);
                }
                else
                {
                    reward1.SetActive(false);
                    curRewardingBtns[cake2Reward[curId]].GetComponent<CanvasGroup>().interactable = true;
                    curRewardingBtns[cake2Reward[curId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
            }

            if (PlayerPrefs.GetInt("GAME_UNLOCK", 0) == 1)
            {
                reward2.SetActive(false);
                curRewardingBtns[cake2Reward[curId + 1]].GetComponent<CanvasGroup>().interactable = true;
                curRewardingBtns[cake2Reward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                if (levelsComplete[curId + 1] == "0")
                {
                    reward2.SetActive(true);
                    reward2.name = cake2Reward[curId + 1].ToString();
                    reward2.transform.position = curRewardingBtns[cake2Reward[curId + 1]].transform.position;
                    reward2.GetComponent<RectTransform>().anchoredPosition = new Vector2(reward2.GetComponent<RectTransform>().anchoredPosition.x - 20, reward2.GetComponent<RectTransform>().anchoredPosition.y - 45);
                    curRewardingBtns[cake2Reward[curId + 1]].GetComponent<CanvasGroup>().interactable = false;
                    curRewardingBtns[cake2Reward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = false;
                }
                else
                {
                    reward2.SetActive(false);
                    curRewardingBtns[cake2Reward[curId + 1]].GetComponent<CanvasGroup>().interactable = true;
                    curRewardingBtns[cake2Reward[curId + 1]].GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
            }
        }
    }

    /// <summary>
    /// A badge tap: when a video is loaded, it shows the confirm popup and remembers the target
    /// button; otherwise it shows the other popup. int.Parse expects the numeric name given by
    /// checkRewardItems and throws on anything else.
    /// </summary>
    public void rewardAdClick(GameObject rew)
    {
        if (CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded())
        {
            adPop1.SetActive(true);
            curRewardId = int.Parse(rew.name);
            curRewardBtn = rew;
        }
        else
        {
            adPop2.SetActive(true);
        }
    }

    /// <summary>
    /// Confirm button of the popup: it hides the popup and starts the video. The reward itself is
    /// applied later, by the OnAdRewarded handler.
    /// </summary>
    public void closeAndPlayAd()
    {
        adPop1.SetActive(false);
        VideoAdHandler.Instance.ShowRewardVideo(AddMoneyFreeMoney);
    }

    /// <summary>
    /// After a failed load, the handlers are removed and added again.
    /// </summary>
    void adFecthFailed(object s, EventArgs tag)
    {
        print("Ad Status: Ad Fetch Failed");
        OnDisable();
        OnEnable();
    }

    /// <summary>
    /// Closing the ad only logs here; the unlock is handled only by onVideoComplete.
    /// </summary>
    void adInComplete(object s, EventArgs tag)
    {
        print("Ad Status: InComplete");
    }

    /// <summary>
    /// OnAdRewarded handler: it enables the remembered button, moves the reward particles onto it
    /// and hides the badge that was tapped, then marks progress and saves it for the active
    /// levelMode.
    /// </summary>
    void onVideoComplete(object s, EventArgs tag)
    {
        print("Ad Status: Completed");

        curRewardingBtns[curRewardId].GetComponent<CanvasGroup>().interactable = true;
        curRewardingBtns[curRewardId].GetComponent<CanvasGroup>().blocksRaycasts = true;
        rewardPart.transform.position = curRewardingBtns[curRewardId].transform.position;
        curRewardBtn.SetActive(false);

        int curId = curN * 2;
        if (levelMode == "Dress")
        {
            // Checks only this category's two entries. Example: Dress with curN = 1 and
            // curRewardId = 7 matches makeReward[3], so levelsComplete[3] becomes "1". If both
            // entries hold the same index, both are marked.
            for (int i = curId; i <= curId + 1; i++)
            {
                print(i);
                if (curRewardId == makeReward[i])
                {
                    levelsComplete[i] = "1";
                }
            }

            // Rebuilds the whole string, including other categories' characters, so saving it
            // changes nothing but the entry just marked.
            string str = string.Empty;
            for (int i = 0; i < levelsComplete.Length; i++)
            {
                str += levelsComplete[i];
            }
            PlayerPrefs.SetString("GirlDress", str);
            // Rebinds the ad handlers before the particles play.
            OnDisable();
            OnEnable();

            print("Ad Status: Completed + Rewared" + str);
            rewardPart.Play();
        }

        if (levelMode == "Cake")
        {
            for (int i = curId; i <= curId + 1; i++)
            {
                print(i);
                if (curRewardId == cake1Reward[i])
                {
                    levelsComplete[i] = "1";
                }
            }

            // Cake variant; the result is written back to the same "Cake1" key that Start and
            // checkRewardItems read.
            string str = string.Empty;
            for (int i = 0; i < levelsComplete.Length; i++)
            {
                str += levelsComplete[i];
            }
            PlayerPrefs.SetString("Cake1", str);
            OnDisable();
            OnEnable();

            print("Ad Status: Completed + Rewared" + str);
            rewardPart.Play();
        }

        if (levelMode == "CakeBox")
        {
            for (int i = curId; i <= curId + 1; i++)
            {
                print(i);
                if (curRewardId == cake2Reward[i])
                {
                    levelsComplete[i] = "1";
                }
            }

            // CakeBox variant, saved under "Cake2".
            string str = string.Empty;
            for (int i = 0; i < levelsComplete.Length; i++)
            {
                str += levelsComplete[i];
            }
            PlayerPrefs.SetString("Cake2", str);
            OnDisable();
            OnEnable();

            print("Ad Status: Completed + Rewared" + str);
            rewardPart.Play();
        }
    }

    /// <summary>
    /// Done button, which appears after CheckHit finds every slot filled. It plays both reverse
    /// panel animations and the flower effects, swaps in the next button and stores 1 under
    /// "Level2". The ad object is shown only when gameMode is "Dress".
    /// </summary>
    public void FromDone()
    {
        doneBtn.SetActive(false);
        flower1.Play();
        flower2.Play();
        panel2.GetComponent<Animator>().Play("Pane2AnimR");
        panel3.GetComponent<Animator>().Play("Pane3AnimR");
        nextBtn.SetActive(true);
        PlayerPrefs.SetInt("Level2", 1);
        if (gameMode == "Dress")
        {
            ad.SetActive(true);
        }
    }

    /// <summary>
    /// A value other than 0 or 1 changes nothing.
    /// </summary>
    public void ShowPanel2G(int n)
    {
        if (n == 0)
        {
            panel2G1.SetActive(true);
            panel2G2.SetActive(false);
        }
        else if (n == 1)
        {
            panel2G1.SetActive(false);
            panel2G2.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces the static dummy with the editable model and its item panel.
    /// </summary>
    public void ShoeCakeBox()
    {
        dummyModel.SetActive(false);
        panel2.SetActive(true);
        model.SetActive(true);
    }

    /// <summary>
    /// Places a copy of objs[myID] at the clicked object's spot under parentObj, with the scale
    /// reset to 1 after reparenting. Its size is the sprite's bounds times 120; for example, bounds
    /// of 2.5 by 1 units give a sizeDelta of 300 by 120.
    /// </summary>
    public void CreateGameObject(GameObject obj)
    {
        itemMngr = obj.GetComponent<ItemManager>();
        GameObject go = Instantiate(objs[itemMngr.myID], obj.transform.position, Quaternion.identity);
        go.transform.SetParent(parentObj);
        go.transform.localScale = new Vector3(1, 1, 1);
        Sprite spr = go.GetComponent<Image>().sprite;
        float tempWidth, tempHeight;
        tempWidth = spr.bounds.size.x * 120;
        tempHeight = spr.bounds.size.y * 120;
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(tempWidth, tempHeight);
    }

    /// <summary>
    /// 0 shows the first group and any other value the second. The arrow buttons are swapped so
    /// only the way back stays visible, and the badges are placed again for the group now shown.
    /// </summary>
    public void ShowCurrentP3Group(int n)
    {
        if (n == 0)
        {
            curG1.SetActive(true);
            curG2.SetActive(false);
            p3BtnUp.SetActive(false);
            p3BtnDown.SetActive(true);
            checkRewardItems();
        }
        else
        {
            curG2.SetActive(true);
            curG1.SetActive(false);
            p3BtnDown.SetActive(false);
            p3BtnUp.SetActive(true);
            checkRewardItems();
        }
        btnSnd.Play();
    }

    /// <summary>
    /// Opens category n: it hides every category, points curG1 and curG2 at the first two children,
    /// rebuilds curRewardingBtns, places the badges and plays the panel animation.
    /// </summary>
    public void ShowPanel3Parts(int n)
    {
        curN = n;
        HideAllPanel3Parts();
        Panel3Parts[n].SetActive(true);
        curG1 = Panel3Parts[n].transform.GetChild(0).gameObject;
        curG2 = Panel3Parts[n].transform.GetChild(1).gameObject;
        // A category with only two children leaves curG3 unchanged.
        if (Panel3Parts[n].transform.childCount > 2)
        {
            curG3 = Panel3Parts[n].transform.GetChild(2).gameObject;
        }

        // Takes the badges out of the previous category's groups before checkRewardItems gives
        // them new parents.
        reward1.transform.SetParent(panel3.transform);
        reward2.transform.SetParent(panel3.transform);

        // Example: 4 buttons in curG1 and 5 in curG2 make 9 entries; index 4 is curG2's child 0.
        curRewardingBtns = new GameObject[curG1.transform.childCount + curG2.transform.childCount];
        for (int i = 0; i < curG1.transform.childCount + curG2.transform.childCount; i++)
        {
            if (i < curG1.transform.childCount)
                curRewardingBtns[i] = curG1.transform.GetChild(i).gameObject;
            else
                curRewardingBtns[i] = curG2.transform.GetChild(i - curG1.transform.childCount).gameObject;
        }

        // Runs only after curRewardingBtns is complete, because the reward-table values index into
        // it.
        checkRewardItems();
        curG1.SetActive(true);
        curG2.SetActive(false);
        if (curG3 != null)
        {
            curG3.SetActive(false);
        }

        // In Dress mode the arrow buttons keep their current state.
        if (levelMode != "Dress")
        {
            p3BtnUp.SetActive(false);
            p3BtnDown.SetActive(true);
        }

        panel3.GetComponent<Animator>().Play("Pane3Anim");
        btnSnd.Play();
    }

    /// <summary>
    /// Also activates panel3 so the chosen category becomes visible inside it.
    /// </summary>
    void HideAllPanel3Parts()
    {
        panel3.SetActive(true);
        for (int i = 0; i < Panel3Parts.Length; i++)
        {
            Panel3Parts[i].SetActive(false);
        }
    }

    /// <summary>
    /// Follows the pointer; z = 100 places the item 100 world units in front of myCamera.
    /// </summary>
    public void OnDrag(GameObject obj)
    {
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }

    /// <summary>
    /// Measures the drop against the slot of the item's own group, then always returns the item to
    /// myStartPos; a hit shows up as the slot's new sprite, not as the moved item.
    /// </summary>
    public void EndDrag(GameObject obj)
    {
        float dist = 0;
        itemMngr = obj.GetComponent<ItemManager>();

        dist = Vector3.Distance(modelParts[itemMngr.myGroup].transform.position, obj.transform.position);
        CheckHit(dist);
        obj.transform.localPosition = itemMngr.myStartPos;
    }

    /// <summary>
    /// Reads itemMngr, which EndDrag sets just before calling it. Groups 0 to 3 also store their
    /// sprite in tempVariable.cakeSp in the cake modes for Start to reuse; groups 4 and 5 only
    /// change the slot.
    /// </summary>
    void CheckHit(float dist)
    {
        if (dist < hitAmnt)
        {
            modelParts[itemMngr.myGroup].SetActive(true);
            if (itemMngr.myGroup == 0)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props0Sprs[itemMngr.myID];
                if (gameMode == "Cake" || gameMode == "CakeBox")
                {
                    tempVariable.cakeSp[0] = props0Sprs[itemMngr.myID];
                }
            }
            else if (itemMngr.myGroup == 1)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props1Sprs[itemMngr.myID];
                if (gameMode == "Cake" || gameMode == "CakeBox")
                {
                    tempVariable.cakeSp[1] = props1Sprs[itemMngr.myID];
                }
            }
            else if (itemMngr.myGroup == 2)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props2Sprs[itemMngr.myID];
                if (gameMode == "Cake" || gameMode == "CakeBox")
                {
                    tempVariable.cakeSp[2] = props2Sprs[itemMngr.myID];
                }
            }
            else if (itemMngr.myGroup == 3)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props3Sprs[itemMngr.myID];
                if (gameMode == "Cake" || gameMode == "CakeBox")
                {
                    tempVariable.cakeSp[3] = props3Sprs[itemMngr.myID];
                }
            }
            else if (itemMngr.myGroup == 4)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props4Sprs[itemMngr.myID];
            }
            else if (itemMngr.myGroup == 5)
            {
                revSnd.Play();
                modelParts[itemMngr.myGroup].GetComponent<Image>().sprite = props5Sprs[itemMngr.myID];
            }

            partcle.gameObject.transform.position = modelParts[itemMngr.myGroup].transform.position;
            // Bursts 30 particles at the slot that was filled.
            partcle.Emit(30);

            // Dropping into the same group twice leaves its entry at 1, so the count can't grow
            // that way. Example: length 4 holding [1,1,0,1] sums to 3, so the done button stays
            // hidden.
            int t = 0;
            finalCheckAry[itemMngr.myGroup] = 1;
            for (int i = 0; i < finalCheckAry.Length; i++)
            {
                t = t + finalCheckAry[i];
            }

            if (t >= finalCheckAry.Length)
            {
                print("Level Finished");
                doneBtn.SetActive(true);
            }
        }
    }
}
