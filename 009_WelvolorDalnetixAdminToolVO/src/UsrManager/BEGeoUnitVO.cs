/*
 * Links a person to a geographic unit for a validity range, with a relation type key that defaults
 * to a fixed value. The linked unit's name and number are read through the held GeoUnitVO and fall
 * back to empty text when none is set. The two-argument Clone does the copying, and the AtVO
 * override calls it with the object's own PersonId.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.GeoUnits;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    // Summary:
    //     Beziehung der Person oder der Orgstruktur
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    public class BEGeoUnitVO : BEVO
    {
        private GeoUnitVO _geoUnit;

        private Guid _personId = Guid.Empty;

        public BEGeoUnitVO()
        {
            base.Id = Guid.NewGuid();
            RelationTypeKey = "GEOUNITLOC";
        }

        public GeoUnitVO GeoUnit
        {
            get
            {
                return _geoUnit;
            }
            set
            {
                _geoUnit = value;
            }
        }

        [SynchronizationAttribute]
        public string GeoUnitName
        {
            get
            {
                // Returns empty text instead of throwing when no unit is linked; GeoUnitIdno1
                // below does the same.
                if (_geoUnit == null)
                {
                    return "";
                }

                return _geoUnit.Name;
            }
        }

        public string GeoUnitIdno1
        {
            get
            {
                if (_geoUnit == null)
                {
                    return "";
                }

                return _geoUnit.IdNo1;
            }
        }

        public Guid PersonId
        {
            get
            {
                return _personId;
            }
            set
            {
                _personId = value;
            }
        }

        public Guid RelTypeId { get; set; }

        [SynchronizationAttribute]
        public string RelationTypeKey { get; set; }

        [SynchronizationAttribute]
        [Browsable(true)]
        public DateTime? ValidFrom { get; set; }

        [SynchronizationAttribute]
        [Browsable(true)]
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// With pCloneId true, the copy keeps this Id, PersonId and validity dates. With false, it
        /// gets a new Id, pPersonId and no dates. RelTypeId, RelationTypeKey and GenerateSync are
        /// copied in both cases.
        /// </summary>
        public BEGeoUnitVO Clone(bool pCloneId, Guid pPersonId)
        {
            BEGeoUnitVO beGeoUnitVO = new BEGeoUnitVO();
            if (pCloneId)
            {
                beGeoUnitVO.ValidFrom = ValidFrom;
                beGeoUnitVO.ValidTo = ValidTo;
            }

            if (pCloneId)
            {
                beGeoUnitVO.PersonId = PersonId;
                beGeoUnitVO.Id = Id;
            }
            else
            {
                beGeoUnitVO.PersonId = pPersonId;
                beGeoUnitVO.Id = Guid.NewGuid();
            }

            if (GeoUnit != null)
            {
                // GeoUnit is cloned with pCloneId fixed at true, whatever this call's flag, and
                // the result is cast back to GeoUnitVO. A null unit stays null.
                beGeoUnitVO.GeoUnit = (GeoUnitVO)GeoUnit.Clone(pCloneId: true);
            }

            beGeoUnitVO.RelTypeId = RelTypeId;
            beGeoUnitVO.RelationTypeKey = RelationTypeKey;
            beGeoUnitVO.GenerateSync = GenerateSync;
            return beGeoUnitVO;
        }

        [SynchronizationAttribute]
        public bool GenerateSync { get; set;}

        /// <summary>
        /// Because the own PersonId is passed, Clone(false) still points at the same person but has
        /// a new Id and no dates.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, PersonId);
        }
    }
}
