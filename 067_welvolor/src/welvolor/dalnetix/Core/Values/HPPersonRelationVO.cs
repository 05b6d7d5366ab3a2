/*
 * Flat value object linking an object identified by HPObjectId to a person, carrying the person's
 * name, address parts and type as strings beside the PersonId Guid.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class HPPersonRelationVO : BaseVO
    {
        public HPPersonRelationVO()
        {
        }

        public HPPersonRelationVO(Guid pId)
        {
            Id = pId;
        }

        public Guid HPObjectId { get; set; }
        public Guid PersonId { get; set; }
        public string PersonName { get; set; }
        public string PersonStreet { get; set; }
        public string PersonCity { get; set; }
        public string PersonDistrict { get; set; }
        public string PersonZip { get; set; }
        public string PersonType { get; set; }
        /// <summary>
        /// Three fixed name/value string pairs; nothing here checks that both halves of a pair are
        /// set.
        /// </summary>
        public string Profile1Name { get; set; }
        public string Profile1Value { get; set; }
        public string Profile2Name { get; set; }
        public string Profile2Value { get; set; }
        public string Profile3Name { get; set; }
        public string Profile3Value { get; set; }
    }
}
