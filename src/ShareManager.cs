/*
 * Base singleton for Facebook and Twitter sharing. Its virtual methods do nothing, report no
 * account or return an empty name, so subclasses can override them. Initialize destroys the
 * GameObject of any previous instance, keeps the new one across scene loads, then runs
 * InitFacebook and InitTwitter. The public delegate fields are hooks for result callbacks; nothing
 * in this class invokes them.
 */
using UnityEngine;

/// <summary>
/// Serializable lets Unity save these keys and edit them in the Inspector through the twitter
/// field.
/// </summary>
[System.Serializable]
public class TwitterShareNetwork {
	public string consumerKey;
	public string consumerSecret;
}

public class ShareManager : MonoBehaviour {
	public static ShareManager instance;

	public delegate void FacebookLoginSuccess ();
	public delegate void FacebookLogout ();
	public delegate void FacebookLoginFailed (string error);

	public delegate void FacebookPostSuccess ();
	public delegate void FacebookPostFailed (string error);

	public FacebookLoginSuccess	onFacebookLoginSuccess;
	public FacebookLoginFailed	onFacebookLoginFailed;

	public FacebookPostSuccess	onFacebookPostSuccess;
	public FacebookPostFailed	onFacebookPostFailed;
	public FacebookLogout	onFacebookLogout;

	public TwitterShareNetwork twitter;

	public delegate void TwitterLoginSuccess ();
	public delegate void TwitterLogout ();
	public delegate void TwitterLoginFailed (string error);
	
	public delegate void TwitterPostSuccess ();
	public delegate void TwitterPostFailed (string error);
	
	public TwitterLoginSuccess	onTwitterLoginSuccess;
	public TwitterLoginFailed	onTwitterLoginFailed;
	
	public TwitterPostSuccess	onTwitterPostSuccess;
	public TwitterPostFailed	onTwitterPostFailed;
	public TwitterLogout	onTwitterLogout;

	public static void Initialize (ShareManager shareManager)
	{
		if( instance != null )
		{
			// Destroy is deferred to the end of the frame, so the old object still exists while
			// the new instance initializes.
			Destroy( instance.gameObject );
		}
		instance = shareManager;
		DontDestroyOnLoad(instance.gameObject);
		instance.InitFacebook();
		instance.InitTwitter();
	}
	
	protected virtual void	InitFacebook ()
	{
		
	}

	public virtual void	LoginFacebook ()
	{
	}

	public virtual void	LogoutFacebook ()
	{
	}

	public virtual bool	HasFacebook ()
	{
		return false;
	}

	public virtual string	UsernameFacebook ()
	{
		return string.Empty;
	}

	public virtual void ShareFacebook ()
	{
	}

	public virtual void ShareFacebook (string message)
	{
	}

	public virtual void ShareFacebookImage (byte[] image, string message)
	{
	}

	protected virtual void InitTwitter ()
	{
	}

	public virtual void LoginTwitter ()
	{
	}
	
	public virtual void LogoutTwitter ()
	{
	}

	public virtual bool HasTwitter ()
	{
		return false;
	}

	public virtual string UsernameTwitter ()
	{
		return string.Empty;
	}

	public virtual void ShareTwitter (string message)
	{
	}

	/// <summary>
	/// Takes a file path, which fits the string callback of HiResScreenShots, while
	/// ShareFacebookImage takes the raw byte form.
	/// </summary>
	public virtual void ShareTwitterImage (string message, string pathToImage)
	{
	}

}
