/*
 * Runs a staged room-cleanup minigame. Props dropped near the dustpin are counted until all are
 * in, which opens panel3 and unlocks tool button 0 through EnableBnt. Each tool is then dragged
 * over its stain images, which lowers or raises their CanvasGroup alpha by 0.01 per drag call, and
 * a progress bar shows the average alpha. Clearing the first five spots (four for water) hides the
 * tool and unlocks the next button, from 0 to 4, and the last stage brings in the truck. Boxes are
 * then dragged to the rack in ID order, and seven placed boxes save Level6 and show the next
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CleanupManager : MonoBehaviour
{
    public Camera myCamera;
    public GameObject dustpin;
    public GameObject propsPanel;
    public GameObject panel3;
    public GameObject rack;
    public GameObject truck;
    public GameObject progressBar;
    public GameObject progressBar1;
    public GameObject progressBarObj;
    public GameObject nextBtn;
    public GameObject popup;
    public GameObject mainGirl;
    public GameObject[] dustpinProps;
    public GameObject[] panelProps;
    public GameObject[] objBtns;
    public GameObject[] objs;
    public GameObject[] waters;
    public GameObject[] soils;
    public GameObject[] soils1;
    public GameObject[] dusts;
    public GameObject[] drops;
    public GameObject[] boxes;
    public GameObject[] dragBoxes;
    public GameObject[] popups;
    public GameObject ad;

    public Text dustpinTxt;

    public Sprite[] progressBarObjSprs;

    /// <summary>
    /// Per-spot done flags shared by every tool stage; needs at least five entries and is reset to
    /// false when a stage completes.
    /// </summary>
    public bool[] isCleared;

    public AudioSource revSnd;
    public AudioSource wipe;
    public AudioSource vaccum;
    public AudioSource spray;
    public AudioSource rub;

    public ParticleSystem partcle;
    public ParticleSystem flower1;
    public ParticleSystem flower2;
    public ParticleSystem dustPart;
    public ParticleSystem dustPart2;
    public ParticleSystem sprayPart;
    public ParticleSystem machinePart;

    /// <summary>
    /// Number of props already in the dustpin; compared with dustpinProps.Length.
    /// </summary>
    public int putCount;
    /// <summary>
    /// Number of boxes placed on the rack; seven finish the game.
    /// </summary>
    public int boxCount;

    public Color btnClr;

    /// <summary>
    /// dist and progressCount are scratch values reused by every drag; the four ...L fields hold
    /// array lengths that stages divide summed alphas by to get an average.
    /// </summary>
    public float dist, progressCount, watersL, soilsL, dustsL, dropsL;

    /// <summary>
    /// ItemManager of the object currently being dragged or dropped; its myID picks the tool stage
    /// or the prop or box slot.
    /// </summary>
    private ItemManager itemMngr;

    // Use this for initialization
    void Start()
    {
        // Cached once here, before any drag reads them.
        watersL = waters.Length;
        soilsL = soils.Length;
        dustsL = dusts.Length;
        dropsL = drops.Length;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDragObj(GameObject obj)
    {
        // Called on every drag event of a cleaning tool. It moves the tool to the pointer and,
        // depending on ItemManager.myID, works on the spots within 15 units. A spot changes only
        // while the tool is over it, so going from alpha 1 to 0 takes about 100 drag calls.
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        itemMngr = obj.GetComponent<ItemManager>();

        if (itemMngr.myID == 0)
        {
            
                for (int i = 0; i < dusts.Length; i++)
                {
                    dist = Vector3.Distance(dusts[i].transform.position, obj.transform.position);

                    if (dist < 15f)
                    {


                        if (dusts[i].GetComponent<CanvasGroup>().alpha > 0)
                        {
                            dusts[i].GetComponent<CanvasGroup>().alpha -= 0.01f;

                            // Progress is one minus the average dust alpha; with five spots at 1,
                            // 1, 0.5, 0 and 0, the average is 0.5 and the bar is at half width.
                            progressCount = 0;
                            for (int j = 0; j < dusts.Length; j++)
                            {
                                progressCount += dusts[j].GetComponent<CanvasGroup>().alpha;
                            }
                            progressCount /= dustsL;
                            progressBar1.transform.localScale = new Vector3(1 - progressCount, 1, 1);
                        }
                        else
                        {
                            // A spot is marked cleared only on a later call where the tool is
                            // still over it and its alpha is already 0 or below.
                            isCleared[i] = true;
                        }
                    }
                }

                // Only the first five flags are required, so spots beyond index 4 do not decide
                // when the stage ends.
                if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3] && isCleared[4])
                {
                    isCleared[0] = false; isCleared[1] = false; isCleared[2] = false; isCleared[3] = false; isCleared[4] = false;
                    progressCount = 0;
                    progressBar1.transform.localScale = new Vector3(progressCount, 1, 1);
                    progressBar.SetActive(false);

                    obj.SetActive(false);
                    // Unlocks button 1 and locks the rest; EnableBnt also stops the tool sounds
                    // and particles.
                    EnableBnt(1);
                }
           
        }

        else if (itemMngr.myID == 1)
        {
           
                // Stage 1 uses soils1 positions but raises drops[i] alpha toward 1, so soils1 and
                // drops are paired by index; the bar shows the average drops alpha itself, not one
                // minus it.
                for (int i = 0; i < soils1.Length; i++)
                {
                    dist = Vector3.Distance(soils1[i].transform.position, obj.transform.position);
                    if (dist < 15f)
                    {
                        if (drops[i].GetComponent<CanvasGroup>().alpha < 1)
                        {
                            drops[i].GetComponent<CanvasGroup>().alpha += 0.01f;

                            progressCount = 0;
                            for (int j = 0; j < drops.Length; j++)
                            {
                                progressCount += drops[j].GetComponent<CanvasGroup>().alpha;
                            }
                            progressCount /= dropsL;
                            progressBar1.transform.localScale = new Vector3(progressCount, 1, 1);
                        }
                        else
                        {
                            // Here a spot is done once its drop alpha has reached 1.
                            isCleared[i] = true;
                        }
                    }
                }

                if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3] && isCleared[4])
                {
                    isCleared[0] = false; isCleared[1] = false; isCleared[2] = false; isCleared[3] = false; isCleared[4] = false;
                    progressCount = 0;
                    progressBar1.transform.localScale = new Vector3(progressCount, 1, 1);
                    progressBar.SetActive(false);

                    obj.SetActive(false);
                    EnableBnt(2);
                }
            
        }

        else if (itemMngr.myID == 2)
        {
            
                // Stage 2 undoes what stage 1 added: it lowers drops[i] and soils1[i] together,
                // but the bar tracks only the drops.
                for (int i = 0; i < soils1.Length; i++)
                {
                    dist = Vector3.Distance(soils1[i].transform.position, obj.transform.position);
                    if (dist < 15f)
                    {
                        if (drops[i].GetComponent<CanvasGroup>().alpha > 0)
                        {
                            drops[i].GetComponent<CanvasGroup>().alpha -= 0.01f;
                            soils1[i].GetComponent<CanvasGroup>().alpha -= 0.01f;

                            progressCount = 0;
                            for (int j = 0; j < drops.Length; j++)
                            {
                                progressCount += drops[j].GetComponent<CanvasGroup>().alpha;
                            }
                            progressCount /= dropsL;
                            progressBar1.transform.localScale = new Vector3(1 - progressCount, 1, 1);
                        }
                        else
                        {
                            isCleared[i] = true;
                        }
                    }
                }

                if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3] && isCleared[4])
                {
                    isCleared[0] = false; isCleared[1] = false; isCleared[2] = false; isCleared[3] = false; isCleared[4] = false;
                    progressCount = 0;
                    progressBar1.transform.localScale = new Vector3(progressCount, 1, 1);
                    progressBar.SetActive(false);

                    obj.SetActive(false);
                    EnableBnt(3);
                }
                
        }

        else if (itemMngr.myID == 3)
        {
            
                // Stage 3 fades soils the same way stage 0 fades dust.
                for (int i = 0; i < soils.Length; i++)
                {
                    dist = Vector3.Distance(soils[i].transform.position, obj.transform.position);
                    if (dist < 15f)
                    {
                        if (soils[i].GetComponent<CanvasGroup>().alpha > 0)
                        {
                            soils[i].GetComponent<CanvasGroup>().alpha -= 0.01f;
                            progressCount = 0;
                            for (int j = 0; j < soils.Length; j++)
                            {
                                progressCount += soils[j].GetComponent<CanvasGroup>().alpha;
                            }
                            progressCount /= soilsL;
                            progressBar1.transform.localScale = new Vector3(1 - progressCount, 1, 1);
                        }
                        else
                        {
                            isCleared[i] = true;
                        }
                    }
                }

                if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3] && isCleared[4])
                {
                    isCleared[0] = false; isCleared[1] = false; isCleared[2] = false; isCleared[3] = false; isCleared[4] = false;
                    progressCount = 0;
                    progressBar1.transform.localScale = new Vector3(progressCount, 1, 1);
                    progressBar.SetActive(false);

                    obj.SetActive(false);
                    EnableBnt(4);
                }
            
        }

        else if (itemMngr.myID == 4)
        {
           
                // Stage 4 fades waters, and only four flags are required here.
                for (int i = 0; i < waters.Length; i++)
                {
                    dist = Vector3.Distance(waters[i].transform.position, obj.transform.position);
                    if (dist < 15f)
                    {
                        if (waters[i].GetComponent<CanvasGroup>().alpha > 0)
                        {
                            waters[i].GetComponent<CanvasGroup>().alpha -= 0.01f;
                            progressCount = 0;
                            for (int j = 0; j < waters.Length; j++)
                            {
                                progressCount += waters[j].GetComponent<CanvasGroup>().alpha;
                            }
                            progressCount /= watersL;
                            progressBar1.transform.localScale = new Vector3(1 - progressCount, 1, 1);
                        }
                        else
                        {
                            isCleared[i] = true;
                        }
                    }
                }

                if (isCleared[0] && isCleared[1] && isCleared[2] && isCleared[3])
                {
                    isCleared[0] = false; isCleared[1] = false; isCleared[2] = false; isCleared[3] = false;
                    panel3.SetActive(false);

                    obj.SetActive(false);
                    progressCount = 0;
                    progressBar1.transform.localScale = new Vector3(progressCount, 1, 1);
                    progressBar.SetActive(false);
                    // -1 locks every tool button; the truck and mainGirl appear once this last
                    // stage is done.
                    EnableBnt(-1);
                    truck.SetActive(true);
                    mainGirl.SetActive(true);

                }
            
        }



    }

    public void ShowObjs(int n)
    {
        // Opens stage n by showing its popup, putting sprite n on the progress icon, showing the
        // bar and making objs[n] the only visible tool.
        popups[n].SetActive(true);
        progressBarObj.GetComponent<Image>().sprite = progressBarObjSprs[n];
        Sprite sp = progressBarObj.GetComponent<Image>().sprite;
        float x, y;
        // Sprite bounds are in world units; multiplying by 100 turns bounds of 1.28 by 0.64, for
        // example, into a 128 by 64 size.
        x = sp.bounds.size.x * 100;
        y = sp.bounds.size.y * 100;
        progressBarObj.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        progressBar.SetActive(true);
        ShowThisFromThisArray(n, objs);
    }

    public void BeginDrag(GameObject obj)
    {
        // Moving the object last among its siblings makes the UI draw it above them while it is
        // dragged.
        obj.transform.SetAsLastSibling();
    }
    public void OnDrag(GameObject obj)
    {
        obj.transform.position = myCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }

    public void EndDrag(GameObject obj)
    {
        itemMngr = obj.GetComponent<ItemManager>();

        dist = Vector3.Distance(rack.transform.position, obj.transform.position);

        // A box dropped within 150 units of the rack shows its rack copy, and the drag source is
        // hidden so it cannot be placed again.
        if (dist < 150)
        {

            boxes[itemMngr.myID].SetActive(true);
            obj.SetActive(false);
            revSnd.Play();
            boxCount++;

            // Seven boxes finish the game; otherwise the box with the next ID becomes draggable,
            // so boxes go in ID order and dragBoxes needs an entry at myID + 1.
            if (boxCount >= 7)
            {
                print("Game Finished");
                PlayerPrefs.SetInt("Level6",1);
                nextBtn.SetActive(true);
                ad.SetActive(true);
                flower1.Play(); flower2.Play();
            }
            else
            {
                dragBoxes[itemMngr.myID + 1].GetComponent<CanvasGroup>().interactable = true;
                dragBoxes[itemMngr.myID + 1].GetComponent<CanvasGroup>().blocksRaycasts = true;
            }

        }
    }

    public void PunInDustpin(GameObject obj)
    {

        itemMngr = obj.GetComponent<ItemManager>();
        print(itemMngr);

        // A prop within 20 units of the dustpin is shown inside it at the same myID index and
        // removed from the panel; otherwise it returns to the local start position stored in its
        // ItemManager.
        float d = Vector3.Distance(dustpin.transform.position, obj.transform.position);

        if (d < 20f)
        {
            dustpinProps[itemMngr.myID].SetActive(true);
            panelProps[itemMngr.myID].SetActive(false);
            partcle.Emit(30);
            revSnd.Play();
            obj.SetActive(false);
            putCount++;
            // Shows progress as a count, such as "3/8" for three of eight props.
            dustpinTxt.text = putCount + "/" + dustpinProps.Length;

            // When all props are in, the dustpin stage closes and tool button 0 starts the
            // cleaning stages.
            if (putCount >= dustpinProps.Length)
            {
                dustpin.SetActive(false);
                propsPanel.SetActive(false);
                panel3.SetActive(true);
                EnableBnt(0);
            }

        }
        else
        {
            obj.transform.localPosition = itemMngr.myStartPos;
        }

    }

    void ShowThisFromThisArray(int n, GameObject[] ary)
    {
        // Hides every entry, then shows entry n; a negative n leaves all of them hidden.
        for (int i = 0; i < ary.Length; i++)
            ary[i].SetActive(false);

        if(n>=0)
        ary[n].SetActive(true);
    }

    public void EnableBnt(int n)

    {

        // Locks all tool buttons, stops the four tool sounds and hides the four tool particle
        // systems, then unlocks button n only if n is 0 or more. Every stage hand-off therefore
        // starts with no tool sounds or effects left running.
        for (int i = 0; i < objBtns.Length; i++)
        {
            objBtns[i].GetComponent<CanvasGroup>().interactable = false;
            objBtns[i].GetComponent<CanvasGroup>().blocksRaycasts = false;
        }

        wipe.Stop();
        spray.Stop();
        vaccum.Stop();
        rub.Stop();

        dustPart.gameObject.SetActive(false); dustPart2.gameObject.SetActive(false); sprayPart.gameObject.SetActive(false); machinePart.gameObject.SetActive(false);

        if(n>=0)
        {
        objBtns[n].GetComponent<CanvasGroup>().interactable = true;
        objBtns[n].GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

}
