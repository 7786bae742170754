/*
 * Subclass of ShareManager adding a message label and an empty Awake.
 */
using UnityEngine;

public class ShareManagerIOS : ShareManager
{
	public UILabel msgLabel;

	void Awake()
	{
	}
}
