using System.Drawing;

namespace BCReport.Properties
{
    /// <summary>
    /// The model pictures shown on the main screen, embedded from Resources/.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap BC6000 => new Bitmap(typeof(Resources), "BC6000.png");

        internal static Bitmap BC7000 => new Bitmap(typeof(Resources), "BC7000.png");

        internal static Bitmap BC8000 => new Bitmap(typeof(Resources), "BC8000.png");
    }
}
