/*
 * Holds server root URLs and page names. urlRoot picks the development root when isDebug is set,
 * and the production root otherwise.
 */
using UnityEngine;

public class WWWHelper : MonoBehaviour
{
	public delegate void PageLoaded(WWW www);
	
	public static WWWHelper instance;
	// pages to load
	const string fileAccount = "account.php";
	const string fileHighscores = "highscores.php";

	// GLOBAL SETTINGS
	public string urlRootProduction;
	public string urlRootDevelopment;
	public bool isDebug = false;

	string urlRoot
	{
		get { return isDebug ? urlRootDevelopment : urlRootProduction; }
	}

}
