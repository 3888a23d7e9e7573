using UnityEngine;

/// <summary>
/// The game's shared sounds; each plays the AudioSource the scene sets.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    public AudioSource btnClickSnd, dropSnd, levelFinishSnd;

    public void BtnClickSnd()
    {
        btnClickSnd.Play();
    }

    public void DropSnd()
    {
        dropSnd.Play();
    }

    public void LevelFinishSnd()
    {
        levelFinishSnd.Play();
    }
}
