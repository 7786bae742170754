/*
 * Keeps one EasyCalendar in a scene object and pushes the inspector options onto it. Awake builds
 * the calendar, then reads the "DateSaved" PlayerPrefs key. If a date is saved, that date is
 * selected and the calendar starts closed; if not, it opens on today. UpdateProperties then copies
 * the display options across, picks a scale of 4 on retina iPads or 2 otherwise, and places the
 * calendar rect on screen. CalendarRects.Apply writes the scaled rects, and a skin's textures are
 * applied last. Update repeats UpdateProperties each frame while updateEveryFrame is set, and
 * OnGUI draws the calendar.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CalendarPrefab : MonoBehaviour
{
    /// <summary>
    /// LoadSkinData indexes this array with the Skin enum's integer value, so the order must match
    /// the first three enum members. Custom (3) has no entry, and UpdateProperties never looks it
    /// up.
    /// </summary>
    private static readonly string[] skinsFolderNames = { "Island", "Web", "Fun" };
    
    // STATE:
    public EasyCalendar calendar;
    
    // OPTIONS:
    public bool closeOnExternalClicks = false;
    
    /// <summary>
    /// The integer values of these members are array indexes into skinsFolderNames, so reordering
    /// or inserting members changes which folder is loaded.
    /// </summary>
    public enum Skin { Island, Web, Fun, Custom }

    public Skin skin = Skin.Island;

    public SkinTextures customSkinTextures;
    public bool updateEveryFrame = true;
    public bool showDateLabel = true;
    public string displayFormat = "MM/dd/yyyy";
    public MonthNames monthNames = new MonthNames();
    public Weekdays weekdaysInitials = new Weekdays();
    public Size cellSize = new Size(25.71428f, 22.25f);
    public float monthYearWidth = 30f;
    public CalendarRects rects = new CalendarRects();

    /// <summary>
    /// The calendar starts with the unscaled date label position and calendar size and the "Island"
    /// textures, whatever skin is chosen. UpdateProperties at the end replaces the scale, rects and
    /// textures.
    /// </summary>
    public void Awake()
    {
        // Load default rects
		calendar = new EasyCalendar(rects.dateLabel.x, rects.dateLabel.y, rects.calendar.width, rects.calendar.height, "Island");
        calendar.scaleButton = 0.8f;
        // The saved value is the DateTime.ToString text written when a day is clicked, in the
        // invariant culture, so a change of the device's culture does not break the parse.
        string dateSavedString = PlayerPrefs.GetString("DateSaved");

        // A missing key yields an empty string here, which takes the else branch and opens the
        // calendar on today's date.
        if(dateSavedString != null && dateSavedString.Equals(string.Empty) == false)
        {
            // Parse throws FormatException if the stored text is not a date, which aborts Awake
            // before UpdateProperties runs.
            System.DateTime dateSaved = System.DateTime.Parse(dateSavedString, System.Globalization.CultureInfo.InvariantCulture);

            // SetDate selects this date and shows its month. It also resets the month and weekday
            // names, which UpdateProperties writes again below.
            calendar.SetDate(dateSaved);
            calendar.Close();
        }
        else
        {
            // Show calendar
            calendar.Open();
        }

		UpdateProperties();
    }
    
    /// <summary>
    /// Runs from Awake and, with updateEveryFrame, on every frame. Each assignment therefore
    /// replaces whatever was set on the calendar since the last run, including rects and cell
    /// sizes.
    /// </summary>
    private void UpdateProperties()
    {
        // These font sizes go into the inspector textures, which only take effect when skin is
        // Custom; the other skins load their own data below.
        if (iPad.Instance().isiRetina)
        {
            customSkinTextures.backgrounds.day.fontSize = 40;
            customSkinTextures.backgrounds.dayHover.fontSize = 40;
            customSkinTextures.backgrounds.daySelected.fontSize = 40;
            customSkinTextures.backgrounds.today.fontSize = 40;
            customSkinTextures.backgrounds.monthYear.fontSize = 40;
            customSkinTextures.backgrounds.weekday.fontSize = 30;
        }

        // Modify props
        calendar.showDateLabel = showDateLabel;		
        calendar.closeOnExternalClicks = closeOnExternalClicks;
        calendar.DisplayFormat = displayFormat;
        calendar.monthNames = monthNames.Array;
        calendar.weekdaysInitials = weekdaysInitials.Array;

        // Set the scale
        float scale = rects.calendar.scale;
        // Position of calendar on Screen

        if (iPad.Instance().isiRetina)
        {
            // The scale read from rects.calendar.scale just above is replaced in both branches, so
            // only the device decides the scale.
            scale = 4;
        }
        else 
        {
            scale = 2;
        }

        // Writing the scale back lets CalendarRects.Apply size the calendar with it through
        // ResizedRect.
        rects.calendar.scale = scale;
		if (iPad.Instance().isiRetina) 
		{
			// Positions use the unscaled width and height. For example, on a 1024×768 non-retina
			// screen with the default 190×188 rect: x = 512 − 190 = 322 and y = 384 − 94 + 80 =
			// 370.
			rects.calendar.x = 275;
			rects.calendar.y = Screen.height / 2 - rects.calendar.height / 2 + 40;
		}
		else
		{
			rects.calendar.x = Screen.width / 2 - rects.calendar.width;
			rects.calendar.y = Screen.height / 2 - rects.calendar.height / 2 + 80;
		}

        // With the default cellSize and scale 2, cells are about 51.43 × 44.5. These values
        // replace the ones EasyCalendar's width and height setters derived.
        calendar.cellWidth = scale * cellSize.width;
        calendar.cellHeight = scale * cellSize.height;
        calendar.monthYearWidth = scale * monthYearWidth;

        calendar.scale = scale;

        // Apply overwrites every rect that EasyCalendar.UpdateRects had built, so the scaled
        // layout is what Draw uses.
        rects.Apply(calendar, scale);

        // Load the skin textures and apply them
        SkinTextures t = customSkinTextures;
        // Only Custom uses the inspector textures; any other skin reloads its SkinData asset from
        // Resources on each call.
        if (skin != Skin.Custom)
        {
            t = LoadSkinData(skin);
        }
        t.ApplyTextures(calendar);
    }

    /// <summary>
    /// Loads Resources/Skins/&lt;folder&gt;/SkinData, for example "Skins/Web/SkinData" for
    /// Skin.Web. If the asset is not a SkinHolder, the as-cast yields null and reading skinData
    /// throws NullReferenceException.
    /// </summary>
    private static SkinTextures LoadSkinData(Skin s)
    {
        string skinFolderName = CalendarPrefab.skinsFolderNames[(int)s];
        string path = "Skins/" + skinFolderName + "/SkinData";
        Object o = Resources.Load(path);
        return (o as SkinHolder).skinData;
    }

    private void Update()
    {
        // The null check skips frames where Awake has not yet created the calendar.
        if(updateEveryFrame && calendar != null)
        {
            UpdateProperties();
        }
    }

    private void OnGUI()
    {
        // Draw calendar
        if (calendar != null)
        {
            // Draw both renders the calendar and reacts to its clicks, so it has to be called from
            // OnGUI.
            calendar.Draw();
        }

    }

}
