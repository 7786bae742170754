/*
 * Exercises the smaller scene scripts one per test, each on a fresh scene from SceneTest.
 * Components are added to new GameObjects and Engine.Frame runs a frame. Engine.Click, Engine.Key
 * or SendMessage then drive input, and the asserts read fields, drawn GUI entries or the captured
 * console output. Settings a test depends on, such as the screen size or a saved PlayerPrefs date,
 * are put in place before that test's first Engine.Frame call.
 */
using System;
using UnityEngine;
using Xunit;

public class BehaviourTests : SceneTest
{
    [Fact]
    public void OpenCalendarOpensTheGridThatASavedDateWouldKeepClosed()
    {
        DateTime saved = new DateTime(2026, 1, 5);
        // The date is saved under DateSaved in DateTime.ToString form, the same form
        // CalendarPrefabTests reads back with PlayerPrefs.GetString.
        PlayerPrefs.SetString("DateSaved", saved.ToString());
        GameObject go = new GameObject("calendar");
        CalendarPrefab prefab = go.AddComponent<CalendarPrefab>();
        // CalendarPrefabTests shows that a saved date alone restores the grid closed, so with
        // OpenCalendar beside the prefab the grid is expected open after the first frame while
        // still holding the saved date.
        go.AddComponent<OpenCalendar>();
        Engine.Frame();
        Assert.True(prefab.calendar.IsOpen());
        Assert.Equal(saved, prefab.calendar.SelectedDate);
    }

    [Fact]
    public void ScreenToggleSwitchesTheOptionsOfEveryCalendar()
    {
        CalendarPrefab c1 = Add<CalendarPrefab>("c1"), c2 = Add<CalendarPrefab>("c2");
        ScreenToggle toggle = Add<ScreenToggle>("options");
        toggle.calendarPrefabs = new[] { c1, c2 };
        // The three rects are stacked at y 10, 40 and 70, each 200 by 20, so the clicks at (20,
        // 45) and (20, 75) land in the second and third rects.
        toggle.optionsLabelRect = new Rect(10, 10, 200, 20);
        toggle.dateLabelToggleRect = new Rect(10, 40, 200, 20);
        toggle.closeOnClicksRects = new Rect(10, 70, 200, 20);
        Engine.Frame();
        Assert.NotNull(Drawn("Label", "OPTIONS:"));

        Engine.Click(20, 45);
        Engine.Frame();
        Assert.False(c2.showDateLabel);
        // Exactly one Label is allowed after the toggle, which leaves no room for a date label
        // from either calendar beside the OPTIONS: heading.
        Assert.Single(Engine.gui.FindAll(e => e.kind == "Label"));

        Engine.Click(20, 75);
        Engine.Frame();
        Assert.True(c1.closeOnExternalClicks && c2.closeOnExternalClicks);
        Assert.True(c1.calendar.IsOpen());
        // The point (5, 700) is outside every rect set here, and both calendars are expected
        // closed right after the click, with no Engine.Frame in between.
        Engine.Click(5, 700);
        Assert.False(c1.calendar.IsOpen() || c2.calendar.IsOpen());
    }

    [Fact]
    public void OnARetinaIPadTheCalendarIsScaled4WithRetinaFonts()
    {
        // SceneTest resets Screen to 1024 by 768 for every test, so this change does not carry
        // into other tests.
        Screen.width = 1536;
        Screen.height = 2048;
        CalendarPrefab prefab = Add<CalendarPrefab>("calendar");
        Engine.Frame();
        Assert.Equal(4, prefab.calendar.scale);
        // At 1536 by 2048 the expected results are scale 4, the calendar at x 275, and the left
        // arrow drawn at 375, 100 pixels right of the calendar's edge.
        Assert.Equal(275, prefab.rects.calendar.x);
        Assert.Equal(40, prefab.customSkinTextures.backgrounds.day.fontSize);
        Assert.Equal(30, prefab.customSkinTextures.backgrounds.weekday.fontSize);
        Assert.Equal(375, Engine.gui.Find(e => e.texture == "calendar_left_arrow").rect.x);
    }

    [Fact]
    public void TestScriptStepsThroughTheGridAndDragsThePanel()
    {
        UIDraggablePanel panel = Add<UIDraggablePanel>("panel");
        UIGrid grid = Add<UIGrid>("grid");
        grid.transform.parent = panel.transform;
        grid.cellWidth = 100;
        foreach (string name in new[] { "a", "b", "c" })
            new GameObject(name).transform.parent = grid.transform;
        GameObject go = new GameObject("script");
        go.AddComponent<TestScript>().grid = grid;
        Engine.Frame();

        // Prev at the first child is expected to change nothing and write nothing.
        go.SendMessage("Prev", null, SendMessageOptions.RequireReceiver);
        Assert.Equal(string.Empty, output.ToString());
        go.SendMessage("Next", null, SendMessageOptions.RequireReceiver);
        go.SendMessage("Next", null, SendMessageOptions.RequireReceiver);
        go.SendMessage("Next", null, SendMessageOptions.RequireReceiver);
        // The third Next is already at the last child and writes no line, since the third output
        // line is the PREV one. The expected drag amounts match index / (count - 1): 2 / 2 gives 1
        // and, after Prev, 1 / 2 gives 0.5.
        Assert.Equal(1, panel.dragAmountX);
        go.SendMessage("Prev", null, SendMessageOptions.RequireReceiver);
        Assert.Equal(0.5f, panel.dragAmountX);
        string[] lines = output.ToString().Split(Environment.NewLine);
        Assert.Equal(new[] { "NEXT: b (UnityEngine.GameObject) = 1", "NEXT: c (UnityEngine.GameObject) = 2", "PREV: b (UnityEngine.GameObject) = 1" },
            new[] { lines[0], lines[1], lines[2] });
    }

    [Fact]
    public void TextMeshManagerShowsItsTextAndColorOnTheNextFrame()
    {
        GameObject go = new GameObject("text");
        TextMesh mesh = go.AddComponent<TextMesh>();
        // A Renderer is added because the assert reads go.renderer.material.color.
        go.AddComponent<Renderer>();
        TextMeshManager manager = go.AddComponent<TextMeshManager>();
        Engine.Frame();
        // Text and colour are changed between frames, and only after the next Engine.Frame are the
        // mesh text and the material colour expected to match.
        manager.SetText("Hello");
        manager.color = new Color(1, 0, 0);
        Engine.Frame();
        Assert.Equal("Hello", mesh.text);
        Assert.Equal(new Color(1, 0, 0), go.renderer.material.color);
    }

    [Fact]
    public void VisibilityDetectorForwardsOnlyNamedEvents()
    {
        TestScript receiver = Add<TestScript>("receiver");
        receiver.grid = Add<UIGrid>("grid");
        VisibilityDetector detector = Add<VisibilityDetector>("detector");
        detector.eventReceiver = receiver.gameObject;
        detector.eventCallbackVisible = "Select";
        Engine.Frame();
        detector.gameObject.SendMessage("OnBecameVisible", null, SendMessageOptions.RequireReceiver);
        // Only eventCallbackVisible is named, so OnBecameInvisible forwards nothing, and the
        // single output line is the detector's GameObject as written by the receiver.
        detector.gameObject.SendMessage("OnBecameInvisible", null, SendMessageOptions.RequireReceiver);
        Assert.Equal("detector (UnityEngine.GameObject)" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void RotateTurnsBySpeedTimesDeltaTimeUntilStopped()
    {
        Rotate rotate = Add<Rotate>("spinner");
        rotate.speed = new Vector3(60, 0, 30);
        // With the fixed deltaTime of 1/60 s, 60 frames add speed times one second: 60 degrees on
        // x and 30 on z.
        for (int i = 0; i < 60; i++)
            Engine.Frame();
        Assert.Equal(60, rotate.transform.eulerAngles.x, 3);
        Assert.Equal(30, rotate.transform.eulerAngles.z, 3);
        rotate.stop = true;
        Engine.Frame();
        // After stop is set, one more frame must leave x at 60.
        Assert.Equal(60, rotate.transform.eulerAngles.x, 3);
    }

    [Fact]
    public void ScaleiPadStretchesOnAnIPadScreenOrWhenTested()
    {
        ScaleiPad onIPad = Add<ScaleiPad>("ipad");
        Engine.Frame();
        // The default 1024 by 768 screen counts as an iPad here, so the object is stretched to
        // (28.6, 1, 43.54).
        Assert.Equal(new Vector3(28.6f, 1, 43.54f), onIPad.transform.localScale);

        Screen.width = 640;
        Screen.height = 960;
        // Only the objects added after the switch to 640 by 960 are checked; tested gets test =
        // true before its first frame and is expected to stretch anyway.
        ScaleiPad onPhone = Add<ScaleiPad>("phone");
        ScaleiPad tested = Add<ScaleiPad>("tested");
        tested.test = true;
        Engine.Frame();
        Assert.Equal(new Vector3(1, 1, 1), onPhone.transform.localScale);
        Assert.Equal(new Vector3(28.6f, 1, 43.54f), tested.transform.localScale);
    }

    [Fact]
    public void NativeAlertShowsTitleMessageAndOK()
    {
        NativeAlert.Alert("Saved", "Your quote is saved.");
        // Alert writes one console line with the title, the message and [OK], and needs no frame.
        Assert.Equal("Alert: Saved | Your quote is saved. [OK]" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void ShareManagerInitializeReplacesAndDestroysTheEarlierManager()
    {
        ShareManagerIOS first = Add<ShareManagerIOS>("first"), second = Add<ShareManagerIOS>("second");
        Engine.Frame();
        ShareManager.Initialize(first);
        // A second Initialize is expected to replace ShareManager.instance and destroy the first
        // manager's GameObject, and the new manager reports neither Facebook nor Twitter as
        // available.
        ShareManager.Initialize(second);
        Assert.Same(second, ShareManager.instance);
        Assert.True(first.gameObject == null);
        Assert.False(second.HasFacebook() || second.HasTwitter());
    }
}
