using UnityEngine;

public static class Utils {

    /// <summary>
    /// Maps an x of the 800x480 layout to the current screen, as SmoothFollowOld.getX does.
    /// </summary>
    public static float getX(float valX) {
        return valX / 800 * Screen.width;
    }
}
