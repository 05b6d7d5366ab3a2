/*
 * Plain holder of two string lists, the selected items and all items, behind
 * IMultivalueRenderable.
 */
using System.Collections.Generic;
using Dalnetix.Tools.Service.Contract;

namespace Dalnetix.Contract.Service
{
    internal class CoMultiValueRenderable : IMultivalueRenderable
    {
        public List<string> SelectedItems { get; set; }
        public List<string> AllItems { get; set; }
    }
}
