/*
 * Defines the selectable entries of an import option. OptionVO carries a key, title and
 * description, its attribute options and links to other options, and OptionOptionVO is one such
 * link, pointing at a target option Id under a key. ImportOptionVO.IsOptionSkipped reads these
 * links and treats the key "EXCLUDE" as a rule to skip the target option. Clone on each type
 * copies it deeply.
 */
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class OptionOptionVO
    {
        public int Id { get; set; }
        public int TargetOptionId { get; set; }
        public string Key { get; set; }

        public OptionOptionVO()
        {

        }

        public OptionOptionVO(int pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Copies the Id, target and key into a new link, so later changes to one link do not show
        /// in the other.
        /// </summary>
        public OptionOptionVO Clone()
        {
            return new OptionOptionVO(Id)
            {
                TargetOptionId = this.TargetOptionId,
                Key = this.Key
            }; 
        }
    }

    public class OptionVO
    {

        private List<AttributeOptionVO> attributes;
        private List<OptionOptionVO> options;

        public OptionVO()
        {

        }

        public OptionVO(int pId)
        {
            Id = pId;
        }

        public int Id { get; set; }

        public string Key { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }

        public List<AttributeOptionVO> Attributes
        {
            get
            {
                if (attributes == null)
                {
                    attributes = new List<AttributeOptionVO>();
                }
                return attributes;
            }
            set
            {
                attributes = value;
            }
        }

        public List<OptionOptionVO> Options
        {
            get
            {
                if (options == null)
                {
                    options = new List<OptionOptionVO>();
                }
                return options;
            }
            set
            {
                options = value;
            }
        }

        /// <summary>
        /// Attribute options and links are cloned one by one, so the copy shares no list with this
        /// option.
        /// </summary>
        public OptionVO Clone()
        {
            OptionVO clonedObject = new OptionVO(Id)
            {
                Key = Key,
                Title = Title,
                Description = Description,
            };
            foreach (AttributeOptionVO attributeOption in Attributes)
            {
                clonedObject.Attributes.Add(attributeOption.Clone());
            }

            foreach (OptionOptionVO option in Options)
            {
                clonedObject.Options.Add(option.Clone());
            }
            return clonedObject;
        }
    }
}
