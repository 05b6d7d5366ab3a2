/*
 * Describes one geographic unit with its type, name and three identifying numbers, an optional
 * relation object that places it under a parent, and a list of assignments. ParentId is a view
 * over that relation object: reading and writing it both go through GeoUnitRelations, which is
 * created or dropped as needed.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.GeoUnits
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("GeoUnit")]
    public class GeoUnitVO : BEVO
    {

        #region Ctors

        public GeoUnitVO()
        {
            this.Id = Guid.NewGuid();
        }

        public GeoUnitVO(Guid pId)
        {
            this.Id = pId;
        }

        #endregion Ctors

        #region Properties

        [Synchronization]
        public Guid TypeId { get; set; }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public string IdNo1 { get; set; }

        [Synchronization]
        public string IdNo2 { get; set; }

        [Synchronization]
        public string IdNo3 { get; set; }

        /// <summary>
        /// Returns null when there is no relation object; otherwise it returns the stored parent
        /// id, which is Guid.Empty if a relation exists but no parent was set.
        /// </summary>
        public Guid? ParentId
        {
            get
            {
                if (this.GeoUnitRelations == null)
                {
                    return null;
                }

                return this.GeoUnitRelations.ParentGeoUnitId;
            }
            set
            {
                // Setting null discards the whole relation object, including the root and child
                // ids, so a later ParentId read returns null.
                if (!value.HasValue)
                {
                    this.GeoUnitRelations = null;
                }

                // A non-null value on a unit without relations first creates a new
                // GeoUnitRelationsVO with its own random id, and then the parent id is stored in
                // it.
                if (value.HasValue && this.GeoUnitRelations == null)
                {
                    this.GeoUnitRelations = new GeoUnitRelationsVO();
                }

                if (value.HasValue)
                {
                    this.GeoUnitRelations.ParentGeoUnitId = value.Value;
                }
            }
        }

        public GeoUnitRelationsVO GeoUnitRelations { get; set; }

        public List<BEGeoUnitVO> Assignments = new List<BEGeoUnitVO>();

        #endregion Properties


        #region Override methods

        public override AtVO Clone(bool pCloneId)
        {
            GeoUnitVO geoUnitVO = new GeoUnitVO();

            if (pCloneId)
            {
                geoUnitVO.Id = this.Id;
            }

            geoUnitVO.TypeId = this.TypeId;
            geoUnitVO.Name = this.Name;
            geoUnitVO.IdNo1 = this.IdNo1;
            geoUnitVO.IdNo2 = this.IdNo2;
            geoUnitVO.IdNo3 = this.IdNo3;
            // The clone receives the same relation object and the same Assignments list, not
            // copies of them, so setting a non-null ParentId on one changes the parent seen by the
            // other, and items added to Assignments show in both.
            geoUnitVO.GeoUnitRelations = this.GeoUnitRelations;
            geoUnitVO.Assignments = this.Assignments;

            return geoUnitVO;
        }

        #endregion Override methods
        /// <summary>
        /// Builds a unit that has only a name and uses Guid.Empty as its id instead of a generated
        /// one.
        /// </summary>
        public static GeoUnitVO GetEmptyItem(string pName)
        {
            return new GeoUnitVO(Guid.Empty) { Name = pName };
        }
    }
}
