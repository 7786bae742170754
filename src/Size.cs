/// <summary>
/// A serializable pair of float width and height, both set by the constructor.
/// </summary>
[System.Serializable]
public class Size
{
    public float width, height;

    public Size(float width, float height)
    {
        this.width = width;
        this.height = height;
    }
}
