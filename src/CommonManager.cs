/*
 * Static helpers for a Unity UI game: random index picks, sizing Image objects from sprite bounds,
 * spawning item objects, splitting an amount into money objects, small animation helpers, and
 * stacking a column of buttons inside a panel. Spawning chains GenerateMoney into CreateGameObject
 * into SetSprite. The button layout works on shared static fields: Btns, panel3, resize and
 * parentStartY must be set before checkHeight runs, which fills pos, shrinks the buttons until
 * they fit, then calls setPosition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CommonManager : MonoBehaviour {


	#region public variables
	public static int playCount = 0;
	public static int beachLevel = 0;	
	public static bool isFirst = false;	
	public static bool isClaimed = false;
	public static Sprite[] dress = new Sprite[6];
	public static UnityEngine.GameObject panel3,resize;    
	public static UnityEngine.GameObject[] Btns;
	public static Rect[] pos = new Rect[4];
	public static Sprite[] panel3props;
	public static float btnHeight, btnSpace;
	public static float parentStartY;

	#endregion


	#region 乱数配列の生成
	/// <summary>
	/// Draws ary.Length distinct values from 0..maxN-1 by taking a random entry from a pool and
	/// removing it, filling ary in place. ary.Length must not exceed maxN; otherwise the pool runs
	/// out and indexing the empty list throws. With length 3 and maxN 5, a result could be 4, 0, 2.
	/// </summary>
	public static int[] GenerateRandArray(int[] ary,int maxN){
		
		int tmpid = 0;
		List<int> tmpAry = new List<int>();
		for (int i = 0; i < maxN; i++) {
			tmpAry.Add(i);
		}
		for (int i = 0; i < ary.Length; i++) {
			tmpid = Random.Range(0, (tmpAry.Count));			
			ary [i] = tmpAry [tmpid];
			tmpAry.RemoveAt (tmpid);
		}
		return ary;
	}

	/// <summary>
	/// Fills the first maxN slots with a full shuffle of 0..maxN-1, so ary needs at least maxN
	/// elements.
	/// </summary>
	public static int[] GenerateRandArray1(int[] ary,int maxN){

		int tmpid = 0;
		List<int> tmpAry = new List<int>();
		for (int i = 0; i < maxN; i++) {
			tmpAry.Add(i);
		}
		for (int i = 0; i < maxN; i++) {
			tmpid = Random.Range(0, (tmpAry.Count));			
			ary [i] = tmpAry [tmpid];
			tmpAry.RemoveAt (tmpid);
		}
		return ary;
	}

	#endregion

	#region オブジェクトにスプライトをセットして元のサイズで表示
	/// <summary>
	/// Interaction and raycast blocking are switched together; the object needs a CanvasGroup.
	/// </summary>
	public static GameObject CGControl(GameObject obj, bool bl){
		obj.GetComponent<CanvasGroup>().interactable = bl;
		obj.GetComponent<CanvasGroup>().blocksRaycasts = bl;
		return obj;
	}
	/// <summary>
	/// Size is the sprite's bounds in world units times ratio, so a 2 x 1 unit sprite at ratio 100
	/// becomes 200 x 100.
	/// </summary>
	public static GameObject SetSprite(GameObject obj,Sprite spr,float ratio = 100){

		float width=0;
		float height=0;
		obj.GetComponent<Image>().sprite = spr;

		width = spr.bounds.size.x*ratio;
		height = spr.bounds.size.y*ratio;

		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(width,height);
		return obj;
	}

	public static GameObject CreateGameObject(GameObject obj,Sprite spr,Vector3 pos,Transform parentObj,int itemID=0,float ratio = 100,int groupID = 0){
		//Prefab instantiation	 
		GameObject tmpObj = Instantiate(obj, pos, Quaternion.identity) as GameObject;

		//set parent
		tmpObj.transform.SetParent (parentObj);
		// Set again after parenting so pos counts as an offset from parentObj rather than the
		// world position used by Instantiate.
		tmpObj.transform.localPosition = pos;
		tmpObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		// The prefab must carry an ItemManager; the item ID also becomes the object's name.
		ItemManager im = tmpObj.GetComponent<ItemManager>();
		im.myID = itemID;
		im.myGroup = groupID;
		tmpObj.name = itemID.ToString();

		//show instance
		tmpObj.SetActive (true);
		return SetSprite (tmpObj, spr,ratio);
	}

	/// <summary>
	/// Greedy split that walks denominations from the last index down, so moneyVal must be
	/// ascending and aligned with moneySprs. Totals 27 with values {1,5,10} give 10, 10, 5, 1, 1 as
	/// five objects. A remainder below moneyVal[0] creates nothing.
	/// </summary>
	public static GameObject[] GenerateMoney(int totalValue, GameObject runTimeObj,
		Sprite[] moneySprs, int[] moneyVal, Transform parentObj, float spriteRatio=100) {

		List<GameObject> moneyObj = new List<GameObject> ();

		for (int i = moneyVal.Length-1; i >= 0; i--) {
			if (totalValue <= 0) {
				break;
			}
			while (totalValue >= moneyVal[i]) {
				totalValue -= moneyVal [i];
				// CreateGameObject sets this as the local position under parentObj, so the pile is
				// scattered around the parent.
				Vector3 targetPos = Vector3.zero;
				// The int overload returns whole numbers from -10 to 9.
				float randx = Random.Range (-10, 10);
				float randy = Random.Range (-10, 10);
				targetPos = new Vector3 (targetPos.x + randx, targetPos.y + randy, targetPos.z);
				moneyObj.Add(CreateGameObject (runTimeObj, moneySprs[i], targetPos, parentObj, moneyVal[i],spriteRatio,i));
			}
		}
		return moneyObj.ToArray();
	}
	#endregion

	#region アニメーション

	/// <summary>
	/// Plays the state only when layer 0 is not already in it, so repeated calls do not restart it.
	/// </summary>
	public static Animator EyeControl(Animator ac,string stateName){
		if ( ac.GetCurrentAnimatorStateInfo(0).IsName(stateName) ) {
			//Do nothing
		} else {
			ac.Play (stateName);
		}
		return ac;
	}

	/// <summary>
	/// Maps Val from orgS..orgE onto 0..1; Val 15 between 10 and 20 gives 0.5.
	/// </summary>
	public static float SetRange(float Val, float orgS,float orgE){	
		return (Val - orgS) * (1.0f) / (orgE - orgS);
	}

	public static void arrowhandAnim(GameObject obj, GameObject startPosObj, GameObject endPosObj, float time = 1.0f){
		obj.SetActive (true);
		obj.transform.position = startPosObj.transform.position;
		// The linear loop snaps back to the start every time seconds.
		iTween.MoveTo (obj, iTween.Hash("position",endPosObj.transform.position,"easeType", iTween.EaseType.linear,"loopType", iTween.LoopType.loop,"time",time));
    }
    #endregion

    #region リサイズしてスプライトをセットする
    /// <summary>
    /// Width ends at 130 and height follows the sprite's aspect ratio, floored: bounds 2 x 1 give
    /// 130 x 65.
    /// </summary>
    public static UnityEngine.GameObject SetSpriteG(UnityEngine.GameObject obj, UnityEngine.Sprite spr, UnityEngine.GameObject _panel3, UnityEngine.GameObject _resize, UnityEngine.GameObject[] _Btns)
    {
        float width = 0;
        float height = 0;
        obj.GetComponent<Image>().sprite = spr;

        width = spr.bounds.size.x * 130;
        height = spr.bounds.size.y * 130;
        float ratio = width / height;

        while (width > 130)
        {
            width = width - 1;
        }
        width = 130;
        height = width / ratio;
        height = UnityEngine.Mathf.Floor(height);

        obj.GetComponent<RectTransform>().sizeDelta = new UnityEngine.Vector2(width, height);
        return obj;
    }
    #endregion
    #region ボタンのリサイズ
    /// <summary>
    /// Shrinks one unit in width and keeps the aspect ratio: 200 x 50 becomes 199 x 49.
    /// </summary>
    public static UnityEngine.GameObject resizeButtons(UnityEngine.GameObject obj, UnityEngine.Rect rect)
    {
        float width = 0;
        float height = 0;

        width = rect.width;
        height = rect.height;
        float ratio = width / height;

        width = width - 1;        
        height = width / ratio;
        height = UnityEngine.Mathf.Floor(height);

        obj.GetComponent<RectTransform>().sizeDelta = new UnityEngine.Vector2(width, height);
        return obj;
    }
    #endregion
    /// <summary>
    /// Recursive: each pass sums the button heights into pos and, while the sum exceeds the panel
    /// height minus 77 and a 3-unit gap for each of Btns.Length+1 spaces, shrinks every button one
    /// step. pos holds four rects, so Btns may have at most four.
    /// </summary>
    public static void checkHeight()
    {
        float allHeight = 0;
        for (int i = 0; i < Btns.Length; i++)
        {
            pos[i] = Btns[i].GetComponent<RectTransform>().rect;
            allHeight += pos[i].height;
        }
        btnHeight = allHeight;

        // Leftover height is split evenly into Btns.Length+1 gaps: panel 477, buttons 300, three
        // buttons gives (477-77-300)/4 = 25.
        btnSpace = (panel3.GetComponent<RectTransform>().rect.height-77 - btnHeight) / ((float)Btns.Length + 1);
        float maxHeight = panel3.GetComponent<RectTransform>().rect.height - 77 - (((float)Btns.Length + 1) * 3);
        if (allHeight > maxHeight)
        {            
            for (int i = 0; i < Btns.Length; i++)
            {
                resizeButtons(Btns[i], pos[i]);
            }
            checkHeight();
        }
        else
        {
            setPosition();
        }


    }
    public static void setPosition()
    {

        // The first button's top edge sits at the parent's origin; each next one is placed below
        // the previous by both half heights plus btnSpace.
        Btns[0].transform.localPosition = new Vector3(0, -(Btns[0].GetComponent<RectTransform>().rect.height / 2f), 0);
        for (int i = 1; i < Btns.Length; i++)
        {
            float a = Btns[i - 1].GetComponent<RectTransform>().anchoredPosition.y - (((Btns[i - 1].GetComponent<RectTransform>().rect.height) / 2f) + btnSpace + (Btns[i].GetComponent<RectTransform>().rect.height / 2f));
            Btns[i].transform.localPosition = new Vector3(0, a, 0);
        }
        // Half the height left after the buttons and inner gaps, (400-350)/2 = 25 in the example
        // above, moves the column down from parentStartY to center it.
        float haba = (panel3.GetComponent<RectTransform>().rect.height-77 - (btnHeight + btnSpace * (Btns.Length - 1))) / 2;
        resize.transform.localPosition = new Vector3(0, parentStartY - haba, 0);
    }
}
