/*
 * Captures a PNG of resWidth by resHeight pixels showing only the layers in cullingMask.
 * TakeHiResShot only sets a flag. The next LateUpdate adds an orthographic Camera to this
 * GameObject, and the one after renders into a RenderTexture, copies the pixels into a Texture2D,
 * encodes them and writes the file into a Documents folder derived from Application.dataPath. The
 * path callback then gets the file name and the byte callback gets the bytes, and each is cleared
 * after one call.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Takes high resolution images from within the game.
/// </summary>
public class HiResScreenShots : MonoBehaviour
{

	public int			resWidth		= 2550; 
	public int			resHeight		= 3300;
	private bool		takeHiResShot	= false;
	
	private	System.Action<string>	onScreenShotReady;
	private	System.Action<byte[]>	onScreenShotReadyBytes;

	public LayerMask cullingMask;
	private Camera tempCamera;

	/// <summary>
	/// Only one path callback is kept, so a second request before capture replaces the first; a
	/// path callback and a byte callback can both be pending, and both fire.
	/// </summary>
	public void TakeHiResShot (System.Action<string> onScreenShotReady)
	{
		this.takeHiResShot = true;
		this.onScreenShotReady = onScreenShotReady;
	}

	public void TakeHiResShot (System.Action<byte[]> onScreenShotReady)
	{
		this.takeHiResShot = true;
		this.onScreenShotReadyBytes = onScreenShotReady;
	}

	public void DeleteFile() {
		// Example: a data path of "/x/App/Data" loses its last five characters to become "/x/App",
		// and cutting at the last slash gives "/x/Documents".
		string newPath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		newPath = newPath.Substring(0, newPath.LastIndexOf('/')) + "/Documents";
		
		
		string filename 	= 	newPath + "/tempScreenShot.png";
		File.Delete (filename);
		Debug.Log ("Delete: " + filename);
		
	}


	void LateUpdate() 
	{
		// Attach a temporary camera
		if (this.takeHiResShot) {
			this.tempCamera = this.gameObject.AddComponent< Camera >();
			this.tempCamera.cullingMask = cullingMask;
			this.tempCamera.orthographic = true; 
			this.tempCamera.orthographicSize = 1f;
			this.tempCamera.nearClipPlane = -2f;
			this.tempCamera.farClipPlane = 2f;
			this.tempCamera.clearFlags = CameraClearFlags.SolidColor;
			// Clearing the flag lets the next frame reach the capture branch, one frame after the
			// camera was added.
			takeHiResShot = false; 
			
		}
		// Take the screenshot
		else if (this.tempCamera != null) {
			RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
			this.tempCamera.targetTexture = rt;
			Texture2D screenShot = new Texture2D( resWidth, resHeight, TextureFormat.RGB24, false );
			this.tempCamera.Render();
			// ReadPixels copies from the active RenderTexture, so rt must be made active before
			// it.
			RenderTexture.active = rt;
			screenShot.ReadPixels( new Rect(0, 0, resWidth, resHeight), 0, 0);
			this.tempCamera.targetTexture = null;
			RenderTexture.active = null;
			Object.Destroy( rt );
			Object.Destroy( this.tempCamera );
			// Encode texture into PNG
			byte[]	bytes = screenShot.EncodeToPNG();
			Object.Destroy( screenShot );


			string newPath = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			newPath = newPath.Substring(0, newPath.LastIndexOf('/')) + "/Documents";


			string filename 	= 	newPath + "/tempScreenShot.png";
			File.WriteAllBytes( filename, bytes);
			Debug.Log (string.Format("Took screenshot to: {0}", filename));
			takeHiResShot = false;
			
			if( this.onScreenShotReady != null )
			{
				this.onScreenShotReady( filename );
				this.onScreenShotReady = null;
			}

			if( this.onScreenShotReadyBytes != null )
			{
				this.onScreenShotReadyBytes( bytes );
				this.onScreenShotReadyBytes = null;
			}
		}

	}

}
