// Stand-in for Infragistics.Shared (Infragistics Windows Forms common library): the resource
// customizer that replaces the controls' built-in strings, and the keyed collection base.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Shared
{
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
    }

    public abstract class KeyedSubObjectsCollectionBase
    {
    }
}
