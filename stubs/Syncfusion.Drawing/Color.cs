// Stand-in for Syncfusion.Drawing.Color (Syncfusion's portable colour struct, used by XlsIO and Pdf).
namespace Syncfusion.Drawing
{
    public readonly struct Color
    {
        private readonly int _argb;

        private Color(int argb)
        {
            _argb = argb;
        }

        public byte A => (byte)((_argb >> 24) & 0xFF);
        public byte R => (byte)((_argb >> 16) & 0xFF);
        public byte G => (byte)((_argb >> 8) & 0xFF);
        public byte B => (byte)(_argb & 0xFF);

        public static Color Black => FromArgb(255, 0, 0, 0);
        public static Color White => FromArgb(255, 255, 255, 255);
        public static Color Yellow => FromArgb(255, 255, 255, 0);
        public static Color Orange => FromArgb(255, 255, 165, 0);

        public static Color FromArgb(int argb) => new Color(argb);

        public static Color FromArgb(int alpha, int red, int green, int blue) =>
            new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF));

        public static Color FromArgb(int red, int green, int blue) => FromArgb(255, red, green, blue);

        public int ToArgb() => _argb;

        public static implicit operator System.Drawing.Color(Color color) => System.Drawing.Color.FromArgb(color._argb);

        public static implicit operator Color(System.Drawing.Color color) => new Color(color.ToArgb());
    }
}
