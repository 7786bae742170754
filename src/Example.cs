/*
 * A demo that draws four calendars, one of them with each of the "Web" and "Fun" skins and two
 * with "Island", inside a GUI group offset by (100, 150). Each calendar's position is therefore
 * relative to that group. The background texture is loaded from Resources on every OnGUI call.
 */
using UnityEngine;

public class Example : MonoBehaviour
{
    private EasyCalendar calendar1, calendar2, calendar3, calendar4;

    private void Start()
    {
        // The calendars are built in Start, before the first OnGUI, because Draw is called on all
        // four without null checks.
        calendar1 = new EasyCalendar(150f, 50f, 190f, 188f, "Island");
        calendar2 = new EasyCalendar(600f, 50f, 190f, 188f, "Island");
        calendar3 = new EasyCalendar(150f, 350f, 190f, 188f, "Web");
        calendar4 = new EasyCalendar(600f, 350f, 190f, 188f, "Fun");
    }

    private void OnGUI()
    {
        GUI.DrawTexture(new Rect(0f, 0f, 1024f, 1024f), Resources.Load("black_wood_demo_bg") as Texture2D);

        // Everything up to EndGroup, including the calendars, is drawn offset by (100, 150) and
        // clipped to 900×900.
        GUI.BeginGroup(new Rect(100f, 150f, 900f, 900f));

        GUIStyle s = new GUIStyle(GUI.skin.label);
        s.fontSize = 30;
        s.fontStyle = FontStyle.Bold;

        GUI.Label(new Rect(0f, 190f, 1024f, 50f), "CLICK THE CALENDAR ICON TO SHOW THE CALENDAR!!!", s);

        calendar1.Draw();
        calendar2.Draw();
        calendar3.Draw();
        calendar4.Draw();

        GUI.EndGroup();
    }
}
