/*
 * A serializable rect with a scale factor that defaults to 1. ResizedRect scales only the size,
 * while TranslatedRect scales the position too; for example, (10, 20, 30, 40) at scale 2 gives
 * (10, 20, 60, 80) and (20, 40, 60, 80). The set-only Rect property copies in a rect's four values
 * and keeps the current scale.
 */
using UnityEngine;

[System.Serializable]
public class ScaledRect
{
    public float x, y, width, height, scale;

    /// <summary>
    /// Starts as an empty rect with scale 1, set by the four-value constructor.
    /// </summary>
    public ScaledRect() : this(0, 0, 0, 0) { }

    /// <summary>
    /// Only this constructor takes a scale; the others leave it at 1.
    /// </summary>
    public ScaledRect(Rect otherRect, float scale) : this(otherRect.x, otherRect.y, otherRect.width, otherRect.height)
    {
        this.scale = scale;
    }

    public ScaledRect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
        this.scale = 1;
    }

    public Rect ResizedRect
    {
        get
        {
            return new Rect(x, y, width * scale, height * scale);
        }
    }

    public Rect Rect
    {
        set
        {
            this.x = value.x;
            this.y = value.y;
            this.width = value.width;
            this.height = value.height;
        }
    }

    public Rect TranslatedRect
    {
        get
        {
            return new Rect(x * scale, y * scale, width * scale, height * scale);
        }
    }
}
