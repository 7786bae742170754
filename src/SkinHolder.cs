using UnityEngine;

/// <summary>
/// The asset Skins/NAME/SkinData that CalendarPrefab loads for a built-in skin.
/// </summary>
public class SkinHolder : ScriptableObject
{
    public SkinTextures skinData;
}
