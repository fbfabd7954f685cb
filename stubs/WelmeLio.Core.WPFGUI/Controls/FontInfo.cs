// Stand-in for the vendor framework WelmeLio.Core.WPFGUI (not available): a font description.
using System.Windows;
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.FontManagment.Model
{
    public class FontInfo
    {
        public FontInfo(string familyName)
        {
            Family = new FontFamily(familyName);
        }

        public FontFamily Family { get; set; }

        public double Size { get; set; } = 12.0;

        public FontStyle Style { get; set; } = FontStyles.Normal;

        public FontWeight Weight { get; set; } = FontWeights.Normal;
    }
}
