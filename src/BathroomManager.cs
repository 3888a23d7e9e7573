/*
 * Runs a step-by-step grooming sequence on a chosen horse. ChooseHorse sets the coat sprite and
 * reveals the horse with an eye animation; tools are then picked through ShowObjs and dragged over
 * the horse with OnDrag. curStep and count are shared state: ShowObjs resets count and the
 * progress bar for the chosen tool. Each OnDrag call within range raises count until it passes 1,
 * which ends the step, hides the tool and unlocks the next button through EnableBtn. While a step
 * runs, it fades certain objsDest overlays in or out, and LoadScene switches scenes after a short
 * delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BathroomManager : MonoBehaviour
{
    public GameObject myCamera, panel1, panel2, horse;
    public GameObject progressBar, progressBar1, resetBtn, homeBtn, menuBtn;
    public Image horseBody;
    public Animator eyeAC, panel1AC;
    /// <summary>
    /// Current grooming step. It starts at 1 in Start and becomes 10 once the ninth step ends;
    /// OnDrag and ShowObjs both branch on it.
    /// </summary>
    public int curStep;   
    /// <summary>
    /// Tint that EnableBtn gives to every locked tool button.
    /// </summary>
    public Color32 tempClr;
    public Sprite[] horseClrs;
    public GameObject[] objs, objsDest, objsBtn;

    public bool []isJobsGoingOn;

    void Start()
    {
        // Step 1 pairs with button 0; OnDrag unlocks the buttons for later steps through
        // EnableBtn.
        curStep = 1;
        EnableBtn(0);
        
        isJobsGoingOn = new bool[7];
    }
    /// <summary>
    /// Locks every tool button (disabled and tinted tempClr), then unlocks only button n at full
    /// white, so exactly one tool is usable at a time. n must be a valid index into objsBtn.
    /// </summary>
    void EnableBtn(int n)
    {
        for (int i = 0; i < objsBtn.Length; i++)
        {
            objsBtn[i].GetComponent<Button>().enabled = false;
            objsBtn[i].GetComponent<Image>().color = tempClr;
        }  
        objsBtn[n].GetComponent<Button>().enabled = true;
        objsBtn[n].GetComponent<Image>().color = Color.white;
    }
	void Update () {
	    
	}
    /// <summary>
    /// Step progress, running from 0 to just over 1. Only ShowObjs1 resets it, so without a new
    /// ShowObjs call a step resumes where it stopped.
    /// </summary>
    float count;
    
    /// <summary>
    /// Called repeatedly while tool obj is dragged. The distance is measured before obj moves, so
    /// it uses the previous position. Each call within 40 units adds 0.002 to count, so about 500
    /// calls in range complete a step. The bar's x scale tracks count, and the active step fades
    /// its overlays by 0.001 or 0.002 per call: a 0.002 fade goes from 0 to 1 over one full step,
    /// while a 0.001 fade covers half.
    /// </summary>
    public void OnDrag(GameObject obj)
    {
        float dist = Vector3.Distance(horse.transform.position, obj.transform.position);
        print(dist);
        // Depth 100 keeps the tool at a fixed distance in front of the camera.
        obj.transform.position = myCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        // Beyond 40 units the tool still follows the pointer, but nothing progresses.
        if (dist < 40)
        {
            count += 0.002f;
            if (curStep == 1)
            {

                if (count <= 1)
                {
                    // y and z are copied from progressBar, not from progressBar1.
                    progressBar1.transform.localScale = new Vector3(count, progressBar.transform.localScale.y, progressBar.transform.localScale.z);
                    objsDest[0].GetComponent<CanvasGroup>().alpha -= 0.001f;

                }
                else
                {
                    // Completion: hides this tool, advances the step, unlocks the next tool button
                    // and hides the bar until ShowObjs shows it again.
                    obj.SetActive(false);
                    curStep = 2;
                    EnableBtn(1);
                    progressBar.SetActive(false);
                }
            }
            else if (curStep == 2)
            {
                if (count <= 1)
                {
                    progressBar1.transform.localScale = new Vector3(count,
                        progressBar.transform.localScale.y,
                    progressBar.transform.localScale.z);
                    // Overlay 6 fades in here and fades out again in step 8.
                    objsDest[6].GetComponent<CanvasGroup>().alpha += 0.002f;
                    objsDest[1].GetComponent<CanvasGroup>().alpha -= 0.001f;

                }
                else
                {
                    obj.SetActive(false);
                    curStep = 3;
                    EnableBtn(2);
                    progressBar.SetActive(false);
                }
            }
            else if (curStep == 3)
            {
                if (count <= 1)
                {
                    progressBar1.transform.localScale = new Vector3(count,
                        progressBar.transform.localScale.y,
                    progressBar.transform.localScale.z);
                    objsDest[3].GetComponent<CanvasGroup>().alpha += 0.002f;
                }
                else
                {
                    obj.SetActive(false);
                    curStep = 4;
                    EnableBtn(3);
                    progressBar.SetActive(false);
                }
            }
            else if (curStep == 4)
            {
                if (count <= 1)
                {
                    progressBar1.transform.localScale = new Vector3(count,
                        progressBar.transform.localScale.y,
                    progressBar.transform.localScale.z);
                    objsDest[4].GetComponent<CanvasGroup>().alpha += 0.002f;
                }
                else
                {
                    obj.SetActive(false);
                    curStep = 5;
                    // Steps 4 and 6 both unlock button 1 again, so that tool is reused at steps 5
                    // and 7.
                    EnableBtn(1);
                    progressBar.SetActive(false);
                }
            }
            else if (curStep == 5)
            {
                if (count <= 1)
                {
                    progressBar1.transform.localScale = new Vector3(count,
                        progressBar.transform.localScale.y,
                    progressBar.transform.localScale.z);
                    // Step 5 fades overlays 2, 3 and 4 out at the full rate and lowers overlay 0
                    // by a further half.
                    objsDest[4].GetComponent<CanvasGroup>().alpha -= 0.002f;
                    objsDest[3].GetComponent<CanvasGroup>().alpha -= 0.002f;
                    objsDest[2].GetComponent<CanvasGroup>().alpha -= 0.002f;
                    objsDest[0].GetComponent<CanvasGroup>().alpha -= 0.001f;
                }
                else
                {
                    obj.SetActive(false);
                    curStep = 6;
                    EnableBtn(4);
                    progressBar.SetActive(false);
                }
            }
            else if (curStep == 6)
            {
                if (count <= 1)
                {
                    progressBar1.transform.localScale = new Vector3(count,
                        progressBar.transform.localScale.y,
                    progressBar.transform.localScale.z);
                    objsDest[5].GetComponent<CanvasGroup>().alpha += 0.002f;
                }
                else
                {
                    obj.SetActive(false);
                    curStep = 7;
                    EnableBtn(1);
                    progressBar.SetActive(false);
                }
            }
            else if (curStep == 7)
            {
                if (count <= 1)
                {
                    progressBar1.transform.localScale = new Vector3(count,
                        progressBar.transform.localScale.y,
                    progressBar.transform.localScale.z);
                    objsDest[5].GetComponent<CanvasGroup>().alpha -= 0.002f;
                    objsDest[1].GetComponent<CanvasGroup>().alpha -= 0.001f;
                }
                else
                {
                    obj.SetActive(false);
                    curStep = 8;
                    EnableBtn(5);
                    progressBar.SetActive(false);
                }
            }
            else if (curStep == 8)
            {
                if (count <= 1)
                {
                    progressBar1.transform.localScale = new Vector3(count,
                        progressBar.transform.localScale.y,
                    progressBar.transform.localScale.z);
                    objsDest[6].GetComponent<CanvasGroup>().alpha -= 0.002f;
                }
                else
                {
                    obj.SetActive(false);
                    curStep = 9;
                    EnableBtn(6);
                    progressBar.SetActive(false);
                }
            }
            else if (curStep == 9)
            {
                if (count <= 1)
                {
                    progressBar1.transform.localScale = new Vector3(count,
                        progressBar.transform.localScale.y,
                    progressBar.transform.localScale.z);

                }
                else
                {
                    // Last step: no further button is unlocked. Button 6 is locked and curStep
                    // becomes 10, which no branch handles, so later drags only move the tool.
                    obj.SetActive(false);
                    curStep = 10;
                    objsBtn[6].GetComponent<Button>().enabled = false;
                    objsBtn[6].GetComponent<Image>().color = tempClr;
                    progressBar.SetActive(false);
                }
            }
        }
    }
    public void HitCheck(GameObject obj)
    {

    }

    /// <summary>
    /// Called when a tool button is pressed, with tool index n. For steps whose tool fades an
    /// overlay in, it first activates that overlay at alpha 0 so the fade in OnDrag starts from
    /// invisible; the other steps need no setup. It always finishes by calling ShowObjs1.
    /// </summary>
    public void ShowObjs(int n)
    {
        if (curStep == 1)
        {

        }
        else if (curStep == 2)
        {
            objsDest[6].SetActive(true);
            objsDest[6].GetComponent<CanvasGroup>().alpha = 0;
        }
        else if (curStep == 3)
        {
            objsDest[3].SetActive(true);
            objsDest[3].GetComponent<CanvasGroup>().alpha = 0;
        }
        else if (curStep == 4)
        {
            objsDest[4].SetActive(true);
            objsDest[4].GetComponent<CanvasGroup>().alpha = 0;
        }
        else if (curStep == 5)
        {
        }
        else if (curStep == 6)
        {
            objsDest[5].SetActive(true);
            objsDest[5].GetComponent<CanvasGroup>().alpha = 0;
        }
        else if (curStep == 8)
        { }
        ShowObjs1(n);
    }
    /// <summary>
    /// Shows only tool n, shows the bar at a near-empty 0.01 width and resets count, so each step
    /// starts from zero progress.
    /// </summary>
    void ShowObjs1(int n)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].SetActive(false);
        }
        objs[n].SetActive(true);

        progressBar.SetActive(true);
        progressBar1.transform.localScale = new Vector3(0.01f, 1, 1);
        count = 0;        
    }
    /// <summary>
    /// n selects the coat sprite from horseClrs and, in ShowHorse, the eye animation trigger.
    /// </summary>
    public void ChooseHorse(int n)
    {
        horseBody.sprite = horseClrs[n];
        panel1AC.SetTrigger("reverse");
        panel2.SetActive(true);
        StartCoroutine(ShowHorse(n));
        
    }
    IEnumerator ShowHorse(int n)
    {
        // Waits 0.8 s after panel1's "reverse" trigger before the horse appears.
        yield return new WaitForSeconds(0.8f);
        horse.SetActive(true);
        // Only n from 0 to 3 has an eye trigger; any other value shows the horse without one.
        if (n == 0)
        {
            eyeAC.SetTrigger("zero");
        }
        else if (n == 1)
        {
            eyeAC.SetTrigger("one");
        }
        else if (n == 2)
        {
            eyeAC.SetTrigger("two");
        }
        else if (n == 3)
        {
            eyeAC.SetTrigger("three");
        }
        resetBtn.SetActive(true);
        homeBtn.SetActive(true);
        menuBtn.SetActive(true);

    }
    public void LoadScene(string str)
    {
        StartCoroutine(LoadThis(str));
    }
    /// <summary>
    /// Waits 0.3 s before loading the scene named str.
    /// </summary>
    IEnumerator LoadThis(string str)
    {
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel(str);
    }
}
