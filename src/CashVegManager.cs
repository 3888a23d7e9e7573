/*
 * Runs a checkout for six vegetables, where each scanned item adds its weight from
 * tempVariable.vegWeight to the running total. Start fills both barcode label sets with those
 * weight strings, sets the sprites, activates the customer chosen by vegCharNo at CharCount, and
 * starts showNextItem. showNextItem reveals tableItem[Count], or, after six items, stores the
 * floored total as Money and shows nextBtn. The drag handlers follow the same begin, move and drop
 * order as the other cash scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashVegManager : MonoBehaviour
{
    public Image[] basketItem, tableItem;
    public Text[] barcode1, barcode2;
    public Text rateDisp;
    public Camera cam;
    public GameObject scanner, nextBtn;
    public AudioSource revSnd, scanSnd;
    public GameObject[] chars;
    public ParticleSystem spark;

    bool scanned, scan2;
    int Count;
    Vector3 pos;
    float total;
    // Use this for initialization
    void Start()
    {
        for (int a = 0; a < 6; a++)
        {
            barcode1[a].text = tempVariable.vegWeight[a];
            barcode2[a].text = tempVariable.vegWeight[a];
            basketItem[a].sprite = tempVariable.vegSp[a];
            tableItem[a].sprite = tempVariable.vegSp[a];
        }
        // CharCount picks which vegetable customer is served. checkoutVeg.endLevel raises it by
        // one after each customer.
        chars[tempVariable.vegCharNo[tempVariable.CharCount]].SetActive(true);
        scan2 = false;
        StartCoroutine(showNextItem(1));
    }
    IEnumerator showNextItem(float time)
    {
        yield return new WaitForSeconds(time);

        if (Count != 6)
        {
            scanned = false;
            scan2 = false;
            tableItem[Count].gameObject.SetActive(true);
        }
        else
        {
            print("Finsihed");
            // Flooring drops the fraction, so a total of 12.75 is saved as 12.
            PlayerPrefs.SetInt("Money", Mathf.FloorToInt(total));
            tempVariable.moneyMode = "Veg";
            nextBtn.SetActive(true);
        }
    }
    public void bDragItem()
    {
        pos = tableItem[Count].transform.position;
        scanner.SetActive(true);
    }
    public void dragItem()
    {
        tableItem[Count].transform.position = (cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100)));
        float dist = Vector3.Distance(tableItem[Count].transform.position, scanner.transform.position);
        if (dist < 10 && scan2 == false)
        {
            scan2 = true;
            scanned = true;
            // The weight string is the same text shown on the barcodes, and it must parse as a
            // float.
            float wvalue = float.Parse(tempVariable.vegWeight[Count]);
            total += wvalue;
            // Rounds to two decimals: a total of 2.3456 becomes 234.56, rounds to 235, and ends as
            // 2.35.
            total = Mathf.Round( total*100)/100;
            rateDisp.text = total.ToString();
            scanSnd.Play();
        }
    }
    public void dropItem()
    {
        // Every item is checked against basketItem[1], and a drop within 30 units counts.
        float dist = Vector3.Distance(tableItem[Count].transform.position, basketItem[1].transform.position);
        if (scanned == true)
        {
            if (dist < 30)
            {
                basketItem[Count].gameObject.SetActive(true);
                tableItem[Count].transform.position = pos;
                tableItem[Count].gameObject.SetActive(false);
                Count++;
                StartCoroutine(showNextItem(0.5f));
                scanner.SetActive(false);
                revSnd.Play();
                spark.Emit(30);
                scanner.SetActive(false);
                print("-------------------------------Count value ---------------------------- :" + Count);
                // Uses Count - 1 because Count has already moved on; the next item stays at its own
                // spot.
                tableItem[Count - 1].transform.position = pos;
            }
            else
            {
                tableItem[Count].transform.position = pos;
                scanner.SetActive(false);
            }
        }
        else
        {
            tableItem[Count].transform.position = pos;
            scanner.SetActive(false);
        }
    }
}
