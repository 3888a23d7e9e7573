using UnityEngine;

/// <summary>
/// Only holds a parent reference.
/// </summary>
public class TestManager : MonoBehaviour
{

    public GameObject parent;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
