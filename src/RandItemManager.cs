/*
 * Runs the vegetable shop round. Four customers in turn each ask for six distinct items drawn from
 * 24, shown in panelProps. The player pans the racks, picks an item with OnDrag and drops it with
 * HitTest; a requested item landing near the basket fills the next basket slot. An emptied request
 * sends the customer away, and GotoNextCustomer brings the next one. Six items stay locked until
 * the "Veg" PlayerPrefs string marks them or a rewarded video finishes, with ad events handled
 * through OnEnable's subscriptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GoogleMobileAds.Api;

public class RandItemManager : MonoBehaviour
{
	public Camera myCamera;
	public GameObject dragObj;
	public GameObject basket;
	public GameObject rack1;
	public GameObject rack2;
	public GameObject bg;
	public GameObject nextBtn;
	public GameObject panel1;
	public GameObject btn1;
	public GameObject btn2;
	public GameObject charPos1;
	public GameObject charPos2;
	public GameObject charPos3;
	public GameObject customer;
	public GameObject adPop1;
	public GameObject adPop2;
	public GameObject curRewardBtn;
	public ParticleSystem partcle;
	public ParticleSystem rewardPart;
	public GameObject[] panelProps;
	public GameObject[] basketProps;
	public GameObject[] corrects;
	public GameObject[] btns;
	public GameObject[] rewardBtn;
	public Sprite[] vegSprs;
	public AudioSource revSnd;
	public List<int> curVegList=new List<int>();
	public List<GameObject> chars=new List<GameObject>();
	public Image[] panel3PropsImg=new Image[24];
	public string[] levelsComplete=new string[6];
	int[] makeReward = {4,9,7,19,16,17};
	/// <summary>
	/// Entry i ties reward button i and character i of the saved string to item btns[lockNo[i]];
	/// reward 1, for example, guards item 7.
	/// </summary>
	int[] lockNo = {0,7,10,20,19,17};
	int curRewardId;
	bool isAvailable;
	public Vector3 rack1Pos;
	public Vector3 rack2Pos;
	public Vector3 bgPos;
	int curN;
	int rand;
	int curVegID;
	int vegCount;
	/// <summary>
	/// Customers fully served so far; also selects the row of tempVariable.NewVegNo and vegCharNo
	/// being written.
	/// </summary>
	int levelC;
	public bool isMoveR;
	public bool isMoveL;
	public List<int> vegList2=new List<int>();
	GameObject curChar;

	void Start()
	{
		// Rows 0 to 3 are created, one for each value levelC takes before the round ends at 4.
		for (int i = 0; i < 4; i++) 
		{
			tempVariable.NewVegNo [i] = new int[6];
			print ("----------------------------callllllllllllllllllllllll------------------------------------------");
		}
		panel1.SetActive (false);
		rack1Pos = rack1.transform.position;
		rack2Pos = rack2.transform.position;
		bgPos = bg.transform.position;
		for (int j = 0; j < 4; j++) 
		{
			// Naming each character by its list index lets customerEntry recover that index with
			// int.Parse after entries are removed from chars.
			chars [j].name = j.ToString ();
		}
		// A new round starts at the first customer.
		tempVariable.CharCount = 0;
		checkRewardItems ();
		GenerateRandVegs ();
	}

	void OnEnable()
	{
		print ("Enabled");
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += onVideoComplete;
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad += adFecthFailed;
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += adInComplete;
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded += videoAvailable;
	}

	void OnDisable()
	{
		print ("Disabled");
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= onVideoComplete;
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdFailedToLoad -= adFecthFailed;
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= adInComplete;
		CG_MediationHandler.Instance.rewardBasedVideo.OnAdLoaded -= videoAvailable;
		isAvailable = false;
	}

	void videoAvailable(object s,EventArgs tag)
	{
		isAvailable = true;
	}

	void checkRewardItems()
	{
		for (int i = 0; i < 24; i++)
		{
			// Every item is opened first, so only the six lockNo entries can end up locked below.
			btns[i].GetComponent<CanvasGroup> ().interactable = true;
			btns[i].GetComponent<CanvasGroup> ().blocksRaycasts = true;
		}

		string a = PlayerPrefs.GetString ("Veg");
		print ("Starting" + a);

		for (int i = 0; i < levelsComplete.Length; i++) 
		{
			// One character per lockable item is read, so the saved string needs at least six
			// characters.
			levelsComplete [i] = a [i].ToString();
		}
		if (PlayerPrefs.GetInt ("GAME_UNLOCK", 0) == 1) 
		{			
			for (int i = 0; i < levelsComplete.Length; i++) 
			{
				rewardBtn [i].SetActive (false);
				btns[lockNo[i]].GetComponent<CanvasGroup>().interactable = true;
				btns[lockNo[i]].GetComponent<CanvasGroup>().blocksRaycasts = true;
			}
		} 
		else 
		{
			// Example: a saved "100000" leaves item 0 open and its reward button hidden, while
			// item 7 is blocked and rewardBtn[1] shown.
			for (int i = 0; i < levelsComplete.Length; i++) {
				if (levelsComplete [i] == "0") {
					rewardBtn [i].SetActive (true);
					btns [lockNo [i]].GetComponent<CanvasGroup> ().interactable = false;
					btns [lockNo [i]].GetComponent<CanvasGroup> ().blocksRaycasts = false;
				} else {
					rewardBtn [i].SetActive (false);
					btns [lockNo [i]].GetComponent<CanvasGroup> ().interactable = true;
					btns [lockNo [i]].GetComponent<CanvasGroup> ().blocksRaycasts = true;
				}
			}
		}
	}

	public void rewardAdClick(int n)
	{
		if (CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded())
		{			
			adPop1.SetActive (true);
			// The id tells onVideoComplete which item to unlock; with no loaded video, adPop2
			// appears and curRewardId is left unchanged.
			curRewardId = n;
		}
		else 
		{			
			adPop2.SetActive (true);
		}
	}

	public void closeAndPlayAd()
	{
		adPop1.SetActive (false);
		CG_MediationHandler.Instance.ShowRewardBasedVideo ();
	}

	void adFecthFailed(object s,EventArgs tag)
	{
		print ("Ad Status: Ad Fetch Failed");
		// Detaching and reattaching keeps each handler subscribed once and resets isAvailable to
		// false.
		OnDisable ();
		OnEnable ();
	}

	void adInComplete(object s,EventArgs tag)
	{
		print ("Ad Status: InComplete");
	}

	void onVideoComplete(object s,EventArgs tag)
	{
		print ("Ad Status: Completed");
		btns[lockNo[curRewardId]].GetComponent<CanvasGroup>().interactable = true;
		btns[lockNo[curRewardId]].GetComponent<CanvasGroup>().blocksRaycasts = true;
		rewardPart.transform.position = btns[lockNo[curRewardId]].transform.position;
		rewardBtn [curRewardId].SetActive (false);
		// Example: with curRewardId 2 and a saved "000000", item 10 opens and "001000" is written
		// back.
		levelsComplete [curRewardId] = "1";
		string s1 = string.Empty;
		for (int i = 0; i < levelsComplete.Length; i++) 
		{
			s1 += levelsComplete [i];
		}
		PlayerPrefs.SetString ("Veg", s1);

		OnDisable ();
		OnEnable ();
		print ("Ad Status: Completed + Rewared" + s1);
		rewardPart.Play ();
	}

	public void MoveRight(bool b)
	{
		isMoveR = b;
	}

	public void MoveLeft(bool b)
	{
		isMoveL = b;
	}

	void Update()
	{
		if (isMoveL) 
		{
			// Only rack1's x is tested, bounding the pan between -200 and 0; the background moves
			// at half the racks' speed.
			if (rack1.transform.position.x > -200)
			{
				rack1.transform.Translate (Vector3.right*Time.deltaTime*-30);
				rack2.transform.Translate (Vector3.right*Time.deltaTime*-30);
				bg.transform.Translate (Vector3.right*Time.deltaTime*-15);
			}
		}
		if (isMoveR) 
		{
			if (rack1.transform.position.x <0)
			{
				rack1.transform.Translate (Vector3.right*Time.deltaTime*30);
				rack2.transform.Translate (Vector3.right*Time.deltaTime*30);
				bg.transform.Translate (Vector3.right*Time.deltaTime*15);
			}
		}
	}
	
	public void OnDrag(int n)
	{
		curVegID = n;
		dragObj.GetComponent<Image> ().sprite = vegSprs [n];
		var spr = dragObj.GetComponent<Image> ().sprite;
		float width, height;
		// The drag image is sized from the sprite's world bounds at 120 per unit, so a 1.5 by 1
		// sprite becomes 180 by 120.
		width = spr.bounds.size.x * 120;
		height = spr.bounds.size.y * 120;
		dragObj.GetComponent<RectTransform>().sizeDelta = new Vector2(width,height);
		dragObj.SetActive (true);
		dragObj.transform.position = myCamera.ScreenToWorldPoint (new Vector3(Input.mousePosition.x,Input.mousePosition.y,100));
	}

	public void HitTest()
	{
		float dist = Vector3.Distance (basket.transform.position, dragObj.transform.position);
	
		// Once the basket holds as many items as panelProps, drops are ignored, though the drag
		// image is still hidden at the end.
		if (vegCount < panelProps.Length) 
		{
			int myN = 0;
			bool isTrue = false;
			for (int i = 0; i < curVegList.Count; i++) {
				if (curVegID == curVegList [i]) {
					isTrue = true;
					myN = i;
				}
			}
			// A drop counts only within 30 units of the basket and only for an id still requested,
			// so each item is accepted once.
			if (dist < 30 && isTrue) {
				curVegList.RemoveAt (myN);
				for (int i = 0; i < panelProps.Length; i++) 
				{
					if (curVegID == panelProps [i].GetComponent<ItemManager> ().myID) {
						panelProps [i].GetComponent<ItemManager> ().myPart.SetActive (true);
					}
				}
				// vegCount is the next free basket slot, sized at 100 per sprite unit.
				basketProps [vegCount].GetComponent<Image> ().sprite = vegSprs [curVegID];
				var spr = basketProps [vegCount].GetComponent<Image> ().sprite;
				float width, height;
				width = spr.bounds.size.x * 100;
				height = spr.bounds.size.y * 100;
				basketProps [vegCount].GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);
				basketProps [vegCount].SetActive (true);
				partcle.Emit (30);
				revSnd.Play ();
				vegCount++;

				if (curVegList.Count <= 0) {
					levelC++;
					// The fourth emptied request ends the round, blocking every item and showing
					// only the next button; earlier ones send the customer off after half a
					// second.
					if (levelC >= 4) {
						print ("Game Finished");
						for (int i = 0; i < btns.Length; i++) {
							btns [i].GetComponent<CanvasGroup> ().interactable = false;
							btns [i].GetComponent<CanvasGroup> ().blocksRaycasts = false;
						}
						panel1.SetActive (false);
						btn1.SetActive (false);
						btn2.SetActive (false);
						nextBtn.SetActive (true);
					} else {
						Invoke ("customerExit", 0.5f);
					}
				}
			}
		}
		dragObj.SetActive (false);
	}

	void GotoNextCustomer()
	{
		// Restores the basket, its marks and the rack and background positions saved in Start
		// before drawing the next request.
		vegCount = 0;
		rack1.transform.position = rack1Pos;
		rack2.transform.position = rack2Pos;
		bg.transform.position = bgPos;
		for (int i = 0; i < basketProps.Length; i++) {
			basketProps [i].SetActive (false);
		}
		for (int i = 0; i < panelProps.Length; i++) {
			panelProps [i].GetComponent<ItemManager> ().myPart.SetActive (false);
		}
		GenerateRandVegs ();
	}

	void customerEntry()
	{
		int n = UnityEngine.Random.Range (0, chars.Count);
		print(n);
		if (curChar != null) {
			curChar.SetActive (false);
		}
		// Records the character's original index for this customer; removing it from chars keeps
		// any character from coming twice in one scene.
		tempVariable.vegCharNo [levelC] = int.Parse (chars [n].name);
		chars [n].SetActive (true);
		curChar = chars [n];
		chars.RemoveAt (n);
		panel1.SetActive (true);
		btn1.SetActive (true);
		btn2.SetActive (true);
		customer.transform.position = charPos1.transform.position;
		iTween.MoveTo (customer, charPos2.transform.position, 2);
	}

	void customerExit()
	{
		panel1.SetActive (false);
		btn1.SetActive (false);
		btn2.SetActive (false);
		iTween.MoveTo (customer, charPos3.transform.position, 5);
		// The next customer is prepared after 3 seconds, while the 5-second exit move is still
		// running.
		Invoke ("GotoNextCustomer", 3);
	}

	void GenerateRandVegs()
	{
		curVegList.Clear ();
		vegList2.Clear ();
		for (int i = 0; i < 24; i++) 
		{
			vegList2.Add (i);
		}
		for (int i = 0; i < 6; i++) 
		{
			// Drawing from a shrinking 0 to 23 pool gives six distinct ids, so panelProps may hold
			// at most six entries.
			rand = UnityEngine.Random.Range (0, (vegList2.Count));
			curVegList.Add (vegList2 [rand]);
			vegList2.RemoveAt (rand);
		}
		for (int i = 0; i < panelProps.Length; i++)
		{
			panelProps [i].GetComponent<Image> ().sprite = vegSprs [curVegList [i]];
			panelProps [i].GetComponent<ItemManager> ().myID = curVegList [i];
			tempVariable.vegNo [i] = curVegList [i];
			print ("i value------------------------------ :" + i);
			print ("i levelC------------------------------ :" + levelC);
			tempVariable.NewVegNo [levelC] [i] = curVegList [i];
		}
		print ("hi");
		customerEntry ();
		// The 18 ids left stay in ascending order, so the extras are the two smallest ids not
		// requested; if 0 and 3 are drawn but not 1 or 2, they are 1 and 2.
		tempVariable.vegNoExtra [0] = vegList2 [0];
		tempVariable.vegNoExtra [1] = vegList2 [1];
	}
}
