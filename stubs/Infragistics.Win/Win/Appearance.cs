// Stand-in for Infragistics.Win.Appearance / AppearanceBase (Infragistics Windows Forms): holds the
// look values (colours, image, alignment...) a screen sets, without painting them.
using System.Drawing;

namespace Infragistics.Win
{
    public abstract class AppearanceBase
    {
    }

    public class Appearance : AppearanceBase
    {
        public Appearance() { }
        public Appearance(string key) { Key = key; }
        public string Key { get; set; }
    }
}
