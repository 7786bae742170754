/*
 * Forwards this object's visibility changes to a receiver by method name, passing its own
 * GameObject. A callback is skipped if the receiver is null or its name is empty, and a missing
 * method raises no error.
 */
using UnityEngine;

public class VisibilityDetector : MonoBehaviour
{
	public GameObject eventReceiver;
	public string eventCallbackVisible;
	public string eventCallbackInvisible;

	void OnBecameVisible()
	{
		if(eventReceiver != null && !string.IsNullOrEmpty(eventCallbackVisible))
		{
			eventReceiver.SendMessage(eventCallbackVisible, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnBecameInvisible()
	{
		if(eventReceiver != null && !string.IsNullOrEmpty(eventCallbackInvisible))
		{
			eventReceiver.SendMessage(eventCallbackInvisible, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

}
