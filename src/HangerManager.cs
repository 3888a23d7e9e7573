/*
 * Runs a claw-style grab mini-game. A slider steers the hanger sideways, the green button lowers
 * it, and a doll is caught when the claw passes close to one on the way down. Carrying the doll
 * left past leftPos2 and pressing the gear drops it. A chain of iTween onComplete callbacks
 * (StartOPDoll, then EndLevel) then decides whether it is one of the wanted dolls shown in
 * dollsInput. A wanted doll must be dragged onto the trolley, and once count reaches maxCount the
 * level is saved as finished. isLeft, isRight, isHangDown and isCatched are the shared state that
 * gates Update and the button handlers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HangerManager : MonoBehaviour
{
    public SettingsManager settingsMngr;
    public Camera myCamera;
    public bool isLeft;
    public bool isRight;
    public bool isHangDown;
    public bool isCatched;
    public bool[] isFirsts = new bool[3];
    public bool isDollDroping;
    public ParticleSystem revP;
    public int count;
    public int maxCount;
    public int curID;
    public int curDoll;
    public GameObject nextBtn;
    public GameObject floweP;
    public GameObject progressbar;
    public GameObject bar;
    public GameObject hanger;
    public GameObject finalDoll;
    public GameObject opDoll;
    public GameObject slider;
    public GameObject runObj;
    public GameObject trolly;
    public GameObject hand;
    public Transform leftPos;
    public Transform leftPos1;
    public Transform leftPos2;
    public Transform rightPos;
    public Transform downPos;
    public Transform downPos1;
    public Transform finalStartPos;
    public Transform finalEndPos;
    public int[] dollAry;
    public GameObject[] btns;
    public GameObject[] hangerParts;
    public GameObject[] dolls;
    public GameObject[] dollsInput;
    public GameObject[] trollyItems;
    public Sprite[] sprs;
    public Sprite[] dollSprs;
    public AudioSource greenBtnSnd;
    public AudioSource RevSnd;

    float startPosY;
    float dist;

    float startPos;
    Sprite curSprite;

    // Use this for initialization
    void Start()
    {
        // Cached before any tween runs; every upward move, after a catch or a miss, returns the
        // hanger to this height.
        startPosY = hanger.transform.position.y;
        GenerateRandDoll();
    }

    // Update is called once per frame
    void Update()
    {
        // Steers the hanger at 2 units per second while a direction flag is set; the bound is
        // checked before each step, so the hanger can end up to one frame's step past leftPos or
        // rightPos.
        if (isLeft)
        {
            if (hanger.transform.position.x >= leftPos.transform.position.x)
            {
                hanger.transform.Translate(Vector3.left * Time.deltaTime * 2);
            }
        }
        if (isRight)
        {
            if (hanger.transform.position.x <= rightPos.transform.position.x)
            {
                hanger.transform.Translate(Vector3.right * Time.deltaTime * 2);
            }
        }
        // Catch detection runs only during a descent with an empty claw; the first active doll
        // within 0.8 units of the claw tip (hangerParts[2]) is taken and the loop stops.
        if (isHangDown && !isCatched)
        {
            for (int i = 0; i < dolls.Length; i++)
            {
                dist = Vector3.Distance(hangerParts[2].transform.position, dolls[i].transform.position);
                if (dist < 0.8f && dolls[i].activeSelf)
                {
                    // The carried copy takes the doll's tilt and sprite and the pit doll is
                    // hidden; curDoll remembers its slot so EndLevel can bring it back on a miss.
                    hangerParts[1].transform.rotation = dolls[i].transform.rotation;
                    hangerParts[1].SetActive(true);
                    CommonManager.SetSprite(hangerParts[0], sprs[1], 100);
                    curSprite = dolls[i].GetComponent<UnityEngine.UI.Image>().sprite;
                    CommonManager.SetSprite(hangerParts[1], curSprite, 100);
                    hangerParts[2].SetActive(true);
                    dolls[i].SetActive(false);
                    curID = dolls[i].GetComponent<ItemManager>().myID;
                    curDoll = i;
                    // Stopping the running descent tween before starting the rise keeps MoveUp
                    // from firing; this rise ends in EnableGreenBtn instead.
                    iTween.Stop(hanger);
                    isCatched = true;
                    CommonManager.CGControl(btns[2], true);
                    isHangDown = false;
                    iTween.MoveTo(hanger, iTween.Hash("y", startPosY, "time", 0.8f, "easetype", iTween.EaseType.linear, "onComplete", "EnableGreenBtn", "onCompleteTarget", gameObject));
                    break;
                }
            }
        }
    }

    void GenerateRandDoll()
    {
        // Builds one ID per doll; each ID is also used to index dollSprs, so every value must be
        // below dollSprs.Length.
        dollAry = new int[dolls.Length];
        CommonManager.GenerateRandArray1(dollAry, maxCount);
        // Slots 6 to 9 are overwritten with IDs 1 to 4 after the random fill, so dolls needs at
        // least ten entries.
        dollAry[6] = 1;
        dollAry[7] = 2;
        dollAry[8] = 3;
        dollAry[9] = 4;
        int rand = 0;
        float rand1 = 0;
        for (int i = 0; i < dolls.Length; i++)
        {
            rand1 = Random.Range(-40f, 40f);
            dolls[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, rand1));
            dolls[i].GetComponent<ItemManager>().myID = dollAry[i];
            CommonManager.SetSprite(dolls[i], dollSprs[dollAry[i]], 100);
            // Only the first dollsInput.Length dolls are mirrored as the wanted list, drawn at
            // scale 50 instead of 100. They carry the same IDs so EndLevel can match a caught doll
            // against them.
            if (i < dollsInput.Length)
            {
                CommonManager.SetSprite(dollsInput[i], dollSprs[dollAry[i]], 50);
                dollsInput[i].GetComponent<ItemManager>().myID = dollAry[i];
            }
        }
    }

    /// <summary>
    /// The knob image turns opposite to the slider value; for example, a value of -30 sets isLeft
    /// and rotates btns[0] by 30 degrees. A value of exactly 0 leaves both flags as they were, so
    /// ResetSlider is what stops the motion.
    /// </summary>
    public void SliderControl(Slider slidr)
    {
        btns[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -slidr.value));
        if (slidr.value < 0)
        {
            isLeft = true;
            isRight = false;
        }
        if(slidr.value > 0)
        {
            isLeft = false;
            isRight = true;
        }
    }
    public void ResetSlider(Slider slidr)
    {
        isLeft = isRight = false;
        slidr.value = 0;
        btns[0].transform.rotation = Quaternion.Euler(new Vector3(0, 0, -slidr.value));
    }

    public void GearControl()
    {
        print("cccc");
        // A drop is accepted only while a doll is held and the hanger is left of leftPos2;
        // otherwise the press does nothing.
        if (hanger.transform.position.x < leftPos2.transform.position.x && isCatched)
        {
            CommonManager.CGControl(slider, false);
            CommonManager.CGControl(btns[2], false);
            btns[2].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
            CommonManager.CGControl(btns[2], false);
            hangerParts[1].SetActive(false);
            hangerParts[2].SetActive(false);
            CommonManager.SetSprite(hangerParts[0], sprs[0], 100);
            // finalDoll takes the carried copy's place and tilt, so the falling doll appears to
            // leave the claw.
            finalDoll.transform.rotation = hangerParts[1].transform.rotation;
            finalDoll.transform.position = hangerParts[1].transform.position;
            CommonManager.SetSprite(finalDoll, curSprite, 100);
            finalDoll.SetActive(true);
            isDollDroping = true;
            iTween.Stop(finalDoll);
            iTween.MoveTo(finalDoll, iTween.Hash("y", downPos1.position.y, "time", 0.8f, "easetype", iTween.EaseType.linear, "onComplete", "StartOPDoll", "onCompleteTarget", gameObject));
        }
    }
    /// <summary>
    /// Runs when finalDoll lands: opDoll grows from 0.2 to 0.7 scale while moving to finalEndPos,
    /// both over 0.8 seconds, and EndLevel follows.
    /// </summary>
    void StartOPDoll()
    {
        print("op");
        opDoll.GetComponent<CanvasGroup>().alpha = 1;
        CommonManager.CGControl(opDoll, true);
        CommonManager.SetSprite(opDoll, curSprite, 100);
        opDoll.transform.position = finalStartPos.position;
        opDoll.transform.localScale = new Vector3(.2f, .2f, .2f);
        iTween.ScaleTo(opDoll, iTween.Hash("scale", new Vector3(.7f, .7f, .7f), "time", 0.8f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(opDoll, iTween.Hash("y", finalEndPos.position.y, "time", 0.8f, "easetype", iTween.EaseType.linear, "onComplete", "EndLevel", "onCompleteTarget", gameObject));
    }
    /// <summary>
    /// A caught doll counts only if some dollsInput entry has the same ID and is not yet draggable.
    /// Each such match is made draggable and its part is shown, and the hand hint loops from opDoll
    /// to the trolley.
    /// </summary>
    void EndLevel()
    {
        btns[2].transform.rotation = Quaternion.Euler(Vector3.zero);
        bool isFind = false;
        for(int i = 0; i < dollsInput.Length; i++)
        {
            if(curID == dollsInput[i].GetComponent<ItemManager>().myID && !dollsInput[i].GetComponent<ItemManager>().isDragable)
            {
                isFind = true;
                hand.SetActive(true);
                hand.transform.position = opDoll.transform.position;
                iTween.MoveTo(hand, iTween.Hash("position", trolly.transform.position, "time", 0.8f, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
                dollsInput[i].GetComponent<ItemManager>().isDragable = true;
                dollsInput[i].GetComponent<ItemManager>().myPart.SetActive(true);
            }
        }
        // On a miss the doll goes back into the pit at its old slot and steering is re-enabled, so
        // the player can try again.
        if (!isFind)
        {
            CommonManager.CGControl(slider, true);
            isCatched = false;
            dolls[curDoll].SetActive(true);
            opDoll.GetComponent<CanvasGroup>().alpha = 0;
            CommonManager.CGControl(opDoll, false);
        }
    }

    /// <summary>
    /// runObj follows the pointer showing the caught doll's sprite at scale 70, while opDoll is
    /// hidden through its alpha.
    /// </summary>
    public void BeginDrag()
    {
        runObj.SetActive(true);
        iTween.Stop(hand);
        hand.SetActive(false);
        opDoll.GetComponent<CanvasGroup>().alpha = 0;
        CommonManager.SetSprite(runObj, curSprite, 70);
    }
    public void Drag()
    {
        // Converts the pointer position to a world point 100 units in front of myCamera.
        runObj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }
    public void EndDrag()
    {
        dist = Vector3.Distance(runObj.transform.position, trolly.transform.position);
        print(dist);
        // A drop within 1 unit of the trolley fills the next trollyItems slot; a farther drop only
        // makes opDoll visible again so the drag can be retried.
        if (dist < 1)
        {
            isCatched = false;
            trollyItems[count].SetActive(true);
            CommonManager.SetSprite(trollyItems[count], curSprite, 100);
            opDoll.GetComponent<CanvasGroup>().alpha = 0;
            CommonManager.CGControl(opDoll, false);
            count++;
            CommonManager.CGControl(slider, true);
            revP.Play();
            RevSnd.Play();
            // Once count reaches maxCount, all buttons and the slider are disabled and a 1 is
            // stored under the Level7 PlayerPrefs key, which persists across sessions.
            if (count >= maxCount)
            {
                for (int i = 0; i < btns.Length; i++)
                {
                    CommonManager.CGControl(btns[i], false);
                }
                CommonManager.CGControl(slider, false);
                floweP.SetActive(true);
                settingsMngr.LevelFinishSnd();
                PlayerPrefs.SetInt("Level7", 1);
                nextBtn.SetActive(true);
            }
        }
        else
        {
            opDoll.GetComponent<CanvasGroup>().alpha = 1;
        }
        runObj.SetActive(false);
    }
    /// <summary>
    /// Lowering is allowed only when the hanger is at or right of leftPos1; btns[1] is disabled and
    /// re-skinned for the whole descent and rise.
    /// </summary>
    public void GreenBtnControl()
    {
        if (hanger.transform.position.x >= leftPos1.transform.position.x)
        {
            greenBtnSnd.Play();
            CommonManager.SetSprite(btns[1], sprs[3], 100);
            CommonManager.CGControl(btns[1], false);
            isHangDown = true;
            iTween.MoveTo(hanger, iTween.Hash("y", downPos.position.y, "time", 0.8f, "easetype", iTween.EaseType.linear, "onComplete", "MoveUp", "onCompleteTarget", gameObject));
        }
    }
    /// <summary>
    /// Reached only when the descent finishes without a catch, because a catch stops the descent
    /// tween first.
    /// </summary>
    void MoveUp()
    {
        iTween.MoveTo(hanger, iTween.Hash("y", startPosY, "time", 0.8f, "easetype", iTween.EaseType.linear, "onComplete", "EnableGreenBtn", "onCompleteTarget", gameObject));
    }
    /// <summary>
    /// Clears isHangDown so Update stops looking for dolls, and re-arms the green button.
    /// </summary>
    void EnableGreenBtn()
    {
        isHangDown = false;
        CommonManager.SetSprite(btns[1], sprs[2], 100);
        CommonManager.CGControl(btns[1], true);
    }
}
