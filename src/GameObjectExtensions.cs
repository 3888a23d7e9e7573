/*
 * Extension methods that let the drag steps act on UI objects in one call: tweening scale with
 * iTween, showing or hiding through CanvasGroup alpha while passing the same flag to
 * CommonManager.CGControl, reading and setting Image sprite and colour, copying transform values
 * and gathering children. Most methods read a component with GetComponent, so the object must
 * carry a CanvasGroup or an Image as the method needs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short forms on GameObject for the drag steps: showing, hiding and moving objects, built on
/// iTween, CommonManager, CanvasGroup and Image.
/// </summary>
public static class GameObjectExtensions
{
    // Scales the object from one size to another, as a popup opens or closes.
    public static void popUp(this GameObject obj, float from, float to, float time)
    {
        // The start scale is set first, so the tween always begins at `from`; popUp(0, 1, 0.5f)
        // grows from nothing to full size in half a second, and easeOutBack overshoots `to`
        // slightly before settling.
        obj.transform.localScale = Vector3.one * from;
        iTween.ScaleTo(obj, iTween.Hash("scale", Vector3.one * to, "time", time, "easetype", iTween.EaseType.easeOutBack));
    }

    public static void scaleTo(this GameObject obj, float x, float y, float z, float time, GameObject target, string onComplete)
    {
        // When the scaling ends, iTween calls the method named by onComplete on target.
        iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(x, y, z), "time", time, "oncomplete", onComplete, "oncompletetarget", target));
    }

    public static void arrowhandAnim(this GameObject hand, GameObject startPosObj, GameObject endPosObj)
    {
        CommonManager.arrowhandAnim(hand, startPosObj, endPosObj);
    }

    public static void HideHand(this GameObject hand)
    {
        // Running tweens are stopped before the hand is hidden, so a tween cannot keep moving it
        // while it is inactive.
        iTween.Stop(hand);
        hand.SetActive(false);
    }

    public static void VisibleObj(this GameObject obj, bool visible)
    {
        // Visibility is only alpha 1 or 0, and CGControl gets the same flag.
        obj.setAlpha(visible ? 1 : 0);
        CommonManager.CGControl(obj, visible);
    }

    public static void EnableDrag(this GameObject obj, bool enable)
    {
        // Unlike VisibleObj, this leaves alpha as it is.
        CommonManager.CGControl(obj, enable);
    }

    public static void SetColor(this GameObject obj, Color color)
    {
        obj.GetComponent<Image>().color = color;
    }

    public static void setAlpha(this GameObject obj, float alpha)
    {
        obj.GetComponent<CanvasGroup>().alpha = alpha;
    }

    public static Sprite GetSprite(this GameObject obj)
    {
        return obj.GetComponent<Image>().sprite;
    }

    public static void SetSprite(this GameObject obj, Sprite spr)
    {
        obj.GetComponent<Image>().sprite = spr;
    }

    // True when the name is a plain number, the id of a numbered item.
    public static bool NameCheck(this GameObject obj)
    {
        int id;
        // "12" and "-3" give true; "12a" and "" give false. The parsed id is thrown away.
        return int.TryParse(obj.name, out id);
    }

    public static void SetRotation(this GameObject obj, GameObject from)
    {
        obj.transform.rotation = from.transform.rotation;
    }

    public static void SetScale(this GameObject obj, GameObject from)
    {
        // Only the local scale is copied, so the two objects look the same size only under equally
        // scaled parents.
        obj.transform.localScale = from.transform.localScale;
    }

    public static void SetScale(this GameObject obj, float x, float y, float z)
    {
        obj.transform.localScale = new Vector3(x, y, z);
    }

    public static void SetPosition(this GameObject obj, GameObject to)
    {
        obj.transform.position = to.transform.position;
    }

    public static void SetPosition(this GameObject obj, Vector3 position)
    {
        obj.transform.position = position;
    }

    public static void getMousePosition(this GameObject obj)
    {
        // Places the object under the pointer, 100 units in front of Camera.main.
        obj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
    }

    public static float getDistance(this GameObject obj, GameObject other)
    {
        return Vector3.Distance(obj.transform.position, other.transform.position);
    }

    public static int Length(this GameObject obj)
    {
        // Counts direct children only.
        return obj.transform.childCount;
    }

    public static GameObject[] getObjectsFromGroup(this GameObject[] objs, GameObject parent)
    {
        // Fills the given array in place and returns the same array. Its length sets how many
        // children are read, so the parent needs at least that many.
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = parent.transform.GetChild(i).gameObject;
        }
        return objs;
    }
}
