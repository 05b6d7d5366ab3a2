/*
 * Holds a person's given name, family name and a formatted whole under lower-camel data-contract
 * member names.
 */
using System.Runtime.Serialization;

namespace Dalnetix.Social.Service.Contract.Dto
{
    [DataContract]
    public class Name
    {
        [DataMember(Name = "givenName")]
        public string GivenName { get; set; }

        [DataMember(Name = "familyName")]
        public string FamilyName { get; set; }

        [DataMember(Name = "formatted")]
        public string Formatted { get; set; }

    }
}
