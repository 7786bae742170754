/*
 * Checks the screenshot helpers by reading back the PNG files they write. It covers TakeScreenshot
 * on the K key, its TextureScale Point and Bilinear resizers, and HiResScreenShots with its
 * delayed write and DeleteFile. PngSize reads width and height from the IHDR chunk, which in every
 * PNG follows the 8-byte signature and the chunk's 4-byte length and 4-byte type.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ScreenshotTests : SceneTest
{
    /// <summary>Width and height from a PNG file's header.</summary>
    private static (int, int) PngSize(string path)
    {
        byte[] b = File.ReadAllBytes(path);
        // Width and height are big-endian 32-bit integers, at bytes 16 to 19 and 20 to 23.
        return ((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
    }

    [Fact]
    public void KCapturesEachPresetAndTheCustomSizeUnderTheirOwnNames()
    {
        TakeScreenshot shots = Add<TakeScreenshot>("shots");
        shots.iPadRetinaTall = true;
        shots.width = 300;
        shots.height = 480;
        // A file from an earlier session already holds the name iPad_Scene0.png and must stay
        // untouched. The shots are therefore expected to go to the next numbers: the iPad preset
        // to iPad_Scene1.png and the custom size to Scene2.png.
        File.WriteAllText(Path.Combine(project, "iPad_Scene0.png"), "an earlier session's shot");
        Engine.Frame();
        Engine.Key(KeyCode.K);
        Engine.Frame();
        Assert.Equal("an earlier session's shot", File.ReadAllText(Path.Combine(project, "iPad_Scene0.png")));
        Assert.Equal((768, 1024), PngSize(Path.Combine(project, "iPad_Scene1.png")));
        Assert.Equal((300, 480), PngSize(Path.Combine(project, "Scene2.png")));
    }

    [Fact]
    public void TextureScalePointAndBilinear()
    {
        Color r = new Color(1, 0, 0), g = new Color(0, 1, 0), b = new Color(0, 0, 1);
        Texture2D tex = new Texture2D(2, 2);
        tex.SetPixels(new[] { r, g, b, Color.white });
        TakeScreenshot.TextureScale.Point(tex, 4, 4);
        Assert.Equal(4, tex.width);
        Color[] p = tex.GetPixels();
        // Doubling a 2 by 2 texture repeats every pixel twice in each direction, so the first and
        // last rows of four are r r g g and b b white white.
        Assert.Equal(new[] { r, r, g, g }, p[0..4]);
        Assert.Equal(new[] { b, b, Color.white, Color.white }, p[12..16]);

        tex = new Texture2D(2, 2);
        tex.SetPixels(new[] { Color.black, Color.white, Color.black, Color.white });
        TakeScreenshot.TextureScale.Bilinear(tex, 4, 2);
        Assert.Equal(2, tex.height);
        // The red values step by a quarter, which fits source positions i × (2 − 1) / 4
        // interpolated between black and white.
        Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }, Array.ConvertAll(tex.GetPixels()[0..4], c => c.r));
    }

    [Fact]
    public void AHiResShotIsWrittenToDocumentsTwoFramesLaterAndDeleted()
    {
        HiResScreenShots shots = Add<HiResScreenShots>("shots");
        shots.resWidth = 40;
        shots.resHeight = 30;
        Engine.Frame();
        string written = null;
        shots.TakeHiResShot(path => written = path);
        Engine.Frame();
        // One frame after the request nothing has been written yet; the callback is expected only
        // on the second frame.
        Assert.Null(written);
        Engine.Frame();
        Assert.Equal(Path.Combine(project, "Documents") + "/tempScreenShot.png", written);
        Assert.Equal((40, 30), PngSize(written));

        shots.DeleteFile();
        Assert.False(File.Exists(written));
    }
}
