/*
 * Runs a scan-and-bag checkout for a cake order. Start copies four cake sprites from tempVariable,
 * then one item is shown, dragged over the scanner for a price and dropped in the basket. The
 * scanned and scan2 flags link dragItem to dropItem, and after the one item showNextItem saves the
 * price as Money.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class CashCakeManager: MonoBehaviour {
   
    public Image[] tableItem;
    public Image[] cake;
    public Image[] cake2;
    public Text[] barcode1;
    public Text[] barcode2;
    public Text rateDisp;
    public Camera cam;
    public GameObject scanner;
    public GameObject nextBtn;
    public GameObject tItem;
    public GameObject basketItem;
    public AudioSource revSnd;
    public AudioSource scanSnd;
    public GameObject [] chars;
    public ParticleSystem spark;
    bool scanned,scan2;   
    private int Count;
    Vector3 pos;
    float total;
    void Start () {
	
        for (int i = 0; i < 4;i++)
        {
            cake[i].sprite = tempVariable.cakeSp[i];
            cake2[i].sprite = tempVariable.cakeSp[i];
            
        }
        chars[tempVariable.cakeCharNo].SetActive(true); 
        scan2 = false;
        StartCoroutine(showNextItem(1f));
       
    }
    IEnumerator showNextItem(float time)
    {
        yield return new WaitForSeconds(time);
        // Only one item is used: after the first successful drop Count is 1, so this branch
        // finishes the level. It stores total rounded down as the Money preference and sets
        // moneyMode to "Cake".
        if (Count != 1)
        {
            scanned = false;
            scan2 = false;      
            tableItem[Count].gameObject.SetActive(true);
        }
        else{
            print("Finsihed");
            tempVariable.moneyMode = "Cake";
            PlayerPrefs.SetInt("Money", Mathf.FloorToInt(total));           
            nextBtn.SetActive(true);
        }
    }
    public void bDragItem()
    {
        pos = tItem.transform.position;       
        scanner.SetActive(true);
       
    }  
    public void dragItem()
    {
        tItem.transform.position = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
        float dist1 = Vector3.Distance(tItem.transform.position, scanner.transform.position);
        // Scans once per item, while within 10 units; scan2 blocks repeat scans during the same
        // drag.
        if (dist1 < 10 && !scan2)
        {
            scan2 = true;
            scanned = true;
            // Integer overload, so the price runs from 10 to 49.
            total = Random.Range(10, 50);
            print(total);
            rateDisp.text = total.ToString();
            scanSnd.Play(); 
              
        }
    }
    /// <summary>
    /// A drop counts only after a scan and within 30 units of the basket. Otherwise the item
    /// returns to where the drag began and the scanner hides.
    /// </summary>
    public void dropItem()
    {
        float dist = Vector3.Distance(tItem.transform.position, basketItem.transform.position);
           
        
           if (scanned)
           {
               if (dist < 30)
               {
                   basketItem.gameObject.SetActive(true);
                   
                   tItem.transform.position = pos;
                   tItem.gameObject.SetActive(false);
                   Count++;
                   StartCoroutine( showNextItem(0.5f));
                   scanner.SetActive(false);
                   revSnd.Play();
                   spark.Emit(30);
                   scanner.SetActive(false);
                   tItem.transform.position = pos;
               }
               else
               {
                   tItem.transform.position = pos;
                   scanner.SetActive(false);
               }
           }
           else
           {
               tItem.transform.position = pos;
               scanner.SetActive(false);
           }
        }
        
           
        

    
}
