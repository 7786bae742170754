// Stand-in for the NGUI plug-in: the label, grid, draggable panel and helper members that the scripts
// use. NGUI itself is not in the repo and can't be had here.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
}

public class UIDraggablePanel : MonoBehaviour
{
    /// <summary>The amounts last given to SetDragAmount.</summary>
    public float dragAmountX, dragAmountY;

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        dragAmountX = x;
        dragAmountY = y;
    }
}

public static class NGUITools
{
    /// <summary>The first component of type T on the object or on one of its parents.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.gameObject.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }
}
