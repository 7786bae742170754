/*
 * Checks CalendarPrefab across runs. A day picked in the open grid is drawn in the display format
 * and saved to PlayerPrefs under DateSaved. After Engine.Reset, a new prefab restores that date
 * with the grid closed, and a built-in skin takes its textures from its own Resources folder.
 */
using System;
using UnityEngine;
using Xunit;

public class CalendarPrefabTests : SceneTest
{
    [Fact]
    public void APickedDayIsShownSavedAndRestoredClosedOnTheNextRun()
    {
        CalendarPrefab prefab = Add<CalendarPrefab>("calendar");
        prefab.displayFormat = "dd.MM.yyyy";
        Engine.Frame();
        Assert.True(prefab.calendar.IsOpen());

        ClickButton("15");
        Engine.Frame();
        DateTime today = DateTime.Now;
        DateTime picked = new DateTime(today.Year, today.Month, 15);
        Assert.Equal(picked, prefab.calendar.SelectedDate);
        Assert.NotNull(Drawn("Label", picked.ToString("dd.MM.yyyy")));
        Assert.Equal(picked.ToString(), PlayerPrefs.GetString("DateSaved"));

        // Engine.Reset clears the scene, but the saved value must outlive it, since the new prefab
        // is expected to come up with the picked date.
        Engine.Reset();
        CalendarPrefab next = Add<CalendarPrefab>("calendar");
        Engine.Frame();
        Assert.Equal(picked, next.calendar.SelectedDate);
        Assert.False(next.calendar.IsOpen());
    }

    [Fact]
    public void ABuiltInSkinLoadsItsOwnFolder()
    {
        CalendarPrefab prefab = Add<CalendarPrefab>("calendar");
        prefab.skin = CalendarPrefab.Skin.Web;
        Engine.Frame();
        Assert.Same(Resources.Load("Skins/Web/calendar_background_day"), prefab.calendar.dayButtonStyle.normal.background);
        Assert.Same(Resources.Load("Skins/Web/calendar_icon"), prefab.calendar.iconStyle.normal.background);
    }
}
