/*
 * Drives a checkout weighing level for six packed vegetables chosen in tempVariable. Each one
 * passes through Basket2MachineTransfer, stopAnimation1 and generateWeight. The player then
 * presses the matching button to print a label, drags the label onto the item and drags the item
 * to the second basket, and dropMachineItem advances Count and restarts the cycle. Count indexes
 * veg, vegWeight and the basket arrays throughout; reaching 6 ends the level, and weights are also
 * copied into tempVariable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BillingVegManager : MonoBehaviour {
   
    public int[] veg;          
    public Image[] buttonSprite;
    public Image[] basket2Item;
    public Sprite[] vegSp ;
    public Sprite[] vegPacked;
    public Transform[] basketItem;
    public Animator basketAni;
    public Animator printBar;
    public Transform machineItem;
    public Transform maskBar;
    public Transform barCode2;
    public Transform nextBtn;
    public GameObject[] buttons, ar,buttons2;
    public GameObject [] chars;
    public Text machineDisp;
    public Text barCodeText;
    public Text barCodeText2;
    public Text[] barTextFinal;
    public string[] vegWeight;
    public Vector3 pos;
    public Camera cam;
    public AudioSource stickSnd, printerSnd, RevSnd,btnClickSnd;
    public ParticleSystem spark;
     /// <summary>
     /// Set on the first label drop; from then on, arrow hints 1 and 2 no longer appear.
     /// </summary>
     bool isnot = false;  
    private int Count;    
    void Start()
    {       
        for(int i=0;i<6;i++)
        {
            // Copies this customer's six veg ids; veg must have at least six slots.
            veg[i] = tempVariable.NewVegNo[tempVariable.CharCount][i];
            basketItem[i].GetComponent<Image>().sprite = vegPacked[veg[i]];
            basket2Item[i].sprite = vegPacked[veg[i]];
           
            tempVariable.vegSp[i] = vegPacked[veg[i]];
        }
       chars[tempVariable.vegCharNo[tempVariable.CharCount]].SetActive(true);
       // The buttons are shuffled before they get sprites, so their order on screen differs from
       // veg order. Each button's name holds its veg id for printBarcode.
       randomArray(buttons);
        for (int i = 0; i < 6; i++)
        {
            buttons[i].GetComponent<Image>().sprite = vegSp[veg[i]];
            buttons[i].name = veg[i].ToString();

        }
        for (int i = 0; i < 2; i++)
        {
            buttons2[i].GetComponent<Image>().sprite = vegSp[tempVariable.vegNoExtra[i]];
            

        }
        StartCoroutine(Basket2MachineTransfer(1f));
       
    }
    /// <summary>
    /// Moves item Count from basket to machine with the "basket2Machine" animation; 0.833 s later
    /// stopAnimation1 shows it on the machine. Once Count reaches 6 the level ends instead.
    /// </summary>
    IEnumerator Basket2MachineTransfer(float time)
    {
        yield return new WaitForSeconds(time);
        if (Count != 6)
        {
            basketAni.GetComponent<Image>().sprite = vegPacked[veg[Count]];
            machineItem.GetComponent<Image>().sprite = vegPacked[veg[Count]];
            basketItem[Count].GetComponent<CanvasGroup>().alpha = 0;
            basketAni.gameObject.SetActive(true);
            basketAni.Play("basket2Machine");
            StartCoroutine(stopAnimation1(0.833f));
        }
        else
        {
            endLevel();
        }
    }
    IEnumerator stopAnimation1(float time)
    {
        yield return new WaitForSeconds(time);
        basketAni.gameObject.SetActive(false);
        machineItem.GetComponent<CanvasGroup>().alpha = 1;
        generateWeight();
        
    }
    private void generateWeight()
    {
        // Integer overload, so weights run from 5 to 14.
        int weig = Random.Range(5, 15);
        machineDisp.text =weig.ToString();
        vegWeight[Count] = machineDisp.text;
        tempVariable.vegWeight[Count] = machineDisp.text;
        for(int i=0;i<6;i++)
            buttons[i].GetComponent<CanvasGroup>().interactable = true;           
        ar[0].SetActive(true);
    }
    /// <summary>
    /// The name of no holds a veg id. Only the button whose id equals the current veg prints a
    /// label; a wrong press just plays the click sound. The veg buttons are locked after a match
    /// and unlocked again by the next generateWeight.
    /// </summary>
    public void printBarcode(GameObject no)
    {
        int temp = int.Parse(no.name);
        btnClickSnd.Play();

        if (temp == veg[Count])
        {
            barCodeText.text = vegWeight[Count];
            barCodeText2.text = vegWeight[Count];
            
            printBar.gameObject.SetActive(true);
            printBar.Play("printBarcode");
            printerSnd.Play();
            ar[0].SetActive(false);
            for (int i = 0; i < 6; i++)
                buttons[i].GetComponent<CanvasGroup>().interactable = false;
            maskBar.GetComponent<CanvasGroup>().interactable = true;
            Invoke("arrow2", 1f);
        }
    }
    void arrow2()
    {
        if (!isnot)
        {
            ar[1].SetActive(true);
        }
    }
    /// <summary>
    /// Random.Range(0, c) with ints never returns c, so each slot swaps with a lower one. This is
    /// Sattolo's shuffle, which gives a single cycle in which no element keeps its place.
    /// </summary>
    void randomArray(GameObject[] arr)
    {
        for (int c = arr.Length - 1; c > 0; c--)
        {
            int n = Random.Range(0, c);
            GameObject tmp = arr[c];
            arr[c] = arr[n];
            arr[n] = tmp;
        }
    }
    public void bdragBarCode()
    {
        pos = maskBar.transform.position;
        ar[1].SetActive(false);
    }
    public void dragBarCode()
    {
        maskBar.transform.position =cam.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }
    /// <summary>
    /// A drop within 20 units of the machine item sticks the label on it and enables raycasts on
    /// the item so it can be dragged next. A miss returns the label to its starting spot.
    /// </summary>
    public void dropBarCode()
    {
        if (Vector3.Distance(maskBar.transform.position, machineItem.transform.position) < 20)
        {
            
            barCode2.gameObject.SetActive(true);
            maskBar.transform.position = pos;
            maskBar.GetComponent<CanvasGroup>().interactable = false;
            printBar.gameObject.SetActive(false);
            machineItem.GetComponent<CanvasGroup>().blocksRaycasts = true;
            stickSnd.Play();
            if (!isnot)
            {
                ar[2].SetActive(true);
                isnot = true;
            }
        }
        else
        {
            maskBar.transform.position = pos;
        }
    }
    public void bDragMachineItem()
    {
        pos = machineItem.transform.position;
        ar[2].SetActive(false);
    }
    public void dragMachineItem()
    {
        machineItem.transform.position = cam.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }
    public void dropMachineItem()
    {
        // The drop target is basket2Item[2] for every item, while the item that appears is
        // basket2Item[Count].
        float dist = Vector2.Distance(basket2Item[2].transform.position, machineItem.transform.position);
        if (dist < 30)
        {
            basket2Item[Count].gameObject.SetActive(true);
            barTextFinal[Count].text = machineDisp.text;
            machineItem.GetComponent<CanvasGroup>().blocksRaycasts = false;
            machineItem.GetComponent<CanvasGroup>().alpha = 0;
            barCode2.gameObject.SetActive(false);
            machineItem.transform.position = pos;
            // Clears the display, counts the item and starts the next transfer after 1 s.
            machineDisp.text = "0.00";
            Count++;
            RevSnd.Play();
            spark.Emit(30);            
            StartCoroutine(Basket2MachineTransfer(1f));
        }
        else
        {
            machineItem.transform.position = pos;
        }
    }
    void endLevel()
    {
        print("finished");
        nextBtn.gameObject.SetActive(true);
    }

}
