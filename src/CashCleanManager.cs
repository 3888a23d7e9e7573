/*
 * Runs a checkout where six cleaning items appear one at a time on the table, and the player drags
 * each one past the scanner and then into the basket. Start copies sprites and sizes from
 * tempVariable and starts showNextItem. showNextItem reveals tableItem[Count], or, once Count
 * reaches 6, saves the floored total as Money and shows nextBtn. For each drag, bDragItem,
 * dragItem and dropItem run in that order: bDragItem records the start position, dragItem scans
 * the item once and adds a random price, and dropItem accepts the item and advances Count or sends
 * it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CashCleanManager : MonoBehaviour
{
    public Image[] basketItem, tableItem;
    public Text[] barcode1, barcode2;
    public Text rateDisp;
    public Camera cam;
    public GameObject scanner, nextBtn;
    public AudioSource revSnd, scanSnd;
    public GameObject[] chars;
    public ParticleSystem spark;

    /// <summary>
    /// scan2 stops a second price from being added while the item hovers near the scanner. scanned
    /// lets dropItem accept an item only after it has been scanned. showNextItem clears both when
    /// the next item appears.
    /// </summary>
    bool scanned, scan2;
    int Count;
    Vector3 pos;
    float total;
    // Use this for initialization
    void Start()
    {
        // The loop reads six entries, so every array here and the tempVariable clean arrays need
        // at least six elements.
        for (int a = 0; a < 6; a++)
        {
            basketItem[a].sprite = tempVariable.cleanSp[a];
            tableItem[a].sprite = tempVariable.cleanSp[a];
            tableItem[a].GetComponent<RectTransform>().sizeDelta = new Vector2(tempVariable.cleanSize[a], tempVariable.cleanSize2[a]);
            basketItem[a].GetComponent<RectTransform>().sizeDelta = new Vector2(tempVariable.cleanSize[a], tempVariable.cleanSize2[a]);
        }
        chars[tempVariable.cleanCharNo].SetActive(true);
        scan2 = false;
        StartCoroutine(showNextItem(1));
        total = 0;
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
            tempVariable.moneyMode = "Clean";
            PlayerPrefs.SetInt("Money", Mathf.FloorToInt(total));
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
        // Depth 100 places the item 100 units in front of the camera, under the pointer.
        tableItem[Count].transform.position = (cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100)));
        float dist = Vector3.Distance(tableItem[Count].transform.position, scanner.transform.position);
        if (dist < 10 && scan2 == false)
        {
            scan2 = true;
            scanned = true;
            print(total);
            // Integer Range excludes its upper bound, so each item adds 5 to 19 to the total.
            total += UnityEngine.Random.Range(5,20);
            print(total);
            rateDisp.text = total.ToString();
            scanSnd.Play();
        }
    }
    public void dropItem()
    {
        // Every item's drop is measured against basketItem[1], not against its own basket image.
        float dist = Vector3.Distance(tableItem[Count].transform.position, basketItem[1].transform.position);
        if (scanned == true)
        {
            if (dist < 30)
            {
                basketItem[Count].gameObject.SetActive(true);
                tableItem[Count].transform.position = pos;
                tableItem[Count].gameObject.SetActive(false);
                // The next item appears 0.5 seconds later. Until then, Count already points at
                // that next item.
                Count++;
                StartCoroutine(showNextItem(0.5f));
                scanner.SetActive(false);
                revSnd.Play();
                spark.Emit(30);
                scanner.SetActive(false);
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
