/*
 * Records where a geographic unit sits in a hierarchy by holding root, parent and child unit ids,
 * with its own identity exposed as RelationId, which is the inherited Id under another name.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.GeoUnits
{
    /// <summary>
    /// The synchronization id is named RelationId rather than Id, but since RelationId forwards to
    /// Id both refer to one value.
    /// </summary>
    [Serializable]
    [SynchronizationId("RelationId")]
    public class GeoUnitRelationsVO : BEVO
    {
        #region Ctor

        public GeoUnitRelationsVO()
        {
            this.RelationId = Guid.NewGuid();
        }

        public GeoUnitRelationsVO(Guid pId)
        {
            this.RelationId = pId;
        }

        #endregion Ctor

        #region Properties

        /// <summary>
        /// Both the getter and the setter go to the base Id, so the constructors that set
        /// RelationId are setting Id.
        /// </summary>
        [Synchronization]
        public Guid RelationId
        {
            get { return this.Id; }
            set { this.Id = value; }
        }

        [Synchronization]
        public Guid RootGeoUnitId { get; set; }

        [Synchronization]
        public Guid ChildGeoUnitId { get; set; }

        [Synchronization]
        public Guid ParentGeoUnitId { get; set; }

        #endregion Properties

        #region Override methods

        /// <summary>
        /// Copies the root, child and parent unit ids, and the relation id (the same as Id) only
        /// with pCloneId.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            // The new object already has a random id from the parameterless constructor, and that
            // id remains when pCloneId is false.
            GeoUnitRelationsVO geoUnitRelationsVO = new GeoUnitRelationsVO();

            if (pCloneId)
            {
                geoUnitRelationsVO.Id = this.Id;
            }

            if (pCloneId) geoUnitRelationsVO.RelationId = this.RelationId;
            geoUnitRelationsVO.RootGeoUnitId = this.RootGeoUnitId;
            geoUnitRelationsVO.ChildGeoUnitId = this.ChildGeoUnitId;
            geoUnitRelationsVO.ParentGeoUnitId = this.ParentGeoUnitId;

            return geoUnitRelationsVO;
        }

        #endregion Override methods
    }
}
