/*
 * Slides a belt item down at beltMngr.speed; once below endPos and not being dragged, it leaves
 * the belt list, is destroyed, and genRandItem replaces it.
 */
using UnityEngine;

public class MoveManager : MonoBehaviour {

	public BeltManager beltMngr;
	public ItemManager myMngr;
	public Transform startPos;
	public Transform endPos;
	public int myID;
	public bool isDragable;
	public bool isOnScene;
	public bool isDraging;

	void Start () {
	
	}
	
	void Update () {

		if (isOnScene) {
			transform.Translate (Vector3.down * Time.deltaTime * beltMngr.speed);

			if (transform.position.y < endPos.position.y && !isDraging) {
				beltMngr.tempList.Remove (this.gameObject);
				isOnScene = false;
				Destroy (this.gameObject);
				beltMngr.genRandItem ();
			}
		}
	}

}
