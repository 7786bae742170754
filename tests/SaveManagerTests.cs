/*
 * Loads a three-entry plist into SaveManager through a TextAsset. The tests check lookup by key,
 * in-order cycling, search by image and the sample data made with the G and L keys. Quotes3 sets
 * the asset before the first frame, while the search test calls GetList with no frame at all.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveManagerTests : SceneTest
{
    /// <summary>
    /// Only entry 3 carries a Fav key, written as a plist &lt;true/&gt;.
    /// </summary>
    private const string Quotes = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<plist version=""1.0"">
<dict>
<key>1</key><dict><key>Text</key><string>First quote</string><key>Author</key><string>Ann</string><key>Image</key><string>img1</string></dict>
<key>2</key><dict><key>Text</key><string>Second quote</string><key>Author</key><string>Bob</string><key>Image</key><string>img2</string></dict>
<key>3</key><dict><key>Text</key><string>Third quote</string><key>Author</key><string>Cy</string><key>Image</key><string>img3</string><key>Fav</key><true/></dict>
</dict>
</plist>";

    private SaveManager Quotes3()
    {
        SaveManager manager = Add<SaveManager>("quotes");
        manager.textAsset = new TextAsset(Quotes);
        Engine.Frame();
        return manager;
    }

    [Fact]
    public void GetListGivesThatQuotesFields()
    {
        Hashtable quote = Quotes3().GetList("2");
        Assert.Equal("Second quote", quote["Text"]);
        Assert.Equal("Bob", quote["Author"]);
        // Compared as objects, Fav must come back as a boxed bool true, not as text.
        Assert.Equal(true, Quotes3().GetList("3")["Fav"]);
    }

    [Fact]
    public void NextListWithoutRandomGoesInOrderAndWraps()
    {
        SaveManager manager = Quotes3();
        manager.random = false;
        // With random off, NextList is expected to start at entry 1 and return to it after entry
        // 3.
        Assert.Equal("First quote", manager.NextList()["Text"]);
        Assert.Equal("Second quote", manager.NextList()["Text"]);
        Assert.Equal("Third quote", manager.NextList()["Text"]);
        Assert.Equal("First quote", manager.NextList()["Text"]);
    }

    [Fact]
    public void SearchFindsTheQuoteWithThatImage()
    {
        SaveManager manager = Add<SaveManager>("quotes");
        manager.textAsset = new TextAsset(Quotes);
        manager.searchOn = true;
        manager.searchVal = "img2";
        // Key 1 holds img1, yet with searchOn the result is img2, so retVal is expected to hold
        // the image found by the search and to be logged as "retVal: img2".
        manager.GetList("1");
        Assert.Equal("img2", manager.retVal);
        Assert.Contains("retVal: img2", output.ToString());
    }

    [Fact]
    public void GeneratedSampleQuotesKeepTheirOwnTextAndLoadBack()
    {
        SaveManager manager = Add<SaveManager>("quotes");
        Engine.Frame();
        // G and L are pressed with no frame between them, and L is expected to log a load of
        // SaveFile.plist of length 5.
        Engine.Key(KeyCode.G);
        Engine.Key(KeyCode.L);
        Assert.Contains("LoadData SaveFile.plist ,len: 5", output.ToString());

        SaveManager reader = Add<SaveManager>("reader");
        // The generated file lies in Application.dataPath, the test project's Assets folder.
        reader.textAsset = new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "SaveFile.plist")));
        // Keys 2 and 1 are each checked against their own text, so every generated key must keep
        // its own quote.
        Assert.Equal("Some see a hopeless end, while others see an endless hope.", reader.GetList("2")["Text"]);
        Assert.Equal("Courage is tiny pieces of fear all glued together.", reader.GetList("1")["Text"]);
    }
}
