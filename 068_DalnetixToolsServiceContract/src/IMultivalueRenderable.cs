/*
 * Pairs the selected items with the full item list, both read-write.
 */
using System.Collections.Generic;

namespace Dalnetix.Tools.Service.Contract
{    
    public interface IMultivalueRenderable
    {
        List<string> SelectedItems { get; set; }
        List<string> AllItems { get; set; }
    
    }
}
