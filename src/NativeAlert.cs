/*
 * Shows a native Android alert with a single OK button.
 */
using UnityEngine;

public class NativeAlert
{
	public static void Alert (string title, string message)
	{
		EtceteraAndroid.showAlert(title, message, "OK");
	}
}
