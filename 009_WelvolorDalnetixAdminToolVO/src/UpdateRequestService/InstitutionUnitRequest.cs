/*
 * Update request carrying updated, current and original versions of an institution unit, with a
 * factory for a blank unit and a Create override that copies the base request fields.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class InstitutionUnitRequest : UpdateRequest
    {
        #region Properties
        public InstitutionUnit UpdatedUnit { get; set; }
        public InstitutionUnit CurrentUnit { get; set; }
        public InstitutionUnit OriginalUnit { get; set; }
        #endregion

        /// <summary>
        /// Unlike InstitutionUnit.NewUnit, the address here keeps Active false.
        /// </summary>
        public static InstitutionUnit NewUnit()
        {
            return new InstitutionUnit
                       { 
                           Id = Guid.NewGuid(),
                           Address = new Address { 
                               Id = Guid.NewGuid()
                           } 
                       };
        }

        /// <summary>
        /// Units are passed by reference, not cloned; CurrentUnit is not carried over.
        /// </summary>
        public override UpdateRequest Create()
        {
            var request = base.Create();
            return new InstitutionUnitRequest
            {
                Action = request.Action,
                Applicant = request.Applicant,
                Id = request.Id,
                Note = request.Note,
                OriginalUnit = OriginalUnit,
                ServerTime = request.ServerTime,
                CreateDate = request.CreateDate,
                Status = request.Status,
                UpdatedUnit = UpdatedUnit
            };
        }
    }

}
