/*
 * Runs ShareManagerAll against a local link service. ShortenerFixture starts the service once for
 * the class on a free loopback port, and each test builds the scene the manager uses. Buttons and
 * status icons are GameObjects whose renderer.enabled shows which icon is visible. Both the
 * connection check and PostURL point at the service, so a test can break one of them by pointing
 * it at a fresh port where nothing listens. Wait advances simulated time at 60 frames per second.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The link service's replacement (stubs/Shortener), started once on a free port.</summary>
public class ShortenerFixture
{
    public readonly string url;

    public ShortenerFixture()
    {
        url = "http://127.0.0.1:" + FreePort() + "/";
        // The port is passed as Program.Main's only argument, and the thread is a background
        // thread, so it does not keep the test process alive.
        new Thread(() => Program.Main(new[] { new System.Uri(url).Port.ToString() })) { IsBackground = true }.Start();
        // Polls up to 100 times, 100 ms apart (about ten seconds), until a request to the service
        // comes back without an error.
        for (int i = 0; i < 100 && new WWW(url).error != null; i++)
            Thread.Sleep(100);
    }

    public static int FreePort()
    {
        // Port 0 lets the system choose an unused port, and the listener is stopped at once so the
        // caller can use it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

public class ShareManagerAllTests : SceneTest, IClassFixture<ShortenerFixture>
{
    private const string Quote = "Courage is tiny pieces of fear all glued together.";
    private readonly ShareManagerAll share;
    private readonly ShortenerFixture shortener;

    private static GameObject Icon(string name, bool button = false)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Renderer>();
        // Every icon gets a Renderer for its visibility, but only buttons get a Collider, which
        // the Facebook test expects disabled after posting.
        if (button)
            go.AddComponent<Collider>();
        return go;
    }

    /// <summary>The scene that ShareManagerAll names, with the connection check on the shortener.</summary>
    public ShareManagerAllTests(ShortenerFixture shortener)
    {
        this.shortener = shortener;
        share = Add<ShareManagerAll>("share");
        share.screenShots = share.gameObject.AddComponent<HiResScreenShots>();
        share.screenShots.resWidth = 64;
        share.screenShots.resHeight = 48;
        share.postURL = share.gameObject.AddComponent<PostURL>();
        share.postURL.url = shortener.url;
        share.msgLabel = share.gameObject.AddComponent<UILabel>();
        share.msgLabel.text = Quote;
        share.facebookButton = Icon("facebook", true);
        share.twitterButton = Icon("twitter", true);
        share.facebookLoading = Icon("facebookLoading");
        share.twitterLoading = Icon("twitterLoading");
        share.facebookError = Icon("facebookError");
        share.twitterError = Icon("twitterError");
        share.facebookSuccess = Icon("facebookSuccess");
        share.twitterSuccess = Icon("twitterSuccess");
        share.internetCheckUrl = shortener.url;
        // twitterLoading starts visible so the first test can see the manager hide it during
        // setup.
        share.twitterLoading.renderer.enabled = true;
        Engine.Frame();
    }

    private static void Wait(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
            Engine.Frame();
    }

    [Fact]
    public void TheTweetFitsSignMessageAndUrlIn140()
    {
        Assert.False(share.twitterLoading.renderer.enabled);
        Assert.Equal("@NelsonMandela " + Quote + " http://twit.mx", share.MsgTwitter());

        share.msgLabel.text = new string('a', 200);
        string tweet = share.MsgTwitter();
        Assert.Equal(139, tweet.Length);
        Assert.Equal("@NelsonMandela " + new string('a', 109) + " http://twit.mx", tweet);
    }

    [Fact]
    public void TheTweetIsPostedWithTheLinkTheServiceGives()
    {
        share.PostImageToTwitterExternal();
        Assert.True(share.twitterLoading.renderer.enabled);
        // Wait(6) runs 360 frames, six simulated seconds. By then share.url must hold a link from
        // the service, and the posted status must use it in place of the placeholder.
        Wait(6);
        Assert.StartsWith(shortener.url, share.url);
        Assert.Contains("Twitter: status \"@NelsonMandela " + Quote + " " + share.url + "\"", output.ToString());
        Assert.True(share.twitterSuccess.renderer.enabled);
        Assert.False(share.twitterLoading.renderer.enabled);
    }

    [Fact]
    public void NoConnectionAfterFourChecksEndsInTheErrorIcon()
    {
        // Nothing listens on this fresh port, so every connection check fails. After 10 simulated
        // seconds the error icon is expected and attepts is back to 0.
        share.internetCheckUrl = "http://127.0.0.1:" + ShortenerFixture.FreePort() + "/";
        share.PostImageToTwitterExternal();
        Wait(10);
        Assert.True(share.twitterError.renderer.enabled);
        Assert.False(share.twitterLoading.renderer.enabled);
        Assert.Equal(0, share.attepts);
    }

    [Fact]
    public void TheFacebookPostAsksForPermissionsAndEndsInSuccess()
    {
        share.PostImageToFacebookExternal();
        // The Facebook path is expected to finish within 12 frames. By then the collider is
        // disabled and the temporary screenshot in Documents is deleted.
        Wait(0.2f);
        Assert.Contains("Facebook: posted an image of", output.ToString());
        Assert.Contains("with \"" + Quote + " http://twit.mx\"", output.ToString());
        Assert.True(share.facebookSuccess.renderer.enabled);
        Assert.False(share.facebookLoading.renderer.enabled);
        Assert.False(share.facebookButton.GetComponent<Collider>().enabled);
        Assert.False(File.Exists(Path.Combine(project, "Documents", "tempScreenShot.png")));
    }

    [Fact]
    public void ALinkServiceThatDoesNotAnswerEndsInTheErrorIcon()
    {
        // Only the link service is unreachable here, while the connection check still succeeds.
        // The error icon is expected after 9 simulated seconds but not after 7, and no status may
        // be posted.
        share.postURL.url = "http://127.0.0.1:" + ShortenerFixture.FreePort() + "/";
        share.PostImageToTwitterExternal();
        Wait(7);
        Assert.False(share.twitterError.renderer.enabled);
        Wait(2);
        Assert.True(share.twitterError.renderer.enabled);
        Assert.False(share.twitterLoading.renderer.enabled);
        Assert.DoesNotContain("Twitter: status", output.ToString());
    }
}
