/*
 * An institution with DF profiles, company type, name, special offer items and an IBAN. Profiles
 * starts as an empty list, so items can be added without a null check. SpecialOffersItems starts
 * as null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class InstitutionDto : InstitutionSimpleDto
    {
        #region Properties

        public virtual IList<DFValueDto> Profiles { get; set; }= new List<DFValueDto>();
        public virtual String CompType { get; set; }
        public virtual string Name { get; set; }
        public virtual IList<DFItemValueDto> SpecialOffersItems { get; set; }
        public virtual string IBAN { get; set; }
        #endregion
    }
}
