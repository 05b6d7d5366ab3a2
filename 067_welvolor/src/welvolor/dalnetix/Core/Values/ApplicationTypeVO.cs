/*
 * TypeVO subclass fixed to the ApplicationType group that also exposes its TypeKey as an
 * ApplicationType enum value.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ApplicationTypeVO : TypeVO
    {
        public ApplicationTypeVO() : base()
        {

        }

        public ApplicationTypeVO(Guid id) : base(id)
        {

        }

        public override TypeGroup Group
        {
            get { return TypeVO.TypeGroup.ApplicationType; }
        }

        /// <summary>
        /// Left out of XML serialization because it is derived from TypeKey, which holds the stored
        /// value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ApplicationType Type
        {
            get
            {
                // Enum.Parse is case-sensitive and throws on a null, empty or unknown key; any
                // such failure falls back to ApplicationType.Other, so this getter never throws.
                try
                {
                    return (ApplicationType)Enum.Parse(typeof(ApplicationType), TypeKey);
                }
                catch
                {
                    return ApplicationType.Other;
                }
            }
            set
            {
                // Stores the enum member name, so reading Type back returns the same value.
                TypeKey = value.ToString();
            }
        }
    }
}
