/*
 * An IMGUI date picker: a date label, an icon button that opens or closes a month grid, arrows
 * that step the shown month or year, and day buttons that select a date and save it to
 * PlayerPrefs. Layout values are chained through property setters. Width and height derive the
 * cell, arrow and header sizes, and the offset and label/icon setters rerun UpdateDimensions so
 * that every derived size and rect is rebuilt. UpdateStyle builds the GUIStyles from Resources
 * textures under Skins/<skin>/. Draw checks the public arrays and styles, then draws and handles
 * input in the same pass. curDisplay holds the first day of the month on screen.
 */
using UnityEngine;
using System;

public class EasyCalendar {


    /* FIELDS */


    // Date used to fill the calendar (control day, month, year)
    private DateTime curDate;

    // Date used to display current month and year on top of the calendar
    private DateTime curDisplay;

    // Display date label?
    public bool showDateLabel = true;

    // Close calendar when an unexpected click is done? (that means, an click outside the calendar box)
    public bool closeOnExternalClicks;

    // Default position of the upper-left corner of the destLabel element
    public Vector2 headerPos = Vector2.zero;

    /// <summary>
    /// Holds a composite format such as "{0:MM/dd/yyyy}", built by the DisplayFormat setter and
    /// used with string.Format in Draw.
    /// </summary>
    private string displayFormat;

    private float calendarWidth, calendarHeight;

    /// <summary>
    /// Stored as three parts; SelectedDate joins them. They are only ever copied from DateTime
    /// values, so together they form a real date.
    /// </summary>
    private int selectedDay, selectedMonth, selectedYear;

    private bool showCalendar;

    /// <summary>
    /// The constructor writes the field directly rather than through the skin property, so
    /// UpdateStyle runs once, at the end of construction.
    /// </summary>
    private string _skin;

    /// <summary>
    /// Multiplies the pixel size of the arrow textures when the header buttons are sized in Draw.
    /// </summary>
    public float scaleButton = 1f;

    public float _dateLabelWidth;


    // Icon position variables:
    private float posX, posY;
    /// <summary>
    /// Set by the position setter to sit right after the date label. A direct change only reaches
    /// iconRect after the next UpdateRects.
    /// </summary>
    public Vector2 iconPos;
    private float _iconHeight;

    // Calendar / background position variables:
    private float calendarPosX, calendarPosY;

    // Calendar / background position variables:
    public float cellWidth, cellHeight, arrowWidth, _arrowHeight;
    public float headerHeight, monthYearWidth, monthYearHeight;
    private float _headerWidth;
    public float monthYearPosX, monthYearPosY;
    private Vector2 _arrowOffset;
    private float _calendarOffsetX, _calendarOffsetY;
    public float scale;

	/// <summary>
	/// These are public so CalendarRects.Apply can replace them. Any layout setter that runs
	/// UpdateRects rebuilds all six.
	/// </summary>
	public Rect dateLabelRect = new Rect();
    public Rect iconRect = new Rect();
    public Rect calendarRect = new Rect();
	public Rect headerRect = new Rect();
	public Rect weekdaysRect = new Rect();
	public Rect bodyRect = new Rect();

    public string[] monthNames;
    public string[] weekdaysInitials;

    /// <summary>
    /// UpdateStyle rebuilds these. Draw throws if a checked one has been set to null.
    /// </summary>
    public GUIStyle basicStyle, displayTextStyle, iconStyle, backgroundStyle, monthYearStyle,
    leftArrowStyle, rightArrowStyle, leftDoubleArrowStyle, rightDoubleArrowStyle, weekDaysStyle, emptyBoxStyle,
    dayButtonStyle, todayButtonStyle, dayButtonSelectedStyle;

    private bool startDate = true;

    /* !PROPERTIES */
    private int ColByDay(DayOfWeek day)
    {
        // Gives Sunday-first columns 1 to 7. Draw subtracts 1 to get the zero-based cell index,
        // and treats 7 (Saturday) as the end of a row. The throw is only reached for a DayOfWeek
        // value outside the seven named days.
        switch (day)
        {
            case DayOfWeek.Sunday:
                return 1;
            case DayOfWeek.Monday:
                return 2;
            case DayOfWeek.Tuesday:				
                return 3;
            case DayOfWeek.Wednesday:		
                return 4;
            case DayOfWeek.Thursday:		
                return 5;
            case DayOfWeek.Friday:		
                return 6;
            case DayOfWeek.Saturday:		
                return 7;
            default:
                throw new Exception("EasyCalendar - Unexpected DayOfWeek: " + day);
        }
    }

    public Vector2 position
    {
        get
        {
            return new Vector2(posX, posY);
        }
        // posX and posY are set first because the calendarPosition setter calls UpdateRects, which
        // reads them. With a 70-wide, 20-high label at (150, 50), the icon goes to (220, 50) and
        // the calendar to (150, 70).
        set // default=(0, 0)
        {
            posX = value.x;
            posY = value.y;

            // Same value of icon
            iconPos = new Vector2(posX + dateLabelWidth, posY);
            // The calendar opens just under the date label by default.
            calendarPosition = new Vector2(posX, posY + dateLabelHeight);
        }
    }
    public Vector2 calendarPosition
    {
        get
        {
            return new Vector2(calendarPosX, calendarPosY);
        }
        set
        {
            calendarPosX = value.x;
            calendarPosY = value.y;
            // Every rect is rebuilt, not only the calendar rect, so this also brings the label and
            // icon rects up to date.
            UpdateRects();
        }
    }

    public float width
    {
        get
        {
            return calendarWidth;
        }
        set
        {
            calendarWidth = value;
            // With width 190 and calendarOffsetX 5: cellWidth = 180 / 7 ≈ 25.71 and arrowWidth ≈
            // 20.71. headerWidth = 190 gives monthYearWidth = 190 − 41.43 − 45 ≈ 103.57, then
            // monthYearPosX ≈ 43.21. arrowWidth must be set before headerWidth, whose setter reads
            // it.
            cellWidth = ((calendarWidth - (calendarOffsetX * 2)) / 7f);
            arrowWidth = cellWidth - 5;
            headerWidth = calendarWidth;
            monthYearPosX = (calendarWidth - monthYearWidth) / 2f;

            UpdateRects();
        }
    }
    public float height
    {
        get
        {
            return calendarHeight;
        }
        set
        {
            calendarHeight = value;
            // The height is split into 8 rows: header, weekday initials and six weeks. With 188
            // and offset 5, cellHeight = 178 / 8 = 22.25, arrowHeight = 22.25 − 5 = 17.25, and
            // monthYearPosY = 5.
            cellHeight = (calendarHeight - (calendarOffsetY * 2)) / 8f;
            headerHeight = cellHeight;
            headerWidth = calendarWidth;
            arrowHeight = headerHeight - arrowOffset.y;
            monthYearHeight = arrowHeight;
            monthYearPosY = arrowOffset.y;
            UpdateRects();
        }
    }

    /// <summary>
    /// The rects that Draw reads follow from the positions and sizes. Inside the calendar box the
    /// header row sits at calendarOffsetY, the weekday row under it and six weeks under that.
    /// </summary>
    private void UpdateRects()
    {
        dateLabelRect = new Rect(posX, posY, dateLabelWidth, dateLabelHeight);
        iconRect = new Rect(iconPos.x, iconPos.y, iconWidth, iconHeight);
        calendarRect = new Rect(calendarPosX, calendarPosY, calendarWidth, calendarHeight);
        // The inner rects start at x = 0 because Draw places them inside the calendar group. With
        // offset 5 and 22.25-high rows, the weekday row is at y = 27.25 and the body at 49.5, with
        // a height of 133.5.
        headerRect = new Rect(0, calendarOffsetY, headerWidth, headerHeight);
        weekdaysRect = new Rect(0, calendarOffsetY + headerHeight, calendarWidth, cellHeight);
        bodyRect = new Rect(0, calendarOffsetY + headerHeight + cellHeight, calendarWidth, cellHeight * 6);
    }

    /// <summary>
    /// Assigning each property to itself reruns its setter, so every value derived from position,
    /// width and height is worked out again from the current offsets and sizes.
    /// </summary>
    private void UpdateDimensions()
    {
        position = position;
        width = width;
        height = height;
    }

    /* PROPERTIES GROUP: STYLE */
    public string skin
    {
        get
        {
            return _skin;
        }
        set
        {
            // Changing the skin reloads every texture through UpdateStyle, which throws if a
            // texture is missing both in that skin and in Island.
            _skin = value;
            UpdateStyle();
        }
    }

    /* PROPERTIES GROUP: dateLabel */
    public float dateLabelHeight { get; set; }
    public float dateLabelWidth
    {
        get
        {
            return _dateLabelWidth;
        }
        set
        {
            // dateLabelWidth changes where the icon sits, so the layout is rebuilt.
            // dateLabelHeight and iconWidth are plain auto-properties and only apply at the next
            // rebuild.
            _dateLabelWidth = value;
            UpdateDimensions();
        }
    }

    /* PROPERTIES GROUP: ICON */
    // Icon width and height
    public float iconWidth { get; set; }
    public float iconHeight
    {
        get
        {
            return _iconHeight;
        }
        set
        {
            // The rebuild brings iconRect up to date with the new height.
            _iconHeight = value;
            UpdateDimensions();
        }
    }

    /* PROPERTIES GROUP: CALENDAR */
    // Calendar offsets
    public float calendarOffsetX
    {
        get
        {
            return _calendarOffsetX;
        }
        set
        {
            // Both offsets feed the cell-size formulas in the width and height setters, so a
            // change reruns them through UpdateDimensions.
            _calendarOffsetX = value;
            UpdateDimensions();
        }
    }
    public float calendarOffsetY
    {
        get
        {
            return _calendarOffsetY;
        }
        set
        {
            _calendarOffsetY = value;
            UpdateDimensions();
        }
    }

    /* PROPERTIES GROUP: ARROWS */
    // Arrow offsets
    public Vector2 arrowOffset
    {
        get
        {
            return _arrowOffset;
        }
        set
        {
            // arrowOffset.x is subtracted three times from the header width to get monthYearWidth;
            // arrowOffset.y is taken off the arrow height and becomes monthYearPosY.
            _arrowOffset = value;
            UpdateDimensions();
        }
    }

    public float arrowHeight
    {
        get
        {
            return _arrowHeight;
        }
        set
        {
            _arrowHeight = value;
            // Keeps the month/year box exactly as tall as the arrows.
            monthYearHeight = value;
        }
    }

    public float headerWidth
    {
        get
        {
            return _headerWidth;
        }
        set
        {
            _headerWidth = value;
            // With header 190, arrowWidth ≈ 20.71 and arrowOffset.x 15: 190 − 41.43 − 45 ≈ 103.57.
            monthYearWidth = (headerWidth) - (arrowWidth * 2) - (arrowOffset.x * 3);
        }
    }


    /* METHODS */

    public EasyCalendar(float posX, float posY, float width, float height, string skin = "Island")
    {
        // Initialize the rects
        this._skin = skin;
        dateLabelRect = new Rect();
        iconRect = new Rect();
        calendarRect = new Rect();
		headerRect = new Rect();
		weekdaysRect = new Rect();
        bodyRect = new Rect();

        // Default values
        DisplayFormat = "MM/dd/yyyy";
        // The defaults are set before position, width and height so those setters derive from
        // them. The earlier UpdateDimensions calls run while the size is 0, and their results are
        // replaced once width and height are assigned.
        dateLabelHeight = 20f;
        dateLabelWidth = 70f;
        iconWidth = 20f;
        iconHeight = 20f;
        calendarOffsetX = 5f;
        calendarOffsetY = 5f;
        arrowOffset = new Vector2(15f, 5f);

        position = new Vector2(posX, posY);
        this.width = width;
        this.height = height;

        // Fill date
        curDate = DateTime.Now;
        // The first of the month is where Draw's day loop starts.
        curDisplay = new DateTime(curDate.Year, curDate.Month, 1);

        monthNames = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        weekdaysInitials = new string[] { "S", "M", "T", "W", "T", "F", "S" };

        // startDate is true from its initializer, so the selected date starts as curDate.
        if (startDate)
            ResetSelectedDate();

        // Styles are built last, once the skin name is known; missing textures make the
        // constructor throw.
        UpdateStyle();
    }

    /// <summary>
    /// Selects the given date and shows its month. The custom month and weekday names are replaced
    /// by the English defaults, so callers that set their own have to set them again afterwards.
    /// </summary>
    public void SetDate(DateTime date)
    {
        curDate = date;
        curDisplay = new DateTime(curDate.Year, curDate.Month, 1);

        monthNames = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        weekdaysInitials = new string[] { "S", "M", "T", "W", "T", "F", "S" };

        if (startDate)
            ResetSelectedDate();
    }

    private void UpdateStyle()
    {
        // Each style copies basicStyle (white text, centered, no padding or margins) and then gets
        // its own background texture.
        basicStyle = CreateStyle();

        // Style for display day text
        displayTextStyle = new GUIStyle(basicStyle);
        iconStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(iconStyle, "calendar_icon");

        backgroundStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(backgroundStyle, "calendar_background");

        monthYearStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(monthYearStyle, "calendar_background_month_year");
        monthYearStyle.padding = new RectOffset(0, 7, 0, 0);

		leftDoubleArrowStyle = new GUIStyle(basicStyle);
		this.SetStyleBackground(leftDoubleArrowStyle, "calendar_double_left_arrow");
		rightDoubleArrowStyle = new GUIStyle(basicStyle);
		this.SetStyleBackground(rightDoubleArrowStyle, "calendar_double_right_arrow");
		
        leftArrowStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(leftArrowStyle, "calendar_left_arrow");
        rightArrowStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(rightArrowStyle, "calendar_right_arrow");

        weekDaysStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(weekDaysStyle, "calendar_background_weekday");

        emptyBoxStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(emptyBoxStyle, "calendar_background_empty_box");

        RectOffset offset = new RectOffset(0, 5, 0, 0);
        dayButtonStyle = new GUIStyle(basicStyle);
        // The hover texture also serves as the pressed (active) background. The today style uses
        // the same textures as a plain day and differs only in the font size Draw gives it.
        this.SetStyleBackground(dayButtonStyle, "calendar_background_day",
            "calendar_background_hover_day",
            "calendar_background_hover_day",
            "calendar_background_day");
        dayButtonStyle.padding = offset;

        todayButtonStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(todayButtonStyle, "calendar_background_day",
            "calendar_background_hover_day",
            "calendar_background_hover_day",
            "calendar_background_day");
        todayButtonStyle.padding = offset;

        dayButtonSelectedStyle = new GUIStyle(basicStyle);
        this.SetStyleBackground(dayButtonSelectedStyle, "calendar_background_selected_day",
            "calendar_background_hover_day",
            "calendar_background_hover_day",
            "calendar_background_selected_day");
        dayButtonSelectedStyle.padding = offset;
    }

    private string MonthName(int month)
    {
        // A month from DateTime is always 1 to 12. The array index relies on monthNames having 12
        // entries, which Draw checks before calling this.
        if (month > 12)
            throw new Exception("EasyCalendar - Invalid month: " + month);

        return monthNames[month - 1];
    }

    /// <summary>
    /// There is no getter; the built format is only read by Draw.
    /// </summary>
    public string DisplayFormat
    {
        set
        {
            // Every lowercase m becomes M, so "dd/mm/yyyy" turns into "{0:dd/MM/yyyy}" and minutes
            // cannot be shown.
            value = value.Replace('m', 'M');
            displayFormat = "{0:" + value + "}";
            try
            {
                // The format is tried once on the current time. If string.Format throws
                // FormatException, the setter warns and calls itself with "MM/dd/yyyy", which
                // formats without error, so the retry ends there.
                string.Format(displayFormat, DateTime.Now);
            }
            catch (FormatException)
            {
                Debug.LogWarning("EasyCalendar - Format \"" + value + "\" is invalid, using \"MM/dd/yyyy\" instead.");
                DisplayFormat = "MM/dd/yyyy";
            }
        }
    }

    public DateTime SelectedDate
    {
        get
        {
            // A new DateTime is built on each read; it starts as the construction date until a day
            // is clicked.
            return new DateTime(selectedYear, selectedMonth, selectedDay);
        }
    }

    private void ResetSelectedDate()
    {
        selectedDay = curDate.Day;
        selectedMonth = curDate.Month;
        selectedYear = curDate.Year;
    }

    private GUIStyle CreateStyle()
    {
        GUIStyle style = new GUIStyle();

        style.padding = new RectOffset(0, 0, 0, 0);
        style.margin = new RectOffset(0, 0, 0, 0);
        style.overflow = new RectOffset(0, 0, 0, 0);
        style.contentOffset = Vector2.zero;
        style.clipping = TextClipping.Overflow;
        style.alignment = TextAnchor.MiddleCenter;
        this.SetStyleTextColor(style, Color.white);
        return style;
    }

    /// <summary>
    /// Tries Skins/&lt;skin&gt;/&lt;name&gt; first, then Skins/Island/&lt;name&gt;, warning once
    /// per failed first load. It throws only if both loads return null.
    /// </summary>
    public static Texture2D LoadTexture2D(string name, string skin)
    {
        Texture2D tex = Resources.Load("Skins/" + skin + "/" + name) as Texture2D;
        if (tex == null)
        {
            Debug.LogWarning("EasyCalendar - Texture Skins/" + skin + "/" + name + " was not found, using default skin.");
            tex = Resources.Load("Skins/Island/" + name) as Texture2D;

            if (tex == null)
            {
                throw new Exception("EasyCalendar - Texture not found: Skins/Island/" + name);
            }
        }
        return tex;
    }

    private Texture2D LoadTexture2D(string name)
    {
        return EasyCalendar.LoadTexture2D(name, this.skin);
    }

    public static void SetStyleBackGround(GUIStyle style, Texture2D normal, Texture2D hover, Texture2D active, Texture2D focused)
    {
        style.normal.background = normal;
        style.hover.background = hover;
        style.active.background = active;
        style.focused.background = focused;
    }

    

    /// <summary>
    /// Font and font size come from the normal state only and apply to every state. Each state gets
    /// its own background and text colour.
    /// </summary>
    public static void SetStyleBackGround(GUIStyle style, TextSettings normal, TextSettings hover, TextSettings active, TextSettings focused)
    {
        style.alignment = TextAnchor.MiddleCenter;
        style.font = normal.font;
        style.fontSize = normal.fontSize;

        style.normal.background = normal.background;
        style.normal.textColor = normal.textColor;

        style.hover.background = hover.background;
        style.hover.textColor = hover.textColor;

        style.active.background = active.background;
        style.active.textColor = active.textColor;

        style.focused.background = focused.background;
        style.focused.textColor = focused.textColor;

    }

    /// <summary>
    /// The same settings are used for all four states.
    /// </summary>
    public static void SetStyleBackGround(GUIStyle style, TextSettings background)
    {
        SetStyleBackGround(style, background, background, background, background);
    }

    public static void SetStyleBackGround(GUIStyle style, Texture2D background)
    {
        SetStyleBackGround(style, background, background, background, background);
    }

    /// <summary>
    /// Makes four Resources loads, one per state, each with the Island fallback from LoadTexture2D.
    /// </summary>
    private void SetStyleBackground(GUIStyle style, string normal, string hover, string active, string focused)
    {
        style.normal.background = LoadTexture2D(normal);
        style.hover.background = LoadTexture2D(hover);
        style.active.background = LoadTexture2D(active);
        style.focused.background = LoadTexture2D(focused);
    }

    private void SetStyleBackground(GUIStyle style, string background)
    {
        SetStyleBackground(style, background, background, background, background);
    }

    private void SetStyleTextColor(GUIStyle style, Color normal, Color hover, Color active, Color focused)
    {
        style.normal.textColor = normal;
        style.hover.textColor = hover;
        style.active.textColor = active;
        style.focused.textColor = focused;
    }

    private void SetStyleTextColor(GUIStyle style, Color textColor)
    {
        SetStyleTextColor(style, textColor, textColor, textColor, textColor);
    }

    /// <summary>
    /// Runs at the start of every Draw, so a public array or style replaced with a wrong length or
    /// null fails with a named exception before anything is drawn.
    /// </summary>
    private void PublicMembersValidation()
    {
        if (monthNames.Length != 12)
            throw new Exception("EasyCalendar - monthNames array must have 12 positions, not " + monthNames.Length);
        if (weekdaysInitials.Length != 7)
            throw new Exception("EasyCalendar - weekdaysInitials array must have 7 positions, not " + weekdaysInitials.Length);

        if (basicStyle == null)
            throw new Exception("EasyCalendar - basicStyle == null");
        if (displayTextStyle == null)
            throw new Exception("EasyCalendar - displayTextStyle == null");
        if (iconStyle == null)
            throw new Exception("EasyCalendar - iconStyle == null");
        if (backgroundStyle == null)
            throw new Exception("EasyCalendar - backgroundStyle == null");
        if (monthYearStyle == null)
            throw new Exception("EasyCalendar - monthYearStyle == null");
        if (leftArrowStyle == null)
            throw new Exception("EasyCalendar - leftArrowStyle == null");
        if (rightArrowStyle == null)
            throw new Exception("EasyCalendar - rightArrowStyle == null");
        if (weekDaysStyle == null)
            throw new Exception("EasyCalendar - weekDaysStyle == null");
        if (emptyBoxStyle == null)
            throw new Exception("EasyCalendar - emptyBoxStyle == null");
        if (dayButtonStyle == null)
            throw new Exception("EasyCalendar - dayButtonStyle == null");
        if (todayButtonStyle == null)
            throw new Exception("EasyCalendar - todayButtonStyle == null");
        if (dayButtonSelectedStyle == null)
            throw new Exception("EasyCalendar - dayButtonSelectedStyle == null");
    }

    /// <summary>
    /// i is the row and j the column. Width left after seven cells and both side offsets is spread
    /// over the six gaps. With body width 190, cells 25.71 and offset 5, the gap is 0 and column j
    /// sits at x = 25.71·j + 5. The weekday row passes i = 0, so its vertical gap has no effect.
    /// </summary>
    private Rect GetCellRect(Rect bodyRect, int i, int j)
    {
        float possibleWidth = bodyRect.width - (cellWidth * 7) - (calendarOffsetX * 2);

        // Same padding between all cells
        float horizontalPadding = possibleWidth / (7 - 1);
        float verticalPadding = (bodyRect.height - (cellHeight * 6)) / (6 - 1);
        return new Rect(((cellWidth + horizontalPadding) * j) + (calendarOffsetX), ((cellHeight + verticalPadding) * i), cellWidth, cellHeight);
    }

    /// <summary>
    /// Calls must happen inside OnGUI. Groups nest, so each rect inside the calendar is relative to
    /// the group that contains it.
    /// </summary>
    public void Draw()
    {
        PublicMembersValidation();

        // Label with the current day
        if (showDateLabel)
        {
            GUI.Label(dateLabelRect, string.Format(displayFormat, SelectedDate), displayTextStyle);
        }

        // Open/Close Calendar with the icon
        if (GUI.Button(iconRect, string.Empty, iconStyle))
        {
            showCalendar = !showCalendar;
            // Opening or closing the calendar with the icon brings the grid back to the selected
            // month.
            curDisplay = new DateTime(selectedYear, selectedMonth, 1);
        }

        // Body Calendar
        if (showCalendar)
        {
            GUI.BeginGroup(calendarRect);
            GUI.Box(new Rect(0, 0, calendarRect.width, calendarRect.height), string.Empty, backgroundStyle);
            GUI.BeginGroup(headerRect);
            string yearMonth = MonthName(curDisplay.Month) + " " + curDisplay.Year;
            // The month/year box is centered horizontally in the header and takes its full height.
            GUI.Box(new Rect((headerRect.width - monthYearWidth) / 2, 0, monthYearWidth, headerRect.height), yearMonth, monthYearStyle);


            // Arrow buttons are sized from their texture's pixel size times scaleButton. A missing
            // texture leaves the size at 0, which makes that button zero-sized.
            Texture2D doubleArrowTexture = this.leftDoubleArrowStyle.normal.background;
            float doubleArrowWidth = 0;
            float doubleArrowHeight = 0;
            if (doubleArrowTexture)
            {

                doubleArrowWidth = doubleArrowTexture.width * scaleButton;
                doubleArrowHeight = doubleArrowTexture.height * scaleButton;
            }

            Texture2D arrowTexture = this.leftArrowStyle.normal.background;
            float singleArrowWidth = 0;
            float singleArrowHeight = 0;
            if (arrowTexture)
            {

                singleArrowWidth = arrowTexture.width * scaleButton;
                singleArrowHeight = arrowTexture.height * scaleButton;
            }
            // Single arrows sit this many pixels in from each header edge; the double arrows sit
            // at the edges.
            float arrowInset = 0;
            if(iPad.Instance().isiRetina) 
            {
                arrowInset = 100;
            }
            else 
            {
                arrowInset = 50;
            }

            // Double-arrow buttons are 1.2 times the texture height and centered vertically in the
            // header.
            Rect rect = new Rect(0, (headerRect.height - doubleArrowHeight * 1.2f) / 2, doubleArrowWidth, doubleArrowHeight * 1.2f);
            if (GUI.Button(rect, string.Empty, leftDoubleArrowStyle))
            {
                // Because curDisplay is always the first of a month, adding years or months keeps
                // it on day 1.
                curDisplay = curDisplay.AddYears(-1);
            }
            rect = new Rect(arrowInset, (headerRect.height - singleArrowHeight) / 2, singleArrowWidth, singleArrowHeight);
            if (GUI.Button(rect, string.Empty, leftArrowStyle))
            {
                curDisplay = curDisplay.AddMonths(-1);
            }


            arrowTexture = this.rightArrowStyle.normal.background;
            if (arrowTexture)
            {

                singleArrowWidth = arrowTexture.width * scaleButton;
                singleArrowHeight = arrowTexture.height * scaleButton;
            }


            // The right arrows mirror the left ones, each sized from its own texture.
            rect = new Rect(headerRect.width - singleArrowWidth - arrowInset, (headerRect.height - singleArrowHeight) / 2, singleArrowWidth, singleArrowHeight);
            if (GUI.Button(rect, string.Empty, rightArrowStyle))
            {
                curDisplay = curDisplay.AddMonths(1);
            }
            rect = new Rect(headerRect.width - doubleArrowWidth, (headerRect.height - doubleArrowHeight * 1.2f) / 2, doubleArrowWidth, doubleArrowHeight * 1.2f);
            if (GUI.Button(rect, string.Empty, rightDoubleArrowStyle))
            {
                curDisplay = curDisplay.AddYears(1);
            }
            GUI.EndGroup();

            GUI.BeginGroup(weekdaysRect);
            // Index 0 is Sunday, matching the column ColByDay gives minus one.
            for (int i = 0; i < 7; i++)
            {      
                    GUI.Box(GetCellRect(weekdaysRect, 0, i), weekdaysInitials[i], weekDaysStyle);
            }
            GUI.EndGroup();
            GUI.BeginGroup(bodyRect);
            // 42 empty cells (6 rows of 7) are drawn first as a backdrop; the day buttons below
            // are drawn over them.
            for (int i = 0; i <= 41; i++)
            {
                GUI.Box(GetCellRect(bodyRect, i / 7, i % 7), string.Empty, emptyBoxStyle);
            }

            DateTime auxDate = curDisplay;
            int auxRow = 0;

            // The loop walks from day 1 until AddDays moves into the next month. The row goes up
            // after each Saturday. A 31-day month that starts on a Saturday puts day 1 at row 0,
            // column 6 and days 30 and 31 on row 5, so six rows are needed.
            while (auxDate.Month == curDisplay.Month)
            {
                int auxCol = ColByDay(auxDate.DayOfWeek);
                GUIStyle buttonStyle;
                DateTime now = DateTime.Now;
                // The selected day is highlighted even when it is today; today otherwise uses its
                // own button style.
                if (selectedDay == auxDate.Day && selectedMonth == auxDate.Month && selectedYear == auxDate.Year)
                {
                    buttonStyle = dayButtonSelectedStyle;
                }
                else if (auxDate.Day == now.Day && auxDate.Month == now.Month && auxDate.Year == now.Year)
                {
                    buttonStyle = todayButtonStyle;
                    // This copies the selected style's font size onto the shared today style on
                    // every draw.
                    buttonStyle.fontSize = dayButtonSelectedStyle.fontSize;
                }
                else
                {
                    buttonStyle = dayButtonStyle;
                }

                // ColByDay counts from 1, and the cell index counts from 0.
                if (GUI.Button(GetCellRect(bodyRect, auxRow, auxCol - 1), auxDate.Day.ToString(), buttonStyle))
                {
                    selectedDay = auxDate.Day;
                    selectedMonth = auxDate.Month;
                    selectedYear = auxDate.Year;
                    // The selected date is saved in the invariant culture; CalendarPrefab.Awake
                    // reads it back with the same culture.
                    PlayerPrefs.SetString("DateSaved", SelectedDate.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // Clicking a day closes the calendar only when closeOnExternalClicks is set.
                    if (closeOnExternalClicks)
                    {
                        showCalendar = false;
                    }
                }
                auxDate = auxDate.AddDays(1);

                if (auxCol == 7)
                {
                    auxRow++;
                }
            }
            GUI.EndGroup();
            GUI.EndGroup();

            // Input.mousePosition counts y from the bottom of the screen, while GUI rects count
            // from the top, so y is flipped.
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            Vector2 calendarScreenPos = GUIUtility.GUIToScreenPoint(new Vector2(calendarRect.x, calendarRect.y));
            // The click is tested against the calendar's screen rect; calendarRect keeps its own
            // value, so a calendar inside a group stays where it is.
            Rect screenRect = new Rect(calendarScreenPos.x, calendarScreenPos.y, calendarRect.width, calendarRect.height);

            // Close calendar when external clicks are done
            if (Input.GetKeyDown(KeyCode.Mouse0) && !screenRect.Contains(mousePos) && !iconRect.Contains(mousePos) && closeOnExternalClicks)
                showCalendar = false;
        }
    }

    /// <summary>
    /// Open and Close only set the flag; the change shows at the next Draw.
    /// </summary>
    public void Open()
    {
        showCalendar = true;
    }

    public void Close()
    {
        showCalendar = false;
    }

    public bool IsOpen()
    {
        return showCalendar;
    }
}
