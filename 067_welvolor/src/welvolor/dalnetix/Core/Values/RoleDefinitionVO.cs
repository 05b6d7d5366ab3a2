/*
 * Describes a role definition by name, description and application, section and action types.
 * Equality and hashing depend on Id alone.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class RoleDefinitionVO : BaseVO, IEquatable<RoleDefinitionVO>
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Boolean Multiple { get; set; }

        /// <summary>
        /// XmlSerializer skips the three enum properties, so XML output carries only the parallel
        /// string properties. Nothing here keeps the enums and strings in step.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public ApplicationType ApplicationType { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public SectionType SectionType { get; set; }
        [System.Xml.Serialization.XmlIgnore()]
        public ActionType ActionType { get; set; }
        public string ApplicationTypeString { get; set; }
        public string SectionTypeString { get; set; }
        public string ActionTypeString { get; set; }

        /// <summary>
        /// Mixes sources: the first part comes from the ApplicationType enum, while section and
        /// action come from the strings. An enum value X with strings "S" and "A" gives "X.S.A".
        /// </summary>
        public override string ToString()
        {
            return ApplicationType.ToString() + "." + SectionTypeString + "." + ActionTypeString;
        }

        public RoleDefinitionVO()
        {

        }

        public RoleDefinitionVO(Guid id)
            : base(id)
        {

        }



        /// <summary>
        /// Two definitions with the same Id are equal regardless of names or types. other must be
        /// non-null.
        /// </summary>
        public bool Equals(RoleDefinitionVO other)
        {
            return this.Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return base.Equals(obj);

            // Any object that is not a RoleDefinitionVO is unequal. Otherwise the Id comparison
            // decides.
            if (!(obj is RoleDefinitionVO))
                return false;
            else
                return Equals(obj as RoleDefinitionVO);
        }

        /// <summary>
        /// Hashes only the Id, matching what Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
