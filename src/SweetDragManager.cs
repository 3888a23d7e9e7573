using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only a sprite list set in the Inspector.
/// </summary>
public class SweetDragManager : MonoBehaviour
{

    public Sprite[] itemSprs;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


}
