/*
 * Holds a city with its name, a geo unit id and an IdNo1 value, all marked for synchronization.
 * Clone copies these fields and copies the Id only when pCloneId is true; otherwise the copy keeps
 * the new Guid its constructor generated.
 */
using System.Diagnostics.CodeAnalysis;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Address
{
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("City")]
    [Serializable]
    public class CityVO : BEVO
    {
        #region constructor
        public CityVO()
        {
            this.Id = Guid.NewGuid();
        }

        public CityVO(Guid pId)
        {
            this.Id = pId;
        }
        #endregion

        #region public properties

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public Guid GeoUnitId { get; set; }

        [Synchronization]
        public string IdNo1 { get; set; }

        #endregion

        #region public methods

        public override AtVO Clone(bool pCloneId)
        {
            var c = new CityVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            c.Name = this.Name;

            c.GeoUnitId = this.GeoUnitId;

            c.IdNo1 = this.IdNo1;

            return c;
        }
        #endregion
    }
}
