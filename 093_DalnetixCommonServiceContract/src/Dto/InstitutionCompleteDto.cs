/*
 * The fullest institution form. It adds the chain institution and overrides InstitutionType and
 * Ico with fresh auto-properties, and base members that read those properties reach the overrides.
 */
namespace Dalnetix.Common.Service.Contract.Dto
{
    public class InstitutionCompleteDto : InstitutionDto
    {

        #region Properties

        public virtual InstitutionDto ChainInstitution { get; set; }

        public override DramerexTypeDto InstitutionType { get; set; }

        public override string Ico { get; set; }

        #endregion
    }
}
