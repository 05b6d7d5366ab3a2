/*
 * A virtual-mode contract built with an empty string as its first base argument, which always
 * reports formula processing as active. It can record the expand state of its CoField tree as a
 * display pattern keyed by each node's UpItemKey.
 */
using System;
using System.Collections.Generic;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business;



namespace Dalnetix.Consulting.Presentation
{
    public class VirtualContract : Contract
    {
        public VirtualContract(HouseholdMember person, ProductGroup productGroup, Household household) : base(String.Empty, ContractMode.Virtual, null, person, productGroup, household)
        {
        }

        protected override bool IsProcessingFormulas
        {
            get
            {
                return true;
            }
        }

        public void GenerateDisplayPattern()
        {
            var pattern = new Dictionary<string, bool>();

            GenPattern(CoFields, pattern);

            // A new dictionary is assigned each time, so no earlier pattern is changed.
            DisplayPattern = pattern;
        }

        /// <summary>
        /// Walks depth first, parent before children; if a key repeats, the later node wins. For
        /// example, expanded A with collapsed child B gives {A: true, B: false}.
        /// </summary>
        void GenPattern(IEnumerable<Node<CoField>> children, Dictionary<string, bool> pattern)
        {
            foreach (var node in children)
            {
                pattern[node.Value.UpItemKey] = node.IsExpanded;
                GenPattern(node.Children, pattern);
            }
        }
    }
}
