/*
 * Runs a one-item checkout for a sweets customer: the player drags tItem past the scanner and
 * drops it on basketItem. Start copies three sweet sprites into cake and cake2, sizes them from
 * their sprite bounds, and starts showNextItem. showNextItem shows tableItem[0] at first; once
 * Count reaches 1, it saves the floored price as Money and shows nextBtn. bDragItem records where
 * tItem started, dragItem moves it and prices it once, and dropItem accepts it or returns it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CashSweetManager : MonoBehaviour
{
    public Image[] tableItem, cake, cake2;
    public Text[] barcode1, barcode2;
    public Text rateDisp;
    public Camera cam;
    public GameObject scanner, nextBtn, tItem, basketItem;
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
        for (int a = 0; a < 3; a++)
        {
            cake[a].sprite = tempVariable.sweetSp[a];
            cake2[a].sprite = tempVariable.sweetSp[a];
            float wid, he;
            // Sprite bounds are in world units, so multiplying by 100 turns a 1.5 by 0.8 sprite
            // into a 150 by 80 rect.
            wid = tempVariable.sweetSp[a].bounds.size.x * 100;
            he = tempVariable.sweetSp[a].bounds.size.y * 100;
            cake[a].GetComponent<RectTransform>().sizeDelta = new Vector2(wid, he);
            cake2[a].GetComponent<RectTransform>().sizeDelta = new Vector2(wid, he);
        }
        chars[tempVariable.sweetCharNo].SetActive(true);
        scan2 = false;
        StartCoroutine(showNextItem(1));
    }
    IEnumerator showNextItem(float time)
    {
        yield return new WaitForSeconds(time);

        // Only one item is sold here, so the first accepted drop, which makes Count 1, ends the
        // round.
        if (Count != 1)
        {
            scanned = false;
            scan2 = false;
            tableItem[Count].gameObject.SetActive(true);
        }
        else
        {
            print("Finsihed");
            PlayerPrefs.SetInt("Money", Mathf.FloorToInt(total));
            tempVariable.moneyMode = "Sweet";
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
        tItem.transform.position = (cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100)));
        float dist = Vector3.Distance(tItem.transform.position, scanner.transform.position);
        if (dist < 10 && scan2 == false)
        {
            scan2 = true;
            scanned = true;
            // total is replaced rather than added to, because there is one item. Integer Range
            // gives a price from 2 to 14.
            total = UnityEngine.Random.Range(2, 15);
            print(total);
            rateDisp.text = total.ToString();
            scanSnd.Play();
        }
    }
    public void dropItem()
    {
        // The drop target is the single basketItem object, within 30 units.
        float dist = Vector3.Distance(tItem.transform.position, basketItem.transform.position);
        if (scanned == true)
        {
            if (dist < 30)
            {
                basketItem.gameObject.SetActive(true);
                tItem.transform.position = pos;
                tItem.gameObject.SetActive(false);
                Count++;
                StartCoroutine(showNextItem(0.5f));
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
