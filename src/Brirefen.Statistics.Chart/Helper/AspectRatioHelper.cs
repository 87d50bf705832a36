/*
 * Caps width at four thirds of height and height at two thirds of width.
 */
using System;

namespace Brirefen.Statistics.Chart.Helper
{
    public static class AspectRatioHelper
    {
        public static AspectSize GetAspectSize(int width, int height)
        {
            // Integer division runs before the double conversion, so 1000 by 600 yields 800 by
            // 600.
            double newWidth = height * 4 / 3;
            double newHeight = width * 2 / 3;

            newHeight = Math.Min(newHeight, height);

            return new AspectSize((int)Math.Min(newWidth, width), (int)newHeight);
        }
    }
}
