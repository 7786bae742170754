// Stand-in for the iTween plug-in: FadeTo sets the alpha at once, with no animation over time.
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>Sets the alpha of the renderer colours of the target and of its children.</summary>
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        Renderer r = target.renderer;
        if (r != null)
            r.material.color = new Color(r.material.color.r, r.material.color.g, r.material.color.b, alpha);
        for (int i = 0; i < target.transform.childCount; i++)
            FadeTo(target.transform.GetChild(i).gameObject, alpha, time);
    }
}
