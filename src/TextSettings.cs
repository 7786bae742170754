using UnityEngine;

/// <summary>
/// The look of one calendar element: EasyCalendar.SetStyleBackGround takes font and size from the
/// normal state, background and text color from each state.
/// </summary>
[System.Serializable]
public class TextSettings
{
    public Font font;
    public int fontSize;
    public Texture2D background;
    public Color textColor = Color.white;
}
