using System;

namespace BCReport
{
    public static class MyStringExtensionsToTry
    {
        /// <summary>
        /// Ordinal, case-sensitive substring test, so control characters such as BEL match
        /// whatever the culture.
        /// </summary>
        public static bool Contains(string xs, string xvalue)
        {
            return xs.IndexOf(xvalue, StringComparison.Ordinal) >= 0;
        }
    }
}
