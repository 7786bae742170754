/*
 * Runs XmlGenerator over a small input with the textTemplate and textBody resources, then reads
 * the data.plist.xml it leaves in Application.dataPath back through SaveManager. In plain-text
 * mode, quotes are separated by blank lines, with the author on a line starting with '*'.
 * Otherwise each line is Author|Text with an optional third field for the image.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class XmlGeneratorTests : SceneTest
{
    /// <summary>Runs XmlGenerator on the input and reads its plist back through SaveManager.</summary>
    private static SaveManager Generate(string input, bool plainText)
    {
        XmlGenerator generator = Add<XmlGenerator>("generator");
        generator.textInput = new TextAsset(input);
        generator.textTemplate = (TextAsset)Resources.Load("textTemplate");
        generator.textBody = (TextAsset)Resources.Load("textBody");
        generator.plainTextParse = plainText;
        // The inputs here use \n line breaks, the same as the crlf set here.
        generator.crlf = "\n";
        Engine.Frame();

        SaveManager manager = Add<SaveManager>("quotes");
        manager.textAsset = new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "data.plist.xml")));
        return manager;
    }

    [Fact]
    public void PlainTextQuotesWithTheirAuthors()
    {
        SaveManager manager = Generate("Quote one\n*Ann\n\nQuote two\n*Bob\n", true);
        Assert.Equal("Quote one", manager.GetList("1")["Text"]);
        // The author is expected back with " - " in front of the name given after '*'.
        Assert.Equal(" - Ann", manager.GetList("1")["Author"]);
        Assert.Equal("Quote two", manager.GetList("2")["Text"]);
        // The input holds only two quotes, so key 3 gives null.
        Assert.Null(manager.GetList("3"));
    }

    [Fact]
    public void CsvLinesWithAndWithoutAnImage()
    {
        SaveManager manager = Generate("Ann|First quote|img1\nBob|Second quote\n", false);
        Assert.Equal("First quote", manager.GetList("1")["Text"]);
        Assert.Equal("img1", manager.GetList("1")["Image"]);
        Assert.Equal("Bob", manager.GetList("2")["Author"]);
        // A line without an image field is expected to get an empty Image string rather than no
        // key.
        Assert.Equal(string.Empty, manager.GetList("2")["Image"]);
    }
}
