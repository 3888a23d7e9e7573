/*
 * Prepares the menu: asks the mediation handler to load a rewarded video, makes sure each unlock
 * string exists in PlayerPrefs, copies those strings into the public fields, and shows a tick for
 * every finished level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
	public string DressLock;
	public string CakeLock1;
	public string CakeLock2;
	public string VegLock;
	public string CleanLock;

	public GameObject[] TickArr;

	void Start()
	{		
		CG_MediationHandler.Instance.RequestRewardBasedVideo ();

		// An unset key reads back empty and is seeded with zeros; an existing value is kept as is.
		if (PlayerPrefs.GetString ("GirlDress") == string.Empty) 
		{
			PlayerPrefs.SetString ("GirlDress", "000000000000");	

		}
		if (PlayerPrefs.GetString ("Cake1") == string.Empty) 
		{
			
			PlayerPrefs.SetString ("Cake1", "00000000");	
		}
		if (PlayerPrefs.GetString ("Cake2") == string.Empty) 
		{
			PlayerPrefs.SetString ("Cake2", "00000000");	
		}
		if (PlayerPrefs.GetString ("Veg") == string.Empty) 
		{			
			PlayerPrefs.SetString ("Veg", "000000");	
		}
		if (PlayerPrefs.GetString ("Cleaning") == string.Empty) 
		{			
			PlayerPrefs.SetString ("Cleaning", "000000");	
		}

		DressLock = PlayerPrefs.GetString ("GirlDress");
		CakeLock1 = PlayerPrefs.GetString ("Cake1");
		CakeLock2 = PlayerPrefs.GetString ("Cake2");
		VegLock = PlayerPrefs.GetString ("Veg");
		CleanLock = PlayerPrefs.GetString ("Cleaning");

		// Keys are one-based: Level1 drives TickArr[0], and a level counts as finished only when
		// its stored int is exactly 1.
		for (int i = 1; i <= TickArr.Length; i++) {
			print ("val    ------------------------------------------------------  :" + PlayerPrefs.GetInt ("Level" + i));
			if (PlayerPrefs.GetInt ("Level" + i) == 1) {
				TickArr [i - 1].SetActive (true);
			}
		}

	}

}
