/*
 * Flat record linking an object through HPObjectId to an institution, carrying the institution's
 * name, street, city, district, zip and type as plain strings, plus three name/value profile
 * pairs.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values
{
    public class HPInstitutionRelationVO : BaseVO
    {
        public HPInstitutionRelationVO()
        {

        }

        public HPInstitutionRelationVO(Guid pId)
        {
            Id = pId;
        }

        public Guid HPObjectId { get; set; }
        public Guid InstitutionId { get; set; }
        public string InstitutionName { get; set; }
        public string InstitutionStreet { get; set; }
        public string InstitutionCity { get; set; }
        public string InstitutionDistrict { get; set; }
        public string InstitutionZip { get; set; }
        public string InstitutionType { get; set; }
        /// <summary>
        /// The profiles are three fixed name/value string pairs rather than a collection, so adding
        /// a fourth needs new properties.
        /// </summary>
        public string Profile1Name { get; set; }
        public string Profile1Value { get; set; }
        public string Profile2Name { get; set; }
        public string Profile2Value { get; set; }
        public string Profile3Name { get; set; }
        public string Profile3Value { get; set; }
    }
}
