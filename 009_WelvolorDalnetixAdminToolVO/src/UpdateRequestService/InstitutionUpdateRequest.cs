/*
 * Update request for an institution holding the updated version, a list of originals and a
 * selected current one, plus a request date and reason.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class InstitutionUpdateRequest : UpdateRequest
    {
        #region Properties

        private Institution _currentInstitution;

        public Institution UpdatedInstitution { get; set; }
        public List<Institution> OriginalInstitutions { get; set; }

        public Institution CurrentInstitution
        {
            // Falls back lazily to the first original when none has been chosen, and keeps it;
            // OriginalInstitutions must be non-null. An empty list yields null.
            get
            {
                if (_currentInstitution == null && OriginalInstitutions.Count > 0)
                    _currentInstitution = OriginalInstitutions[0];
                return _currentInstitution;
            }
            set
            {
                _currentInstitution = value;
                RaisePropertyChanged("CurrentInstitution");

            }
        }
        #endregion

        /// <summary>
        /// Fresh Guids for institution and address; unlike Institution.NewInstitution, the address
        /// stays inactive.
        /// </summary>
        public static Institution NewInstitution()
        {
            return new Institution
            {
                Id = Guid.NewGuid(),
                Address = new Address{
                    Id = Guid.NewGuid()
                }
            };
        }

        /// <summary>
        /// Mirrors IsEnabled from UpdateRequest.
        /// </summary>
        public bool CanCheckDuplicities
        {
            get
            {
                return IsEnabled;
            }
        }

        public DateTime? RequestDate { get; set; }
        public string RequestReason { get; set; }

        /// <summary>
        /// OriginalInstitutions is copied into a new list holding the same Institution objects, so
        /// it must be non-null. CurrentInstitution is not carried over, so the copy picks the first
        /// original on first read.
        /// </summary>
        public override UpdateRequest Create()
        {
            var request = base.Create();
            return new InstitutionUpdateRequest
            {
                Action = request.Action,
                Applicant = request.Applicant,
                Id = request.Id,
                Note = request.Note,
                OriginalInstitutions = new List<Institution>(OriginalInstitutions),
                ServerTime = request.ServerTime,
                CreateDate = request.CreateDate,
                Status = request.Status,
                UpdatedInstitution = UpdatedInstitution,
                RequestDate = RequestDate,
                RequestReason = RequestReason
            };
        }
    }
}
