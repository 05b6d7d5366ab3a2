/*
 * Holds a display name, a string value and an optional list of strings, and serves as the base for
 * ComplexElementValueVO. ListValues is created on first read. The virtual Clone lets subclasses
 * copy their own extra data.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings
{
    [System.Diagnostics.DebuggerDisplay("Name={DisplayName}, Value={Value}")]
	public class ElementValueVO
    {
        public string DisplayName { get; set; }
        public string Value { get; set; }

        List<string> listValues;
        public List<string> ListValues 
        {
            get
            {
                if (listValues == null)
                {
                    listValues = new List<string>();
                }
                return listValues;
            }
            set { listValues = value; }
        }

        public virtual ElementValueVO Clone()
        {
            // The new list holds the same strings, which are immutable, so the copy's ListValues
            // can change without affecting the source.
            return new ElementValueVO() { DisplayName = this.DisplayName, Value = this.Value, ListValues = new List<string>(this.ListValues) };
        }
    }
}
