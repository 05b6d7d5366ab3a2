/*
 * Wraps a System.Drawing.Color; Color gives only its Name as text, for example Red for a known
 * color.
 */
using System.Drawing;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class ColorVO
    {
        public Color ColorObject { get; set; }
        public string Color
        {
            get
            {
                return this.ColorObject.Name;
            }
        }
        public ColorVO()
        {
        }
    }
}
