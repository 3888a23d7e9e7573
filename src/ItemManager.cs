using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public MoveManager myMoveMngr;
    public CanvasGroup myCanvasGroup;
    public RectTransform myRectT;
    public UnityEngine.UI.Image myImg;
    public GameObject Iam;
    public GameObject myPart;
    public int myID;
    public int myGroup;
    public bool isDragable;
    public Vector3 myStartPos;

    // Use this for initialization
    void Start()
    {
        // Recorded in Start, before any drag moves the object. The drag managers snap back to this
        // local position on a miss.
        myStartPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
