/// <summary>
/// Month names shown in the calendar header, editable in the inspector.
/// </summary>
[System.Serializable]
public class MonthNames
{
    public string january = "January", february = "February", march = "March", april = "April",
        may = "May", june = "June", july = "July", august = "August", september = "September",
        october = "October", november = "November", december = "December";

    public string[] Array
    {
        get
        {
            return new string[] { january, february, march, april, may, june, july, august, september, october, november, december };
        }
    }
}
