/*
 * Bundles the Clm module settings: flags, a sharing default, an email template name and several
 * option lists. OrgTree builds a tree of named nodes without duplicate ids per parent and renders
 * it as indented text. OptionsItem is a simple text/value pair used in the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalnetix.Common.Service.Contract.Dto
{
    [Serializable]
    public class ClmModuleSettingDto
    {
        public bool AuditExecution { get; set; }
        public bool SupportBulkSharing { get; set; }
        /// <summary>
        /// Unless overwritten, the template name defaults to "CLM_SHARE_EMAIL".
        /// </summary>
        public string SharingEmailTemplate { get; set; } = "CLM_SHARE_EMAIL";
        public SharingType DefaultSharingInfo { get; set; }
        public IEnumerable<OptionsItem> OrgPersonTypes { get; set; }
        public IEnumerable<OrgTree> OrgUnitsTree { get; set; }	
        public IEnumerable<OptionsItem> ActivityTypes { get; set; }
        public IEnumerable<OptionsItem> Specializations { get; set; }
        public IEnumerable<OptionsItem> PersonTypes { get; set; }
        public IEnumerable<OptionsItem> InstitutionTypes { get; set; }
        /// <summary>
        /// This flag starts as true, unlike the other bools, which default to false.
        /// </summary>
        public bool MlrBlockUnstampedDownload { get; set; } = true;

        /// <summary>
        /// Only the five scalar and string members are copied. All six enumerable members stay null
        /// in the copy, so callers that need them must assign them again.
        /// </summary>
        public ClmModuleSettingDto DeepCopy()
        {
            return new ClmModuleSettingDto
            { 
                AuditExecution = AuditExecution,
                DefaultSharingInfo = DefaultSharingInfo,
                SupportBulkSharing = SupportBulkSharing,
                SharingEmailTemplate = SharingEmailTemplate,
                MlrBlockUnstampedDownload = MlrBlockUnstampedDownload
            };
        }
    }

    public class OrgTree
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<OrgTree> Children { get; set; } = new();

        private OrgTree() {}
        public OrgTree(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Children are matched by Id alone. If a child with the same Id already exists, that
        /// existing node is returned and the passed node, including its children, is not added.
        /// This return value lets calls chain, e.g. root.TryAddChild(a).TryAddChild(b).
        /// </summary>
        public OrgTree TryAddChild(OrgTree child)
        {
            var ch = Children.FirstOrDefault(c => c.Id == child.Id);
            if (ch == null)
            {
                ch = child;
                Children.Add(child);
            }

            return ch;
        }
        

        /// <summary>
        /// Builds the text depth-first, one line per node, with each recursion level getting a
        /// wider indent. For root A with children B and C the trace gives "└── A", then "    ├── B"
        /// with isLast false, then "    └── C". A last child continues with blank padding, while a
        /// middle child continues with a vertical bar so deeper lines stay aligned.
        /// </summary>
        public string PrintPretty(string indent = "", bool isLast = true)
        {
            var sb = new StringBuilder();

            sb.Append(indent);
            if (isLast)
            {
                sb.Append("└── ");
                indent += "    ";
            }
            else
            {
                sb.Append("├── ");
                indent += "│   ";
            }

            sb.AppendLine(this.Name);

            for (int i = 0; i < Children.Count; i++)
            {
                sb.Append(Children[i].PrintPretty(indent, i == Children.Count - 1));
            }

            return sb.ToString();
        }
    }

    public class OptionsItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
