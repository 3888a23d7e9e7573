/*
 * Opens the button popup at start. ChoosePattern closes it and shows the chosen pattern, and
 * LevelFinished records the level and shows the finish controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanManager : MonoBehaviour {
    public AudioSource revSnd,btnClickSnd,finishSnd;
    public GameObject btnPopup,patternPopup,patternPopupImg,moreBtn,nextBtn,hAd,floweP;
    public GameObject[] patterns;
    public Sprite[] popupImgSprs;
	void Start () {
        ShowBtnPopup();
        
	}
	
	void Update () {
	
	}
    void ShowBtnPopup()
    {
        btnPopup.popUp(0,1, 1);
    }
    void ShowPatternPopup()
    {
        patternPopup.popUp(0, 1, 1);
    }
    public void ChoosePattern(int n)
    {
        btnClickSnd.Play();
        btnPopup.popUp(1, 0, 1);
        patterns[n].SetActive(true);
    }
    public void LevelFinished()
    {
        // Marks Level5 as completed in PlayerPrefs.
        PlayerPrefs.SetInt("Level5", 1);
        nextBtn.SetActive(true);
        floweP.SetActive(true);
        finishSnd.Play();
    }

}
