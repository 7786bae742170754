/*
 * Posts a message to Facebook or Twitter from UI buttons and shows a loading, success or error
 * indicator for each service. On the Facebook path, the label text plus url is posted with a
 * screenshot once the session has publish permissions. If those permissions are missing, they are
 * requested and the method runs again from the plugin's event. On the Twitter path, a connectivity
 * probe and a poll start together and share isInternet and attepts. Once a connection is reported,
 * the message goes to postURL, its reply replaces url, and the rebuilt text is posted as a status,
 * after a login if needed. Plugin event handlers are added just before each request and removed in
 * the callbacks.
 */
using UnityEngine;
using System.Collections; 
using System.IO;
using Prime31;
using System.Collections.Generic;
using System;

public class ShareManagerAll : MonoBehaviour
{
	/// <summary>
	/// Captures the screenshot: it hands a file path to the Facebook callback and bytes to the
	/// Twitter callback, and its file is deleted after either success.
	/// </summary>
	public HiResScreenShots screenShots;
	public UILabel msgLabel;
	/// <summary>
	/// After a success the button is faded to half opacity and its collider disabled;
	/// SocialStatusHideAll restores both.
	/// </summary>
	public GameObject facebookButton;
	public GameObject twitterButton ;
	/// <summary>
	/// Loading, error and success indicators are shown and hidden through renderer.enabled only.
	/// </summary>
	public GameObject facebookLoading;
	public GameObject twitterLoading;
	public GameObject facebookError;
	public GameObject twitterError;
	public GameObject facebookSuccess;
	public GameObject twitterSuccess;
	
	public string twitterConsumerKey = string.Empty;
	public string twitterConsumerSecret = string.Empty;
	public static string screenshotFilename = "someScreenshot.png";
	/// <summary>
	/// PostMsg receives the message; text is polled until it is non-empty, and response then
	/// replaces url.
	/// </summary>
	public PostURL postURL;
	
	/// <summary>
	/// Shared between the builders and the senders: MsgFacebook or MsgTwitter must fill it before
	/// any post call reads it.
	/// </summary>
	private string msgText;
	private string _userId;
	private bool _canUserUseFacebookComposer;
	private bool _hasPublishPermission;
	private bool _hasPublishActions;
	
	
	public TestConnection testConnection;
	public bool isInternet = false;
	/// <summary>
	/// Delay used both by CheckInternet's retries and by the two polling coroutines.
	/// </summary>
	public int retryInSec = 2;
	// The address CheckInternet asks.
	public string internetCheckUrl = "http://www.google.com";
	/// <summary>
	/// Shared counter: CheckInternet raises it on each failure, and PostTwitterInternetCheck reads
	/// and resets it.
	/// </summary>
	public int attepts = 0;
	/// <summary>
	/// Counts waits in PostImageToTwitterTimer, so the fourth empty check fails.
	/// </summary>
	public int atteptsTwitter = 0;
	
	private string errorMsg;
	
	public string twitSign = "@NelsonMandela";
	/// <summary>
	/// Appended to both messages; PostImageToTwitterAfter overwrites it with postURL.response, so
	/// later Facebook messages carry that value.
	/// </summary>
	public string url = "http://twit.mx";
	public string appUrl = "<a href='NelsonMandelaQuotes'>NelsonMandelaQuotes</a>";
	
	void Awake()
	{
		// Starts with every indicator hidden and both buttons opaque and clickable.
		SocialStatusHideAll();
	}
	
	/// <summary>
	/// Probes connectivity and sets isInternet; on failure it restarts itself after retryInSec, up
	/// to three further tries, and a success resets the counter. When the last try fails the
	/// counter passes 3, which tells PostTwitterInternetCheck to give up.
	/// </summary>
	IEnumerator CheckInternet()
	{
		WWW internet = new WWW(internetCheckUrl);
		yield return internet;
		
		if(internet.error != null)
		{
			isInternet = false;
			
			if(attepts < 3)
			{
				yield return new WaitForSeconds(retryInSec);
				StartCoroutine(CheckInternet());
			}
			attepts ++;
		}
		else
		{
			isInternet = true;
			attepts = 0;
		}
	}
	
	#region Facebook
	void PostImageToFacebook()
	{	
		// The method can be entered from either event, so both subscriptions are dropped first and
		// each trigger runs it once.
		FacebookManager.sessionOpenedEvent -= PostImageToFacebook;
		FacebookManager.reauthorizationSucceededEvent -= PostImageToFacebook;
		
		Debug.Log("Session is valid");
		// The session's permissions; without the publish ones they are asked for, and this runs
		// again once they are granted.
		List<object> l = FacebookAndroid.getSessionPermissions();
		// Missing either permission is enough to request both again.
		if( !l.Contains( "publish_actions" ) || !l.Contains( "publish_stream" ) )
		{
			Debug.Log("Permissions required");
			FacebookManager.reauthorizationSucceededEvent += PostImageToFacebook;
			FacebookAndroid.reauthorizeWithPublishPermissions(new string[] { "publish_actions", "publish_stream" });
		}
		else
		{
			Debug.Log("Has required permissions");
			// The graph reply and its error are not inspected; the callback only starts the
			// screenshot.
			Facebook.instance.graphRequest("me", HTTPVerb.GET, (error, obj) =>
			{
				this.screenShots.TakeHiResShot(OnFaceBookImageReady);
			});
		}
	}
	
	void OnFaceBookImageReady(string filepath)
	{
		// The whole screenshot file is read into memory and sent with the msgText built earlier by
		// MsgFacebook.
		Facebook.instance.postImage(File.ReadAllBytes(filepath), msgText, OnFacebookPostComplete);
	}
	
	void OnFacebookPostComplete(string error, object obj)
	{
		// A null or empty error string counts as success.
		if (string.IsNullOrEmpty(error))
		{
			Debug.Log("Post to facebook complete with no error");
			FacebookSuccess();
		}
		else
		{
			Debug.Log("Post to facebook failed with error: " + error);
			FacebookFailed();
		}
	}
	
	#endregion
	
	#region Twitter
	
	/// <summary>
	/// The user argument is ignored; this overload only forwards to the parameterless post.
	/// </summary>
	void PostImageToTwitter(string user)
	{		
		PostImageToTwitter();

	}

	#endregion
	
	#region Facebook
	
	public void PostImageToFacebookExternal()
	{
		FacebookLoading();
		
		MsgFacebook();
		Debug.Log("PostImageToFacebookExternal: "+msgText);
		PostImageToFacebook();
	}
	
	public string MsgFacebook()  
	{
		msgText = msgLabel.text;
		msgText = msgText+" "+url;
		return msgText;
	}
	
	#endregion
		
	#region Twitter
	/// <summary>
	/// Trims the label so that sign, message, url and the three added characters fit in 140.
	/// Example: url 14 and sign 14 give len 31, so a 200-character quote is cut to 109. If len
	/// exceeds 140, keptLength is negative and Substring throws.
	/// </summary>
	public string MsgTwitter()
	{
		
		msgText = msgLabel.text;
		
		int msglen = msgText.Length ;
		Debug.Log("Msg: "+msgText+", len: "+msglen);
		
		int len = url.Length + twitSign.Length +3;
		int keptLength;
		
		// Short messages are kept whole, so Substring then copies the full text.
		if((msglen + len) > 140) //check too long msg
		{
			keptLength = 140 - len;
		}
		else
		{
			keptLength = msglen;
		}
		
		msgText = msgText.Substring(0,keptLength);
		
		msgText = twitSign+" "+msgText+" "+url;
		
		return msgText;
	}
	
	public void PostImageToTwitterExternal()
	{
		TwitterLoading();
		
		// Both start in the same frame, so the poll normally sees isInternet false and waits at
		// least once. A true value left from an earlier run lets it proceed at once.
		StartCoroutine(	CheckInternet());
		StartCoroutine(	PostTwitterInternetCheck());
	}
	
	/// <summary>
	/// Polls isInternet every retryInSec until CheckInternet reports a connection, or shows the
	/// failure state and resets the counter once CheckInternet has given up.
	/// </summary>
	IEnumerator PostTwitterInternetCheck()
	{
		if(!isInternet)
		{
			// The counter exceeds 3 only after CheckInternet's fourth failure. Resetting it lets
			// the next tap start from zero.
			if(attepts > 3)
			{
				attepts = 0;
				TwitterFailed();
				yield break;
			}
			
			print("faild to connect to internet, trying after 2 seconds.") ;
			yield return new WaitForSeconds(retryInSec);
			// Each retry is a fresh coroutine, and this one ends after starting it.
			StartCoroutine(PostTwitterInternetCheck());		
		}
		else
		{
			MsgTwitter();
			postURL.PostMsg(msgText);
			StartCoroutine(PostImageToTwitterTimer());
		}
	}
	
	IEnumerator PostImageToTwitterTimer()
	{
		// Empty text means postURL has no reply yet; with retryInSec 2, checks happen at 0, 2, 4
		// and 6 seconds, and the last one fails.
		if(postURL.text.Length == 0)
		{
			if(atteptsTwitter == 3)
			{
				atteptsTwitter = 0;
				TwitterFailed();
				yield break;
			}
			
			print("faild to connect to internet, trying after 2 seconds.") ;
			yield return new WaitForSeconds(retryInSec);
			atteptsTwitter ++;
			StartCoroutine(PostImageToTwitterTimer());		
		}
		else
		{
			print("connected to internet");
			atteptsTwitter = 0;
			
			PostImageToTwitterAfter();
		}
	}
	
	public void PostImageToTwitterAfter()
	{
		// The message is rebuilt after url changes, so trimming uses the new url length.
		url = postURL.response;
		MsgTwitter();
		
		iTween.FadeTo(twitterLoading, 0.5f, 0.5f);
		PostImageToTwitter();
	}
	
	private void PostImageToTwitter()
	{
		Debug.Log("PostImageToTwitter");
		
		// In the editor, the login branch is skipped and the screenshot callback path runs
		// instead.
		if(UnityEngine.Application.isEditor)
		{
			this.screenShots.TakeHiResShot(OnTwitterImageReady);
		}
		else
		{
			// Removed before it may be added again, so one login never runs this twice.
			TwitterManager.loginSucceededEvent -= PostImageToTwitter;
			if(TwitterAndroid.isLoggedIn())
			{
				TwitterManager.requestDidFinishEvent += OnTwitterPostSucceeded;
				TwitterManager.requestDidFailEvent += OnTwitterPostFailed;
				TwitterAndroid.postStatusUpdate(msgText);
			}
			else
			{
				TwitterAndroid.showLoginDialog();
				// After login, this method runs again and takes the logged-in branch.
				TwitterManager.loginSucceededEvent += PostImageToTwitter;
			}
			
			
		}
		
		
	}
	
	void OnTwitterImageReady(byte[] bytes)
	{
		// Success is shown right after submitting; the subscribed handlers react again when the
		// request ends.
		MsgTwitter();
		TwitterAndroid.postStatusUpdate(msgText);
		Debug.Log("Twitter post submitted");
		TwitterManager.requestDidFinishEvent += OnTwitterPostSucceeded;
		TwitterManager.requestDidFailEvent += OnTwitterPostFailed;
		TwitterSuccess();
	}
	
	void OnTwitterPostSucceeded(object obj)
	{
		// Both handlers are removed on either outcome, so the next post starts with none attached.
		TwitterManager.requestDidFinishEvent -= OnTwitterPostSucceeded;
		TwitterManager.requestDidFailEvent -= OnTwitterPostFailed;
		TwitterSuccess();
	}
	
	void OnTwitterPostFailed(string error)
	{
		TwitterManager.requestDidFailEvent -= OnTwitterPostFailed;
		TwitterManager.requestDidFinishEvent -= OnTwitterPostSucceeded;
		TwitterFailed();
	}	
	#endregion
	//behavior
	public void SocialStatusHideAll()
	{
		
		// Hides all six indicators, sets both buttons to full opacity with zero fade time, and
		// re-enables their colliders.
		twitterSuccess.renderer.enabled  = false;
		twitterError.renderer.enabled  = false;
		facebookSuccess.renderer.enabled  = false;
		facebookError.renderer.enabled  = false;
		
		twitterLoading.renderer.enabled  = false;
		facebookLoading.renderer.enabled  = false;
		
		iTween.FadeTo(facebookButton, 1f, 0.0f);
		facebookButton.renderer.collider.enabled = true;
		iTween.FadeTo(twitterButton, 1f, 0.0f);
		twitterButton.renderer.collider.enabled = true;
		
	}
	void TwitterSuccess()
	{
		twitterSuccess.renderer.enabled  = true;
		twitterError.renderer.enabled  = false;
		twitterLoading.renderer.enabled  = false;
		iTween.FadeTo(twitterButton, 0.5f, 0.5f);
		twitterButton.renderer.collider.enabled = false;
		// The success mark fades out over one second, and the screenshot file is removed.
		iTween.FadeTo(twitterSuccess, 0.0f, 1.0f);
		screenShots.DeleteFile();
	}
	
	void TwitterFailed()
	{
		twitterLoading.renderer.enabled  = false;
		twitterSuccess.renderer.enabled  = false;
		twitterError.renderer.enabled  = true;
	}
	
	void TwitterLoading()
	{
		// Only the loading object is null-checked; the others are dereferenced directly.
		if(twitterLoading)
		{
			twitterLoading.renderer.enabled  = true;
		}
		
		twitterSuccess.renderer.enabled  = false;
		twitterError.renderer.enabled  = false;
	}
	
	void FacebookSuccess()
	{
		
		
		facebookSuccess.renderer.enabled  = true;
		facebookError.renderer.enabled  = false;
		facebookLoading.renderer.enabled  = false;
		iTween.FadeTo(facebookButton, 0.5f, 0.5f);
		facebookButton.renderer.collider.enabled = false;
		
		iTween.FadeTo(facebookSuccess, 0.0f, 1.0f);
		screenShots.DeleteFile();
	}
	
	void FacebookFailed()
	{
		
		facebookLoading.renderer.enabled  = false;
		facebookSuccess.renderer.enabled  = false;
		facebookError.renderer.enabled  = true;
		
	}
	
	void FacebookLoading()
	{
		if(facebookLoading)
		{
			facebookLoading.renderer.enabled  = true;
		}
		
		facebookSuccess.renderer.enabled  = false;
		facebookError.renderer.enabled  = false;
	}
}
