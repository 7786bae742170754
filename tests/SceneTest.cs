using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new scene on the default 1024 x 768 screen, with a project folder of its own
/// (Assets/ as Application.dataPath, Documents/ beside it).
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string project;
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Engine.Reset();
        Screen.width = 1024;
        Screen.height = 768;
        Application.isEditor = false;
        project = Directory.CreateTempSubdirectory("scene").FullName;
        Directory.CreateDirectory(Path.Combine(project, "Assets"));
        Directory.CreateDirectory(Path.Combine(project, "Documents"));
        Application.dataPath = Path.Combine(project, "Assets");
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(project, true);
    }

    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>The last OnGUI pass's entry of that kind and text.</summary>
    protected static GuiEntry Drawn(string kind, string text)
    {
        return Engine.gui.Find(e => e.kind == kind && e.text == text);
    }

    /// <summary>Clicks the middle of the button that the last OnGUI pass drew with that text.</summary>
    protected static void ClickButton(string text)
    {
        Rect r = Drawn("Button", text).rect;
        Engine.Click(r.x + r.width / 2, r.y + r.height / 2);
    }
}
