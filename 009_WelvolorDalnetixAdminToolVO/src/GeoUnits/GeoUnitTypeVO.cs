/*
 * Holds a unit type's name and key with an id and a copy method, and unlike its neighbours it
 * carries no synchronization attributes.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.GeoUnits
{
    [Serializable]
    public class GeoUnitTypeVO : BEVO
    {
        #region Ctors

        public GeoUnitTypeVO()
        {
            this.Id = Guid.NewGuid();
        }

        public GeoUnitTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        #endregion Ctors

        #region Properties

        public string Name { get; set; }

        public string Key { get; set; }

        #endregion Properties

        #region Override methods

        /// <summary>
        /// Copies Name and Key as string references; the id is copied only with pCloneId, otherwise
        /// the clone's fresh Guid stays.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            GeoUnitTypeVO returnVO = new GeoUnitTypeVO();

            if (pCloneId)
            {
                returnVO.Id = this.Id;
            }

            returnVO.Name = this.Name;
            returnVO.Key = this.Key;

            return returnVO;
        }

        #endregion Override methods
    }
}
