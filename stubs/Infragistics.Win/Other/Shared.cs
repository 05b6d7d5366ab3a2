// Stand-in for Infragistics.Shared (Infragistics Windows Forms common library): the resource
// customizer that replaces the controls' built-in strings, and the keyed collection base.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Shared
{
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        /// <summary>Replaces the built-in text under <paramref name="name"/>.</summary>
        public void SetCustomizedString(string name, string value) => _strings[name] = value;
    }

    /// <summary>A collection of sub-objects kept by key.</summary>
    public abstract class KeyedSubObjectsCollectionBase
    {
        public abstract bool Exists(string key);
    }
}
