/*
 * Holds one calendar skin's art and copies it into an EasyCalendar's GUI styles through
 * EasyCalendar.SetStyleBackGround. Plain textures use the single-texture overload, while the
 * TextSettings entries in backgrounds also carry font, size and text color. ApplyTextures reads
 * backgrounds without a null check, so it must be set before the call.
 */
using UnityEngine;

/// <summary>
/// The textures of a calendar skin. ApplyTextures puts them into the calendar's styles the way
/// EasyCalendar.UpdateStyle pairs its own: days hover and press with dayHover.
/// </summary>
[System.Serializable]
public class SkinTextures
{
    [System.Serializable]
    public class Backgrounds
    {
        public TextSettings day, dayHover, daySelected, today, monthYear, weekday;
    }

    public Backgrounds backgrounds;
    public Texture2D icon, background, leftArrow, rightArrow, leftDoubleArrow, rightDoubleArrow, emptyBox;

    public void ApplyTextures(EasyCalendar c)
    {
        EasyCalendar.SetStyleBackGround(c.iconStyle, icon);
        EasyCalendar.SetStyleBackGround(c.backgroundStyle, background);
        EasyCalendar.SetStyleBackGround(c.monthYearStyle, backgrounds.monthYear);
        EasyCalendar.SetStyleBackGround(c.leftDoubleArrowStyle, leftDoubleArrow);
        EasyCalendar.SetStyleBackGround(c.rightDoubleArrowStyle, rightDoubleArrow);
        EasyCalendar.SetStyleBackGround(c.leftArrowStyle, leftArrow);
        EasyCalendar.SetStyleBackGround(c.rightArrowStyle, rightArrow);
        EasyCalendar.SetStyleBackGround(c.weekDaysStyle, backgrounds.weekday);
        EasyCalendar.SetStyleBackGround(c.emptyBoxStyle, emptyBox);
        // Each day style takes dayHover for both middle textures, so hover and press look the
        // same, and its own background for the first and last.
        EasyCalendar.SetStyleBackGround(c.dayButtonStyle, backgrounds.day, backgrounds.dayHover, backgrounds.dayHover, backgrounds.day);
        EasyCalendar.SetStyleBackGround(c.todayButtonStyle, backgrounds.today, backgrounds.dayHover, backgrounds.dayHover, backgrounds.today);
        EasyCalendar.SetStyleBackGround(c.dayButtonSelectedStyle, backgrounds.daySelected, backgrounds.dayHover, backgrounds.dayHover, backgrounds.daySelected);
    }
}
