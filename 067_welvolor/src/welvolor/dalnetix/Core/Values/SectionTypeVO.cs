/*
 * Type value for sections. It reports the SectionType group and exposes its TypeKey as a
 * SectionType enum.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class SectionTypeVO : TypeVO
    {
        public SectionTypeVO()
        {

        }

        public SectionTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
               return TelsaVio.Core.Values.TypeVO.TypeGroup.SectionType;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public SectionType Type
        {

            // Parses TypeKey on every read, so the key must hold a member name, such as one
            // written by the setter; a null or unknown key throws. XmlIgnore leaves only TypeKey
            // in XML.
            get { return (SectionType)Enum.Parse(typeof(SectionType), TypeKey); }
            set { TypeKey = value.ToString(); }
        }
    }
}
