/*
 * Drives the Example and Example2 scenes through clicks on drawn GUI entries. Buttons without text
 * (the icon and the arrows) are found by their empty text and clicked in their middle. The month
 * heading is recognized as a Box whose text is the month in MMMM yyyy form. Today is read once
 * from DateTime.Now and shared by all tests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EasyCalendarTests : SceneTest
{
    private static readonly DateTime Today = DateTime.Now;

    private static List<GuiEntry> EmptyButtons()
    {
        // Gives the textless buttons of the last OnGUI pass in the order Engine.gui holds them,
        // which the tests index into.
        return Engine.gui.FindAll(e => e.kind == "Button" && e.text == string.Empty);
    }

    private static void ClickMiddle(GuiEntry entry)
    {
        Engine.Click(entry.rect.x + entry.rect.width / 2, entry.rect.y + entry.rect.height / 2);
    }

    [Fact]
    public void Example2OpensByTheIconAndShowsThePickedDay()
    {
        Add<Example2>("example");
        Engine.Frame();
        Assert.NotNull(Drawn("Label", Today.ToString("MM-dd-yy")));
        // At start the calendar is closed: the date label is drawn but no month heading is.
        Assert.Null(Drawn("Box", Today.ToString("MMMM yyyy")));

        ClickMiddle(EmptyButtons()[0]);
        Engine.Frame();
        Assert.NotNull(Drawn("Box", Today.ToString("MMMM yyyy")));

        ClickButton("15");
        Engine.Frame();
        DateTime picked = new DateTime(Today.Year, Today.Month, 15);
        Assert.NotNull(Drawn("Label", picked.ToString("MM-dd-yy")));
        Assert.EndsWith("Selected date is " + picked + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void TheArrowsStepMonthsAndYears()
    {
        Add<Example2>("example");
        Engine.Frame();
        ClickMiddle(EmptyButtons()[0]);
        Engine.Frame();

        // The buttons without text: icon, double left, left, right, double right.
        ClickMiddle(EmptyButtons()[3]);
        Engine.Frame();
        // The heading shows only month and year, so the first of next month stands for the whole
        // month.
        DateTime month = new DateTime(Today.Year, Today.Month, 1).AddMonths(1);
        Assert.NotNull(Drawn("Box", month.ToString("MMMM yyyy")));

        ClickMiddle(EmptyButtons()[4]);
        Engine.Frame();
        Assert.NotNull(Drawn("Box", month.AddYears(1).ToString("MMMM yyyy")));

        // Both clicks use positions from the same last pass. Double left undoes the year step,
        // back to month, and left then goes one month further back, so the heading shows month
        // minus one.
        ClickMiddle(EmptyButtons()[1]);
        ClickMiddle(EmptyButtons()[2]);
        Engine.Frame();
        Assert.NotNull(Drawn("Box", month.AddMonths(-1).ToString("MMMM yyyy")));
    }

    [Fact]
    public void ExampleCalendarsOpenInTheirGroupAndStayThere()
    {
        Add<Example>("example");
        Engine.Frame();
        // The third calendar (Web) has its icon at 220, 350 inside the group at 100, 150.
        Engine.Click(330, 510);
        // Several frames run so the expected position must still hold after the open calendar has
        // been drawn more than once.
        for (int i = 0; i < 5; i++)
            Engine.Frame();
        GuiEntry box = Engine.gui.Find(e => e.kind == "Box" && e.texture == "calendar_background");
        // The grid box is expected at (250, 520), 190 by 188, inside the group's offset, and no
        // "was not found" message may reach the console.
        Assert.Equal(new Rect(250, 520, 190, 188), box.rect);
        Assert.DoesNotContain("was not found", output.ToString());
    }
}
