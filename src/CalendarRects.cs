/*
 * Holds the layout rects, editable in the inspector, and turns them into the rects EasyCalendar
 * draws with. The date label, icon and calendar rects keep their position and only have their size
 * scaled. The header, weekday and body rects, which lie inside the calendar group, have both
 * position and size scaled.
 */
using UnityEngine;

[System.Serializable]
public class CalendarRects
{
    public Rect dateLabel = new Rect(52.6f, 330.9f, 70, 20);
    public ScaledRect icon = new ScaledRect(122.6f, 330.9f, 20, 20);    
    public ScaledRect calendar = new ScaledRect(36.9f, 355.1f, 190, 188);
    public Rect header = new Rect(0, 2.1f, 205.5f, 26.76f);
    public Rect weekdays = new Rect(-2.1f, 29.9f, 190, 30);
    public Rect body = new Rect(0, 52, 189, 130);

    /// <summary>
    /// Two scratch rects are reused on each Apply call instead of allocating new ones.
    /// </summary>
    private ScaledRect auxRect = new ScaledRect();
    private ScaledRect dateLabelAuxRect = new ScaledRect();

    public void Apply(EasyCalendar c, float scale)
    {
        // The header, weekday and body rects take their scale from auxRect, which is set here to
        // calendar.scale. dateLabelAuxRect keeps the default scale of 1, so the date label is not
        // resized. For example, the header at scale 2 becomes (0, 4.2, 411, 53.52).
        auxRect.scale = calendar.scale;
        dateLabelAuxRect.Rect = dateLabel;
		c.dateLabelRect = dateLabelAuxRect.ResizedRect;
		c.iconRect = icon.ResizedRect;
		c.calendarRect = calendar.ResizedRect;
		c.headerRect = GetTranslatedScaledRect(header, scale);
		c.bodyRect = GetTranslatedScaledRect(body, scale);
		c.weekdaysRect = GetTranslatedScaledRect(weekdays, scale);
    }

    private Rect GetTranslatedScaledRect(Rect r, float scale)
    {
        auxRect.Rect = r;
        return auxRect.TranslatedRect;
    }
}
