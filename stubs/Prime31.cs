// Stand-in for the Prime31 Facebook, Twitter and Etcetera plug-ins, sign-in services that are not
// rebuilt here. Answers and events come on a later frame, as the plug-ins' callbacks do.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb { GET }

    public class Facebook
    {
        public static readonly Facebook instance = new Facebook();

        public void graphRequest(string graphPath, HTTPVerb verb, Action<string, object> completionHandler)
        {
            // Returns no error and a table holding only id equal to graphPath, rather than an
            // answer from the Graph API.
            Engine.Later(() => completionHandler(null, new Dictionary<string, object> { { "id", graphPath } }));
        }

        public void postImage(byte[] image, string message, Action<string, object> completionHandler)
        {
            // Prints the post rather than sending it to Facebook, then reports success.
            Console.WriteLine("Facebook: posted an image of " + image.Length + " bytes with \"" + message + "\"");
            Engine.Later(() => completionHandler(null, null));
        }
    }
}

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;
    public static event Action reauthorizationSucceededEvent;

    internal static void ReauthorizationSucceeded()
    {
        if (reauthorizationSucceededEvent != null)
            reauthorizationSucceededEvent();
    }
}

public static class FacebookAndroid
{
    private static readonly List<object> permissions = new List<object>();

    public static List<object> getSessionPermissions() { return new List<object>(permissions); }

    /// <summary>Grants them and raises reauthorizationSucceededEvent on a later frame.</summary>
    public static void reauthorizeWithPublishPermissions(string[] publishPermissions)
    {
        Engine.Later(() =>
        {
            permissions.AddRange(publishPermissions);
            FacebookManager.ReauthorizationSucceeded();
        });
    }
}

public static class TwitterManager
{
    public static event Action<string> loginSucceededEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;

    internal static void LoginSucceeded(string user)
    {
        if (loginSucceededEvent != null)
            loginSucceededEvent(user);
    }

    internal static void RequestDidFinish(object result)
    {
        if (requestDidFinishEvent != null)
            requestDidFinishEvent(result);
    }
}

public static class TwitterAndroid
{
    private static bool loggedIn;

    public static bool isLoggedIn() { return loggedIn; }

    /// <summary>Logs in and raises loginSucceededEvent with a user name on a later frame.</summary>
    public static void showLoginDialog()
    {
        // No dialog appears, and login always succeeds as player.
        Engine.Later(() =>
        {
            loggedIn = true;
            TwitterManager.LoginSucceeded("player");
        });
    }

    public static void postStatusUpdate(string status)
    {
        Console.WriteLine("Twitter: status \"" + status + "\"");
        Engine.Later(() => TwitterManager.RequestDidFinish(status));
    }
}

public static class EtceteraAndroid
{
    public static void showAlert(string title, string message, string positiveButton)
    {
        // Prints the alert rather than showing an Android dialog.
        Console.WriteLine("Alert: " + title + " | " + message + " [" + positiveButton + "]");
    }
}
