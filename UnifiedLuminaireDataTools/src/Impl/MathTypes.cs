/*
 * Holds a colour as a 24-bit int, so ToInt32 returns only the 0xRRGGBB bits.
 */
using UnifiedLuminaireDataTools.Abstract.MathTypes;

namespace UnifiedLuminaireDataTools.Impl.MathTypes
{
    public class RgbColor : IRgbColor
    {
        private int _rgb;

        public RgbColor()
        {
        }

        public RgbColor(int rgb)
        {
            Load(rgb);
        }

        public int ToInt32() => _rgb;

        public void Load(int rgb)
        {
            // For example, 0x7F112233 loads as 0x112233; without a Load the value stays 0.
            _rgb = rgb & 0xFFFFFF;
        }
    }
}
