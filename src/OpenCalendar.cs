/*
 * Opens the sibling CalendarPrefab's calendar in Start, after its Awake has built it.
 */
using UnityEngine;

public class OpenCalendar : MonoBehaviour {

	void Start ()
    {        
        // Open Calendar
        GetComponent<CalendarPrefab>().calendar.Open();
    }
}
