/// <summary>
/// Weekday initials shown above the days, from Sunday, editable in the inspector.
/// </summary>
[System.Serializable]
public class Weekdays
{
    public string sunday = "S", monday = "M", tuesday = "T", wednesday = "W", thursday = "T",
        friday = "F", saturday = "S";

    public string[] Array
    {
        get
        {
            return new string[] { sunday, monday, tuesday, wednesday, thursday, friday, saturday };
        }
    }
}
