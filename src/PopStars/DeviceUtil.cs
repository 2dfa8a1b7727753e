/*
 * Tests whether the screen is relatively wider than a 640x960 portrait design resolution.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
    public class DeviceUtil
    {
        public DeviceUtil()
        {
        }

        public static bool IsBeyondDesignResolution()
        {
            // Compares width/height with 640/960 by cross-multiplying. A 768x1024 screen gives
            // 737280 > 655360, which returns true. A 1080x1920 screen gives 1036800 > 1228800,
            // which returns false.
            return Screen.width * 960f > Screen.height * 640f;
        }
    }
}
