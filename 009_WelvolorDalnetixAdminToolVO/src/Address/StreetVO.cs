/*
 * Holds a street with its name, zip code, city id and an IdNo1 value. CityName sits next to CityId
 * without a synchronization attribute, yet Clone copies it along with the other fields.
 */
using System.Diagnostics.CodeAnalysis;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Address
{
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Street")]
    [Serializable]
    public class StreetVO : BEVO
    {
        #region constructor
        public StreetVO()
        {
            this.Id = Guid.NewGuid();
        }

        public StreetVO(Guid pId)
        {
            this.Id = pId;
        }
        #endregion

        #region public properties

        [Synchronization]
        public string Name { get; set; }

        public string CityName { get; set; }

        [Synchronization]
        public string Zip { get; set; }

        [Synchronization]
        public Guid CityId { get; set; }

        [Synchronization]
        public string IdNo1 { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// The Id is copied only when pCloneId is true; otherwise the copy keeps the fresh Guid
        /// from its constructor.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            var c = new StreetVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            c.Name = this.Name;

            c.CityName = this.CityName;

            c.Zip = this.Zip;

            c.CityId = this.CityId;

            c.IdNo1 = this.IdNo1;

            return c;
        }

        #endregion
    }
}
