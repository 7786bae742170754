/*
 * Draws an options panel with two toggles. They start from the first CalendarPrefab's values and
 * are written back to every prefab in the array on each OnGUI call.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenToggle : MonoBehaviour
{
    public CalendarPrefab[] calendarPrefabs;
    public Rect optionsLabelRect;
    public Rect dateLabelToggleRect;
    public Rect closeOnClicksRects;
    public GUISkin skin;

    void OnGUI()
    {
        // The assigned GUISkin is set at the start of every OnGUI call, so the label and toggles
        // below use it.
        GUI.skin = this.skin;
        // A component just added has no calendars yet, and so nothing to show.
        if (calendarPrefabs.Length == 0) return;
        // Show Options GUI
        bool showDate = calendarPrefabs[0].showDateLabel;
        bool closeOnExternalClicks = calendarPrefabs[0].closeOnExternalClicks;
        
        GUI.Label(optionsLabelRect, "OPTIONS:");        
        showDate = GUI.Toggle(dateLabelToggleRect, showDate, "SHOW DATE LABEL?");
        closeOnExternalClicks = GUI.Toggle(closeOnClicksRects, closeOnExternalClicks, "CLOSE ON EXTERNAL CLICKS?");
        
        // The prefabs pass these flags to their calendars only in UpdateProperties, which runs in
        // Awake and then only while updateEveryFrame is set.
        foreach(CalendarPrefab c in calendarPrefabs)
        {
            c.showDateLabel = showDate;
            c.closeOnExternalClicks = closeOnExternalClicks;
        }
    }
}
