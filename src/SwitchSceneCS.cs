/*
 * Loads scenes for UI buttons, each after the SettingsManager click sound. LoadLevel stores the
 * name and loads it 0.3 s later through Invoke. LoadCurrentScene reloads the active scene at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SwitchSceneCS : MonoBehaviour {

    SettingsManager settingMngr;
	string levelName;

	// Use this for initialization
	void Start () {
		settingMngr = GetComponent<SettingsManager> ();
	}

    public void LoadCurrentScene()
    {
        settingMngr.BtnClickSnd();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    
    public void LoadLevel (string str) {
        settingMngr.BtnClickSnd();
        levelName = str;
        Invoke ("LoadScene", 0.3f);
    }

    void LoadScene()
    {
        SceneManager.LoadScene (levelName);
    }
}
