/*
 * Shows the API directly: a calendar with a "MM-dd-yy" label format, whose selected date is logged
 * every frame and drawn from OnGUI.
 */
using UnityEngine;

public class Example2 : MonoBehaviour
{
    private EasyCalendar calendar1;

    private void Start()
    {
        float posX = 150f;
        float posY = 50f;
        float width = 190f;
        float height = 188f;
        calendar1 = new EasyCalendar(posX, posY, width, height);
        calendar1.DisplayFormat = "MM-dd-yy";
    }

    private void Update()
    {
        // Until a day is clicked, this is the date the calendar was constructed on.
        System.DateTime selected = calendar1.SelectedDate;
        print("Selected date is " + selected);
    }

    private void OnGUI()
    {
        calendar1.Draw();
    }
}
