using UnityEngine;

public class iPadRetina
{
    /// <summary>
    /// An iPad's screen is 4:3, held either way.
    /// </summary>
    public static bool isiPad
    {
        get
        {
            int longSide = System.Math.Max(Screen.width, Screen.height);
            int shortSide = System.Math.Min(Screen.width, Screen.height);
            return longSide * 3 == shortSide * 4;
        }
    }
}
