/*
 * Runs a drag-and-drop payment scene. Start has CommonManager lay out money pieces under parentObj
 * for the stored Money amount, 87 when unset, and the piece count becomes the number of drops
 * still needed. Pieces follow the pointer in OnDrag and are judged by HitTest on release. When the
 * last one lands, the next button appears, and nextLevel loads the checkout scene named by
 * tempVariable.moneyMode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MoneyManager : MonoBehaviour
{
	public Camera myCamera;
	public SettingsManager settingsMngr;
	public GameObject moneyObj;
	public GameObject nextBtn;
	public GameObject flowerP;
	public Transform parentObj;
	public ParticleSystem partcle;
	public Text barTxt;
	public string levelMode;
	public GameObject[] moneyies;
	public Sprite[] moeneySprs;
	public AudioSource rew;
	public int[] rsVals;
	int coinCount;

	ItemManager objMngr;

	void Start()
	{
		SetModelSprites ();
		GenerateCorrency ();
	}

	void Update()
	{
		
	}

	void SetModelSprites()
	{
		if (levelMode == string.Empty) 
		{
			

		}
	}

	void SetSprites(Image[] imgs)
	{
		for(int i=0;i<imgs.Length;i++)
		{

		}
	}

	public void Check()
	{
		print ("ClickCheck");
		SceneManager.GetSceneByName (string.Empty);


	}

	public void OnDrag(GameObject obj)
	{
		// A z of 100 sets how far in front of myCamera the pointer is placed; SetAsLastSibling
		// draws the piece above its siblings.
		obj.transform.position = myCamera.ScreenToWorldPoint (new Vector3(Input.mousePosition.x,Input.mousePosition.y,100));
		obj.transform.SetAsLastSibling ();
	}

	public void HitTest(GameObject obj)
	{
		float dist = 0;
		objMngr = obj.GetComponent<ItemManager> ();
		// myGroup on the piece's ItemManager picks its slot in moneyies; under 25 units locks the
		// piece there, otherwise it returns to its stored local start position.
		dist = Vector3.Distance (moneyies [objMngr.myGroup].transform.position, obj.transform.position);
		print (dist);
		if (dist < 25)
		{
			obj.transform.position = moneyies [objMngr.myGroup].transform.position;
			obj.GetComponent<CanvasGroup> ().interactable = false;
			obj.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			partcle.gameObject.transform.position = obj.transform.position;
			partcle.Emit (30);
			coinCount--;
			rew.Play ();
			if (coinCount == 0)
			{
				print ("Finished");
				nextBtn.SetActive (true);
			}
		} 
		else
		{
			obj.transform.localPosition = objMngr.myStartPos;
		}
	}

	void GenerateCorrency()
	{
		var arr = CommonManager.GenerateMoney (PlayerPrefs.GetInt("Money",87), moneyObj, moeneySprs, rsVals,parentObj,100f);
		coinCount = arr.Length;
	}

	public void nextLevel()
	{
		string mode = tempVariable.moneyMode;
		if (mode == "Veg")
		{
			Application.LoadLevel ("checkout-veg");
		} 
		else if (mode == "Cake") 
		{
			Application.LoadLevel ("checkout-cake");
		} 
		else if (mode == "Sweet") 
		{
			Application.LoadLevel ("checkout-sweet");
		} 
		else if (mode == "Clean") 
		{
			Application.LoadLevel ("checkout-clean");
		}

	}
}
