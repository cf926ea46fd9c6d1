/*
 * Extension methods treating two doubles as equal when their absolute difference is below a given
 * margin, or below double.Epsilon.
 */
using System;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public static class MathHelper
    {
        public static bool IsEqualTo(this double a, double b, double margin)
        {
            return (System.Math.Abs(a - b) < margin);
        }

        public static bool IsEqualTo(this double a, double b)
        {
            return (System.Math.Abs(a - b) < double.Epsilon);
        }
    }
}
