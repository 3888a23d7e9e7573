using UnityEngine;
using VascoGames.MoreGames;

public class MoreButtonClick : UnityEngine.EventSystems.EventTrigger 
{
	private MoreGamesManager moreManager;

	void Start()
	{
		if (GameObject.Find ("MoreGamesManager") != null) 
		{
			moreManager = GameObject.Find ("MoreGamesManager").GetComponent<MoreGamesManager> ();

		}
	}

	public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData data)
	{
		// moreManager stays null when no "MoreGamesManager" object existed at Start; the click then does nothing.
		if (moreManager != null)
			moreManager.Show ();
	}

}
