/*
 * Runs drag-and-drop puzzles in several modes, chosen by which begin, drag and end methods the UI
 * calls. Usually a run object copies the picked item's rotation, scale and sprite and follows the
 * pointer while the item's alpha is set to 0; in the Obj mode the item itself is moved instead. On
 * release, the distance to a target (a slot in endObjs, a slot in one of ten groups, the model or
 * the mouth) is compared with hitValue. A hit shows the target and plays the reward effects; a
 * miss restores the item. Start must run before StartDrag, because StartDrag clears the placed
 * flags that Start allocates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SimpleDragManager : MonoBehaviour
{

    public AudioSource revSnd, btnClickSnd;
    public GameObject arrow, hand, runObj, dragObjsParent, dragObjsEndparent, EndObjParent, trayL, trayR, model, mouth, animFood;
    public ParticleSystem rewP;
    public int stepId;
    public float hitValue;
    public string levelMode, stepMode;
    public bool isDefaultStart;
    public int[] rows;
    public GameObject[] endObjs;
    public GameObject[] dragObjs;

    /// <summary>
    /// StartDrag renames every slot to "name-index-group". isBottomPlaced parses the first dash
    /// part of a slot name as an integer row, so slot base names must be whole numbers.
    /// </summary>
    public GameObject[] group0EndObjs, group1EndObjs, group2EndObjs, group3EndObjs, group4EndObjs, group5EndObjs, group6EndObjs, group7EndObjs, group8EndObjs, group9EndObjs;
    /// <summary>
    /// These run parallel to the groupN slot arrays, with one flag per slot that becomes true once
    /// a piece lands there. Start sizes them, and StartDrag resets them to false.
    /// </summary>
    public bool[] isGroup0ObjPlaced, isGroup1ObjPlaced, isGroup2ObjPlaced, isGroup3ObjPlaced, isGroup4ObjPlaced, isGroup5ObjPlaced, isGroup6ObjPlaced, isGroup7ObjPlaced, isGroup8ObjPlaced, isGroup9ObjPlaced;

    /// <summary>
    /// count is the number of hits so far. EndCheck compares it with the total slot count and
    /// resets it to 0 when the level ends.
    /// </summary>
    public int curId, curGId, count, dragObjsCount, charID, curFoodId;
    /// <summary>
    /// This is true from a successful feed until FeedEndCheck runs. While it is set, EndDragFeed
    /// rejects every further drop.
    /// </summary>
    bool isEating;
    float dist;
    /// <summary>
    /// This is the drag's starting position. Only EndDragModelObj reads it, to send a missed item
    /// back.
    /// </summary>
    Vector3 startPos;
    Sprite curSpr;
    GameObject curObj;

    public GameObject[] curGroupEndObjs;
    /// <summary>
    /// BeginDragGroup copies the current group's placed flags into this array, and EndDragGroup
    /// writes each new placement to both arrays so they stay equal.
    /// </summary>
    bool[] isCurGroupObjPlaced;

    public UnityEvent OnComplete;


    // Use this for initialization
    void Start()
    {
        // The flag arrays must exist before StartDrag indexes them. That is why isDefaultStart is
        // handled last in Start.
        isGroup0ObjPlaced = new bool[group0EndObjs.Length];
        isGroup1ObjPlaced = new bool[group1EndObjs.Length];
        isGroup2ObjPlaced = new bool[group2EndObjs.Length];
        isGroup3ObjPlaced = new bool[group3EndObjs.Length];
        isGroup4ObjPlaced = new bool[group4EndObjs.Length];
        isGroup5ObjPlaced = new bool[group5EndObjs.Length];
        isGroup6ObjPlaced = new bool[group6EndObjs.Length];
        isGroup7ObjPlaced = new bool[group7EndObjs.Length];
        isGroup8ObjPlaced = new bool[group8EndObjs.Length];
        isGroup9ObjPlaced = new bool[group9EndObjs.Length];
        // With a parent set, dragObjs is rebuilt from its children and dragObjsCount becomes the
        // child count. Without one, both keep their inspector values.
        if (dragObjsParent != null)
        {
            dragObjsCount = dragObjsParent.transform.childCount;
            dragObjs = new GameObject[dragObjsCount];
            dragObjs.getObjectsFromGroup(dragObjsParent);
        }
        if (isDefaultStart)
        {
            StartDrag();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Starts the hint from the first draggable to the first endObjs slot, or to the first group-0
    /// slot when endObjs is empty. If both are empty, no hint is shown.
    /// </summary>
    void DoHandAnim()
    {
        if (endObjs.Length > 0)
        {
            hand.arrowhandAnim(dragObjs[0], endObjs[0]);
        }
        else if (group0EndObjs.Length > 0)
        {
            hand.arrowhandAnim(dragObjs[0], group0EndObjs[0]);
        }
    }

    public void StartDrag()
    {
        // Only trayL is null-checked, so a scene that sets trayL must also set trayR.
        if (trayL != null)
        {
            trayL.EnableDrag(true);
            trayR.EnableDrag(true);
        }
        this.gameObject.SetActive(true);
        gameObject.VisibleObj(true);
        DoHandAnim();
        for (int a = 0; a < dragObjsCount; a++)
        {
            dragObjs[a].VisibleObj(true);
            dragObjs[a].SetActive(true);

        }
        for (int a = 0; a < endObjs.Length; a++)
        {
            endObjs[a].SetColor(Color.white);
        }
        // Each call appends another "-index-group" suffix. For example, "2" at index 1 in group 0
        // becomes "2-1-0", and a second call would make it "2-1-0-1-0".
        for (int a = 0; a < group0EndObjs.Length; a++)
        {
                group0EndObjs[a].name = group0EndObjs[a].name + "-" + a + "-" + 0;
                group0EndObjs[a].SetColor(Color.white);
                isGroup0ObjPlaced[a] = false;
        }

        for (int a = 0; a < group1EndObjs.Length; a++)
        {
            group1EndObjs[a].name = group1EndObjs[a].name + "-" + a + "-" + 1;
            group1EndObjs[a].SetColor(Color.white);
            isGroup1ObjPlaced[a] = false;
        }

        for (int a = 0; a < group2EndObjs.Length; a++)
        {
            group2EndObjs[a].name = group2EndObjs[a].name + "-" + a + "-" + 2;
            group2EndObjs[a].SetColor(Color.white);
            isGroup2ObjPlaced[a] = false;
        }

        for (int a = 0; a < group3EndObjs.Length; a++)
        {
            group3EndObjs[a].name = group3EndObjs[a].name + "-" + a + "-" + 3;
            group3EndObjs[a].SetColor(Color.white);
            isGroup3ObjPlaced[a] = false;
        }

        for (int a = 0; a < group4EndObjs.Length; a++)
        {
            group4EndObjs[a].name = group4EndObjs[a].name + "-" + a + "-" + 4;
            group4EndObjs[a].SetColor(Color.white);
            isGroup4ObjPlaced[a] = false;
        }

        for (int a = 0; a < group5EndObjs.Length; a++)
        {
            group5EndObjs[a].name = group5EndObjs[a].name + "-" + a + "-" + 5;
            group5EndObjs[a].SetColor(Color.white);
            isGroup5ObjPlaced[a] = false;
        }

        for (int a = 0; a < group6EndObjs.Length; a++)
        {
            group6EndObjs[a].name = group6EndObjs[a].name + "-" + a + "-" + 6;
            group6EndObjs[a].SetColor(Color.white);
            isGroup6ObjPlaced[a] = false;
        }

        for (int a = 0; a < group7EndObjs.Length; a++)
        {
            group7EndObjs[a].name = group7EndObjs[a].name + "-" + a + "-" + 7;
            group7EndObjs[a].SetColor(Color.white);
            isGroup7ObjPlaced[a] = false;
        }

        for (int a = 0; a < group8EndObjs.Length; a++)
        {
            group8EndObjs[a].name = group8EndObjs[a].name + "-" + a + "-" + 8;
            group8EndObjs[a].SetColor(Color.white);
            isGroup8ObjPlaced[a] = false;
        }

        for (int a = 0; a < group9EndObjs.Length; a++)
        {
            group9EndObjs[a].name = group9EndObjs[a].name + "-" + a + "-" + 9;
            group9EndObjs[a].SetColor(Color.white);
            isGroup9ObjPlaced[a] = false;
        }
    }

    /// <summary>
    /// Simple mode: the item gets alpha 0 and runObj takes its rotation, scale and sprite to act as
    /// the visible dragged copy. curId picks the matching endObjs slot for EndDrag.
    /// </summary>
    public void BeginDrag(GameObject obj)
    {
        hand.HideHand();
        curObj = obj;
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        // curId is parsed from the name only when NameCheck passes. Otherwise it keeps the value
        // from the previous drag.
        if (curObj.NameCheck())
        {
            curId = int.Parse(obj.name);
        }
        startPos = obj.transform.position;

        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetSprite(curSpr);
        runObj.SetActive(true);
    }

    /// <summary>
    /// Group mode: the group and slot numbers come from the dragged item's own name, and the
    /// group's slots and placed flags become the current set used by EndDragGroup.
    /// </summary>
    public void BeginDragGroup(GameObject obj)
    {
        hand.HideHand();

        curObj = obj;
        // In "Can" mode the original stays visible while runObj is dragged, and a hit copies its
        // sprite onto the slot.
        if (levelMode != "Can") curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        // For a name such as "Cake-2-1", part 1 gives curId 2 and part 2 gives curGId 1, which
        // selects group1EndObjs.
        curId = int.Parse(obj.name.Split('-')[1]);
        curGId = int.Parse(obj.name.Split('-')[2]);
        // A group number outside 0–9 matches no branch, so curGroupEndObjs and its flags stay as
        // they were after the previous drag.
        if (curGId == 0)
        {
            curGroupEndObjs = group0EndObjs;

            isCurGroupObjPlaced = new bool[group0EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup0ObjPlaced[a];
            }
        }
        else if (curGId == 1)
        {
            curGroupEndObjs = group1EndObjs;

            isCurGroupObjPlaced = new bool[group1EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup1ObjPlaced[a];
            }
        }
        else if (curGId == 2)
        {
            curGroupEndObjs = group2EndObjs;

            isCurGroupObjPlaced = new bool[group2EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup2ObjPlaced[a];
            }

        }
        else if (curGId == 3)
        {

            curGroupEndObjs = group3EndObjs;

            isCurGroupObjPlaced = new bool[group3EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup3ObjPlaced[a];
            }
        }
        else if (curGId == 4)
        {

            curGroupEndObjs = group4EndObjs;

            isCurGroupObjPlaced = new bool[group4EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup4ObjPlaced[a];
            }
        }
        else if (curGId == 5)
        {

            curGroupEndObjs = group5EndObjs;

            isCurGroupObjPlaced = new bool[group5EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup5ObjPlaced[a];
            }
        }
        else if (curGId == 6)
        {

            curGroupEndObjs = group6EndObjs;

            isCurGroupObjPlaced = new bool[group6EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup6ObjPlaced[a];
            }
        }
        else if (curGId == 7)
        {

            curGroupEndObjs = group7EndObjs;

            isCurGroupObjPlaced = new bool[group7EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup7ObjPlaced[a];
            }
        }
        else if (curGId == 8)
        {

            curGroupEndObjs = group8EndObjs;

            isCurGroupObjPlaced = new bool[group8EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup8ObjPlaced[a];
            }
        }
        else if (curGId == 9)
        {

            curGroupEndObjs = group9EndObjs;

            isCurGroupObjPlaced = new bool[group9EndObjs.Length];
            for (int a = 0; a < isCurGroupObjPlaced.Length; a++)
            {
                isCurGroupObjPlaced[a] = isGroup9ObjPlaced[a];
            }
        }
        startPos = obj.transform.position;

        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        runObj.SetSprite(curSpr);
        runObj.SetActive(true);
    }

    /// <summary>
    /// Obj mode: no run object is used. The item itself is reparented under dragObjsEndparent, if
    /// set, and DragObj moves it.
    /// </summary>
    public void BeginDragObj(GameObject obj)
    {
        hand.HideHand();

        curObj = obj;
        startPos = obj.transform.position;
        if (dragObjsEndparent != null)
        {
            curObj.transform.SetParent(dragObjsEndparent.transform);
        }
    }

    /// <summary>
    /// This moves the run object with the pointer and is paired with the BeginDrag and
    /// BeginDragGroup methods. DragObj moves the real item instead, for BeginDragObj.
    /// </summary>
    public void Drag()
    {
        runObj.getMousePosition();
    }

    public void DragObj()
    {
        curObj.getMousePosition();
    }

    /// <summary>
    /// Measures from runObj to endObjs[curId], so each item has exactly one valid slot. On a miss,
    /// alpha 1 brings the original back at its place.
    /// </summary>
    public void EndDrag()
    {
        dist = runObj.getDistance(endObjs[curId]);
        if (dist < hitValue)
        {
            HitActivity();
        }
        else
        {
            curObj.setAlpha(1);
        }
        runObj.SetActive(false);
    }

    /// <summary>
    /// The item is hidden, its slot is shown, and the particles move to the slot before EndCheck
    /// plays them.
    /// </summary>
    void HitActivity()
    {
        curObj.SetActive(false);
        endObjs[curId].SetActive(true);
        rewP.gameObject.SetPosition(endObjs[curId]);
        EndCheck();
    }

    void EndCheck()
    {
        rewP.Play();
        revSnd.Play();
        count++;
        print(endObjs.Length+group0EndObjs.Length+group1EndObjs.Length+group2EndObjs.Length+group3EndObjs.Length);
        // The total counts every endObjs slot plus every slot in all ten groups. With 3 endObjs
        // slots and two groups of 4, the tenth hit ends the level.
        if (count >= endObjs.Length+ group0EndObjs.Length+ group1EndObjs.Length + group2EndObjs.Length + group3EndObjs.Length + group4EndObjs.Length + group5EndObjs.Length + group6EndObjs.Length + group7EndObjs.Length+group8EndObjs.Length+group9EndObjs.Length)
        {
            count = 0;
            print("Finnn");
            EndLevelActivity();
        }
    }

    /// <summary>
    /// Scans the current group in order and takes the first slot that is within hitValue and still
    /// empty. The drop succeeds only if the row below that slot is complete.
    /// </summary>
    public void EndDragGroup()
    {
        bool isCorrect = false;
        for (int a = 0; a < curGroupEndObjs.Length; a++)
        {
            dist = runObj.getDistance(curGroupEndObjs[a]);
            if (dist < hitValue && !isCurGroupObjPlaced[a])
            {
                //for ordering
                if (isBottomPlaced(int.Parse(curGroupEndObjs[a].name.Split('-')[0])-1))
                {
                    // A success marks the slot in both the working copy and the group's own array,
                    // so later drags see it as filled.
                    isCorrect = true;
                    isCurGroupObjPlaced[a] = true;

                    if (curGId == 0)
                    {
                        isGroup0ObjPlaced[a] = true;

                    }
                    else if (curGId == 1)
                    {
                        isGroup1ObjPlaced[a] = true;

                    }
                    else if (curGId == 2)
                    {
                        isGroup2ObjPlaced[a] = true;

                    }
                    else if (curGId == 3)
                    {
                        isGroup3ObjPlaced[a] = true;

                    }
                    else if (curGId == 4)
                    {
                        isGroup4ObjPlaced[a] = true;

                    }
                    else if (curGId == 5)
                    {
                        isGroup5ObjPlaced[a] = true;

                    }
                    else if (curGId == 6)
                    {
                        isGroup6ObjPlaced[a] = true;

                    }
                    else if (curGId == 7)
                    {
                        isGroup7ObjPlaced[a] = true;

                    }
                    else if (curGId == 8)
                    {
                        isGroup8ObjPlaced[a] = true;

                    }
                    else if (curGId == 9)
                    {
                        isGroup9ObjPlaced[a] = true;

                    }
                    if (levelMode != "Can")
                    {
                        curObj.SetActive(false);
                    }
                    // The slot pops up and is shown before the particles move there. EndCheck then
                    // counts the hit.
                    curGroupEndObjs[a].popUp(0f, 1, 0.7f);
                    curGroupEndObjs[a].SetActive(true);

                    if (levelMode == "Can")
                    {
                        curGroupEndObjs[a].SetSprite(curSpr);
                    }
                    rewP.gameObject.SetPosition(curGroupEndObjs[a]);
                    EndCheck();
                }
                // The scan stops at the first near, empty slot even when the ordering check fails,
                // so one drop never tries a second slot.
                break;
            }
        }
        // Both a miss and a refused ordering restore the original's alpha. runObj is hidden in
        // every case.
        if (!isCorrect)
        {
            curObj.setAlpha(1);

        }
        runObj.SetActive(false);
    }

    /// <summary>
    /// n is a row number. A slot named "3-0-1" asks for row 2, and the method returns false if any
    /// child of EndObjParent whose first dash part is 2 is inactive. If n is below 0 (bottom row),
    /// or no child has that row, it returns true.
    /// </summary>
    bool isBottomPlaced(int n)
    {
        if (n >= 0)
        {
            for (int a = 0; a < EndObjParent.Length(); a++)
            {
                if (int.Parse(EndObjParent.transform.GetChild(a).name.Split('-')[0])==n)
                {
                    if (EndObjParent.transform.GetChild(a).gameObject.activeSelf)
                    {
                        print("Is Placed");
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Measures from runObj to the model. A hit shows endObjs[curId] and raises count, but EndCheck
    /// is not called, so this path never ends the level by itself.
    /// </summary>
    public void EndDragModel()
    {
        dist = runObj.getDistance(model);
        if (dist < hitValue)
        {
            endObjs[curId].SetActive(true);
            count++;
            curObj.SetActive(false);

            rewP.gameObject.SetPosition(model);
            rewP.Play();
        }
        else
        {
            curObj.setAlpha(1);
        }
        runObj.SetActive(false);
    }

    public void EndDragFeed()
    {
        dist = runObj.getDistance(mouth);
        // A feed needs three things at once: closeness to the mouth, the item whose id equals
        // curFoodId, and no feed already running.
        if (dist < hitValue && curId == curFoodId && !isEating)
        {
            isEating = true;
            count++;
            curObj.SetActive(false);
            animFood.SetSprite(curSpr);
            animFood.SetPosition(mouth);
            animFood.SetScale(1,1,1);
            animFood.SetActive(true);
            // The food sprite is placed at the mouth at full scale and shrunk to zero.
            // FeedEndCheck is passed by name as the method to call on this object.
            animFood.scaleTo(0, 0, 0, 5, this.gameObject, "FeedEndCheck");

            rewP.gameObject.SetPosition(mouth);
            rewP.Play();
        }
        else
        {
            curObj.setAlpha(1);
        }
        runObj.SetActive(false);
    }

    /// <summary>
    /// Clears isEating so the next feed is accepted, and fires OnComplete after each single feed,
    /// whatever count is.
    /// </summary>
    public void FeedEndCheck()
    {
        isEating = false;
        animFood.SetActive(false);
        OnComplete.Invoke();
    }

    /// <summary>
    /// Measures from the real item rather than runObj. A hit snaps it onto the model and ends the
    /// level at once. A miss puts it back under its original parent at startPos.
    /// </summary>
    public void EndDragModelObj()
    {
        dist = curObj.getDistance(model);
        if (dist < hitValue)
        {
            count++;

            curObj.SetPosition(model);
            curObj.SetActive(true);
            rewP.gameObject.SetPosition(model);
            rewP.Play();
                        EndLevelActivity();
        }
        else
        {
            if (dragObjsParent != null)
            {
                curObj.transform.SetParent(dragObjsParent.transform);
            }
            curObj.SetPosition(startPos);
        }
    }


    void EndLevelActivity()
    {
        DoInvoke();
    }

    /// <summary>
    /// When trays exist only their dragging is switched off. Otherwise this whole object is hidden.
    /// OnComplete fires in both cases.
    /// </summary>
    void DoInvoke()
    {
        if (trayL != null)
        {
            trayL.EnableDrag(false);
            trayR.EnableDrag(false);
        }
        else
        {
            this.gameObject.VisibleObj(false);
        }
        OnComplete.Invoke();
    }

    //RUN
    public void BeginDragRunObj(GameObject obj)
    {

        // This follows BeginDrag, except that for curId 3 or 4 runObj keeps whatever sprite it
        // already had instead of taking the item's sprite.
        hand.HideHand();
        curObj = obj;
        curObj.setAlpha(0);
        curSpr = obj.GetSprite();
        if (curObj.NameCheck())
        {
            curId = int.Parse(obj.name);
        }
        startPos = obj.transform.position;

        runObj.SetRotation(obj);
        runObj.SetScale(obj);
        if (curId == 3)
        {
        }
        else if (curId == 4)
        {
        }
        else
        {
            runObj.SetSprite(curSpr);
        }

        runObj.SetActive(true);
    }

    public void DragRunObj()
    {
        runObj.getMousePosition();
    }

    /// <summary>
    /// This reads dist as left by the last end method that measured it, since it measures nothing
    /// itself. If that value is 4 or more, the item gets curSpr again; in all cases its alpha
    /// returns to 1.
    /// </summary>
    public void EndDragDress()
    {
        if (dist < 4)
        {
        }
        else
        {
            curObj.SetSprite(curSpr);
        }
        curObj.setAlpha(1);
        runObj.SetActive(false);
    }
}
