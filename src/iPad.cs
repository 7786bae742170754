using UnityEngine;

/// <summary>
/// Read from the screen at each use: a retina iPad has an iPad's 4:3 screen whose longer side is
/// 2048 pixels or more.
/// </summary>
public class iPad
{
    private static readonly iPad instance = new iPad();

    public static iPad Instance()
    {
        return instance;
    }

    public bool isiRetina
    {
        get
        {
            return iPadRetina.isiPad && System.Math.Max(Screen.width, Screen.height) >= 2048;
        }
    }
}
