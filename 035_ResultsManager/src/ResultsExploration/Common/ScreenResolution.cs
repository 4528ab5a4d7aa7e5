/*
 * Returns the screen's DPI along one axis as a multiple of the 96-DPI baseline, read from a
 * desktop Graphics object; for example, 144 DPI gives 1.5.
 */
using System;
using System.Drawing;

namespace ResultsExploration.Common
{
    class ScreenResolution
    {
        public enum DIR
        {
            DIR_X,
            DIR_Y
        };

        public static float GetDpiFactor(DIR dir)
        {
            // Stays 1.0 if dir matches neither case.
            float dpiScale = 1.0f;
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                switch (dir)
                {
                    case DIR.DIR_X:
                        dpiScale = graphics.DpiX / 96;
                        break;
                    case DIR.DIR_Y:
                        dpiScale = graphics.DpiY / 96;
                        break;
                }
            }
            return dpiScale;
        }
    }
}
