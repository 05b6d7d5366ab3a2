/*
 * Basic institution data, with display strings built from the print name, the address and the
 * institution type. The type may be known through the DramerexTypeDto object or only through
 * InstitutionTypeId. The type name and key getters try the object first, then look the id up in
 * the InstitutionTypes table, and otherwise return null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

using Dalnetix.EnumerationTables;
using Dalnetix.Core;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class InstitutionSimpleDto : NamedObjectWithExtIdDto
    {
        #region Properties

        public virtual bool IsFromTargetGroup { get; set; }

        public virtual bool IsUnit { get; set; }

        public virtual string PrintNameWithCity
        {
            get
            {
                // Appends ", " and the city only when an address is present. PrintName "A" with
                // City "B" gives "A, B", while a present address with a null City gives "A, ".
                return this.PrintName + ((this.Address != null) ? ", " + Address.City : "");
            }
            set
            {
                // Assigning is accepted and ignored; the value is always recomputed from PrintName
                // and Address.
                return;
            }
        }

        public virtual string PrintNameWithStreetAndCity
        {
            get
            {
                // With PrintName "A", Line1 "S" and City "B" this gives "A, S, B". Without an
                // address it is just PrintName.
                return this.PrintName + ((this.Address != null) ? ", " + Address.Line1 + ", " + Address.City : "");
            }
            set
            {
                return;
            }
        }

        public virtual string PrintNameWithStreetCityAndType
        {
            get
            {
                // Adds " (type name)" only when the InstitutionType object is set. Unlike
                // InstitutionTypeName it does not fall back to the id, and it has no setter.
                return this.PrintNameWithStreetAndCity + ((this.InstitutionType != null) ? " (" + this.InstitutionType.Name + ")" : "");
            }
        }

        public virtual string SortName { get; set; }

        public virtual int? Vdl { get; set; }

        public virtual AddressDto Address { get; set; }

        public virtual Guid InstitutionTypeId { get; set; }

        public virtual DramerexTypeDto InstitutionType { get; set; }

        public virtual string InstitutionTypeName
        {
            get
            {
                if (this.InstitutionType != null)
                {
                    return this.InstitutionType.Name;
                }
                // Guid.Empty counts as no type, so the table is not consulted. The ?. gives null
                // when the table lookup yields null for the id.
                if (this.InstitutionTypeId != Guid.Empty)
                {
                    return InstitutionTypes.ET[this.InstitutionTypeId]?.Name;
                }

                return null;
            }
        }

        public virtual string InstitutionTypeKey
        {
            get
            {
                if (this.InstitutionType != null)
                {
                    return this.InstitutionType.Key;
                }
                if (this.InstitutionTypeId != Guid.Empty)
                {
                    // Same order as InstitutionTypeName: object first, then table lookup by a
                    // non-empty id, else null.
                    return InstitutionTypes.ET[this.InstitutionTypeId]?.Key;
                }

                return null;
            }
        }

        public virtual IList<InstitutionDto> InstitutionUnits { get; set; }

        public virtual Guid? WorkplaceId { get; set; }

        public virtual String Ico { get; set; }
        public virtual String Dic { get; set; }

        public virtual DFValueDto CustomProfile { get; set; }

        public virtual int AnnouncementsCount { get; set; }

        #endregion
    }
}
