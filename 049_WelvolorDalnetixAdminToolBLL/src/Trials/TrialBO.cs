/*
 * Serves trial data to the admin tool from one shared instance. Each query fetches transfer values
 * from the core trial, nominee, notification-type or user objects and converts them into local
 * VOs, mostly through TrialFactory. Several queries can then lay pending request edits from
 * RequestObjectContainer over the converted data. Trial loads then sort periods, questionnaire
 * sections, questions and options into display order. NotifyDoctors emails assigned doctors from a
 * stored template and then records that they were notified. Each public method rethrows any
 * failure as a BusinessException that keeps the original message and inner exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Trials;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using Welvolor.Dalnetix.AdminTool.VO.ClientNotifications;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using VOTransferTrial = welvolor.dalnetix.Core.Values.Trials.TrialVO;
using VOTransferDoctorInTrial = welvolor.dalnetix.Core.Values.Trials.DoctorInTrialVO;
using BOTransferTrial = welvolor.dalnetix.Core.Objects.Trials.TrialBO;
using VOTransferGeoUnit = TelsaVio.Core.Values.GeoUnitVO;
using VOTransferUser = TelsaVio.Core.Values.UserVO;
using TelsaVio.Core.Values.CombinedVOs;
using TelsaVio.Core.Objects;
using VOTransferTrialNotificationType = welvolor.dalnetix.Core.Values.Trials.NotificationTypeVO;
using BOTransferTrialNotificationType = welvolor.dalnetix.Core.Objects.Trials.NotificationTypeBO;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.AdminTool.VO;
using VOTransferPatient = welvolor.dalnetix.Core.Values.Trials.PatientVO;
using VOTransferTrialNominee = welvolor.dalnetix.Core.Values.Trials.TrialNomineeVO;
using BOTransferTrialNominee = welvolor.dalnetix.Core.Objects.Trials.TrialNomineeBO;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.RPE.Providers;
using VOTransferResult = welvolor.dalnetix.Core.Values.Trials.ResultVO;
using Welvolor.Dalnetix.Server.Synchronizer.Objects;
using Welvolor.Dalnetix.AdminTool.BLL.ClientNotifications;
using Welvolor.Dalnetix.AdminTool.BLL.Notification.Channel;

namespace Welvolor.Dalnetix.AdminTool.BLL.Trials
{
    public class TrialBO
    {
        /// <summary>
        /// Created the first time Instance is read and returned on every later read.
        /// </summary>
        private static TrialBO instance;
        public static TrialBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TrialBO();
                }
                return instance;
            }
        }

        /// <summary>
        /// Protected, so outside code reaches the class through Instance, while subclasses can
        /// still construct it.
        /// </summary>
        protected TrialBO() { }

        /// <summary>
        /// When pApplyRPEData is true, the request overlay is applied before sorting, so items it
        /// adds or edits are put in order along with stored ones.
        /// </summary>
        public List<TrialVO> ListTrials(
                            DateTime pDateFrom,
                            DateTime pDateTo,
                            bool pHideDeactivated,
                            bool pApplyRPEData)
        {
            try
            {

                List<TrialVO> trialVOs = new List<TrialVO>();

                List<VOTransferTrial> trials =
                    BOTransferTrial.ListForDates(pDateFrom, pDateTo, pHideDeactivated, false);

                #region ========= Converting Transfer Values To LocalVOs =========

                foreach (VOTransferTrial t in trials)
                {
                    TrialVO pTrialVO = TrialFactory.CreateTrialVO(t);
                    trialVOs.Add(pTrialVO);
                }

                #endregion

                if (pApplyRPEData)
                {
                    // The overlay returns a list that replaces the converted one, so later steps
                    // work on the overlaid items.
                    trialVOs = RequestObjectContainer.ApplyChangesToList(trialVOs);
                }

                foreach (var trial in trialVOs)
                {
                    // List.Sort is not stable, so periods with equal Order values may come back in
                    // any relative order; sections, questions and options behave the same way.
                    trial.Periods.Sort((p1, p2) => p1.Order.CompareTo(p2.Order));
                    foreach (var period in trial.Periods)
                    {
                        // Each period needs a questionnaire here; a null Questionaire ends the
                        // call in a BusinessException.
                        period.Questionaire.Sections.Sort((a, b) => a.Order.CompareTo(b.Order));
                        foreach (var section in period.Questionaire.Sections)
                        {
                            sortSectionChildren(section);
                        }
                    }
                }

                return trialVOs;

            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

        /// <summary>
        /// Builds a transfer trial that carries only the id, loads it with details, optionally
        /// applies the request overlay, and sorts it the same way ListTrials sorts each trial.
        /// </summary>
        public TrialVO GetTrialForDetail(Guid pId, Boolean pApplyRPEData)
        {
            try
            {
                TrialVO trialVO = TrialFactory.CreateTrialVO(BOTransferTrial.GetTrialWithDetails(new VOTransferTrial(pId)));

                if (pApplyRPEData)
                {
                    trialVO = RequestObjectContainer.ApplyChangesToItem(trialVO);
                }

                trialVO.Periods.Sort((p1, p2) => p1.Order.CompareTo(p2.Order));
                foreach (var period in trialVO.Periods)
                {
                    period.Questionaire.Sections.Sort((a, b) => a.Order.CompareTo(b.Order));
                    foreach (var section in period.Questionaire.Sections)
                    {
                        sortSectionChildren(section);
                    }
                }

                return trialVO;
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

        /// <summary>
        /// Recurses depth first: questions by No, each question's options by Order, then child
        /// sections by Order, each child handled the same way. A failure two levels down is wrapped
        /// once by each recursive frame and again by the caller, and the message stays the same at
        /// every level.
        /// </summary>
        private void sortSectionChildren(TrialQuestionnaireSectionVO pSec)
        {
            try
            {
                pSec.Questions.Sort((a, b) => a.No.CompareTo(b.No));
                foreach (var question in pSec.Questions)
                {
                    question.Options.Sort((opt1, opt2) => opt1.Order.CompareTo(opt2.Order));
                }

                pSec.ChildSections.Sort((a, b) => a.Order.CompareTo(b.Order));
                foreach (var section in pSec.ChildSections)
                {
                    sortSectionChildren(section);
                }
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

        /// <summary>
        /// Turns the geo unit and specialization ids into id-only VOs for the user query, then
        /// copies each returned user into a DoctorVO. Both id lists must be non-null because they
        /// are enumerated directly.
        /// </summary>
        public List<DoctorVO> ListDoctors(List<Guid> pGeoUnits, List<Guid> pSpecs, Guid pPersonTypeId, string pFirstName, string pLastName)
        {
            try
            {
                List<DoctorVO> doctorList = new List<DoctorVO>();
                List<VOTransferGeoUnit> localGeoUnits = new List<VOTransferGeoUnit>();

                foreach (Guid g in pGeoUnits)
                    localGeoUnits.Add(new VOTransferGeoUnit(g));
                
                List<SpecializationVO> localSpecs = new List<SpecializationVO>();
                foreach (Guid g in pSpecs)
                    localSpecs.Add(new SpecializationVO(g));

                List<VOTransferUser> doctors =
                    TelsaVio.Core.Objects.UserBO.listDoctors(localGeoUnits, localSpecs, pPersonTypeId, pFirstName, pLastName);

                foreach (VOTransferUser u in doctors)
                {

                    // The DoctorVO is keyed by the person id, not the user id; NotifyDoctors also
                    // matches doctors by person id.
                    DoctorVO doc = new DoctorVO(u.Person.Id);
                    doc.Name = u.Person.SortName;
                    doc.Login = u.LoginName;
                    doc.Email = u.Email;
                    // SpecId is set only for a detailed person whose workplace has a first
                    // specialization; otherwise it keeps its default value.
                    if (u.Person is PersonWithDetailsCVO &&
                        (u.Person as PersonWithDetailsCVO).Workplace != null &&
                        (u.Person as PersonWithDetailsCVO).Workplace.Specialization1 != null)
                    {
                        doc.SpecId = (u.Person as PersonWithDetailsCVO).Workplace.Specialization1.Id;
                    }

                    doc.Title1 = u.Person.TitleBefore;
                    doc.Title2 = u.Person.TitleAfter;

                    doc.FirstName = u.Person.FirstName;
                    doc.LastName = u.Person.LastName;

                    doc.PersonTypeName = u.Person.Type.TypeName;

                    // HomeAddress is read without a null check, so each returned person must have
                    // one; only its GeoUnit is optional.
                    doc.Street = u.Person.HomeAddress.AddressLine1;
                    if (u.Person.HomeAddress.GeoUnit != null)
                        doc.District = u.Person.HomeAddress.GeoUnit.GeoUnitName;
                    doc.City = u.Person.HomeAddress.City;
                    doc.PostalCode = u.Person.HomeAddress.Zip;
                    doc.Phone = u.Person.HomeAddress.PhoneWork1;

                    doctorList.Add(doc);

                }

                return doctorList;

            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

        /// <summary>
        /// Without the overlay, the bytes come straight from the sync server. With it, a trial
        /// managed in a request is loaded with its pending edits, and that attachment's data is
        /// used when it is non-empty. Otherwise the server copy is returned.
        /// </summary>
        public byte[] GetAttachment(bool pApplyRPEData, Guid pFileId, Guid pTrialId)
        {
            try
            {
                if (!pApplyRPEData)
                {
                    return SyncServerBO.GetBinaryFile(pFileId).Data;
                }
                else
                {
                    // The edit info tells whether this trial is currently part of a request. Only
                    // then is the full detail load done.
                    RequestObjectEditInfo trialEx = RequestObjectContainer.GetObjectEditInfo(typeof(TrialVO), pTrialId);
                    if (trialEx.ManagedInRequest)
                    {
                        // The file id must match one of the trial's attachments here; if Find
                        // returns null, reading Data ends the call in a BusinessException.
                        byte[] tmp = GetTrialForDetail(pTrialId, true)
                            .Attachments.Find(att => att.BinaryDataId == pFileId).Data;
                        // A null or zero-length array counts as no data, so the call falls through
                        // to the server copy.
                        if (tmp != null && tmp.Length > 0)
                        {
                            return tmp;
                        }
                    }
                    return SyncServerBO.GetBinaryFile(pFileId).Data;
                }
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }

        }

        /// <summary>
        /// Converts each stored notification type and, when pApplyRPEData is true, replaces the
        /// list with the overlaid one.
        /// </summary>
        public List<TrialNotificationTypeVO> ListNotificationTypes(bool pApplyRPEData)
        {
            try
            {
                List<TrialNotificationTypeVO> types = new List<TrialNotificationTypeVO>();

                List<VOTransferTrialNotificationType> deviceErrorTypes =
                    BOTransferTrialNotificationType.List();

                #region ========= Converting Transfer Values To LocalVOs =========

                foreach (VOTransferTrialNotificationType dt in deviceErrorTypes)
                {
                    TrialNotificationTypeVO pTrialVO = TrialFactory.CreateTrialNotificationTypeVO(dt);
                    types.Add(pTrialVO);
                }

                #endregion

                if (pApplyRPEData)
                {
                    types = RequestObjectContainer.ApplyChangesToList(types);
                }

                return types;
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

        /// <summary>
        /// Returns the trial's doctor assignments as stored; no request overlay is applied here.
        /// </summary>
        public List<DoctorInTrialVO> ListDoctorsForNotification(Guid pTrialId)
        {
            try
            {
                List<DoctorInTrialVO> list = new List<DoctorInTrialVO>();

                List<VOTransferDoctorInTrial> doctorsInTrial =
                    BOTransferTrial.ListDoctorForNotification(new VOTransferTrial(pTrialId));

                #region ========= Converting Transfer Values To LocalVOs =========

                foreach (VOTransferDoctorInTrial dt in doctorsInTrial)
                {
                    DoctorInTrialVO pTrialVO = TrialFactory.CreateDoctorInTrialVO(dt);
                    list.Add(pTrialVO);
                }

                #endregion
 
                return list;
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

        /// <summary>
        /// Uses the template keyed CT_DOCTOR_ASSIGNED, taken from the template list with the
        /// overlay on. If it is missing, the call returns without sending mail and without saving
        /// flags. Every assignment must have a doctor in pDoctors with the same person id,
        /// otherwise reading the email fails.
        /// </summary>
        public void NotifyDoctors(Guid pTrialId, List<DoctorInTrialVO> pDoctorsToNotify, List<User2VO> pDoctors, DateTime pDate)
        {
            try
            {
                // The user name is read before any mail goes out and is passed with the saved
                // flags.
                string user = UserIdentity.GetModifiedUserName();

                NotificationTemplateVO template = ClientNotificationsBO.Instance.ListTemplates(true).Find(
                    delegate(NotificationTemplateVO vo)
                    {
                        return vo.Key == "CT_DOCTOR_ASSIGNED";
                    });
                if (template == null) return;

                foreach (var dit in pDoctorsToNotify)
                {
                    User2VO doctor = pDoctors.Find(delegate(User2VO vo)
                    {
                        return vo.Person.Id == dit.DocPersonId;
                    });
                    // A doctor with no email gets no mail but is still flagged below.
                    if (!String.IsNullOrEmpty(doctor.Email))
                    {
                        try
                        {
                            // The MailAddress is built only to test the format; a FormatException
                            // skips this doctor, and no mail is sent to the malformed address.
                            new System.Net.Mail.MailAddress(doctor.Email);
                        }
                        catch (FormatException)
                        {
                            //neplatna mailova adresa
                            continue;
                        }

                        // Placeholder values for this doctor: the trial id and the doctor's login
                        // name are handed to the channel with the template subject and body.
                        Dictionary<string, string> replacements = new Dictionary<string, string>();
                        replacements.Add("TRIAL_ID", pTrialId.ToString());
                        replacements.Add("USER_LOGIN", doctor.LoginName);

                        EMailChannel.Send(template.Subject, template.Body, doctor.Email, replacements);
                    }

                }
                // Flags are saved for every entry in pDoctorsToNotify, whether or not mail was
                // sent. Each entry becomes an id-only transfer value built from the assignment's
                // own Id. If a send throws first, the exception skips this save, so none of the
                // flags are recorded.
                BOTransferTrial.SaveNotificationFlags(pDoctorsToNotify.Select(d => new VOTransferDoctorInTrial(d.Id)).ToList(), pDate, user);
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

        /// <summary>
        /// Loads the trial's nominees by a transfer trial that carries only the id and converts
        /// each one; no overlay is applied.
        /// </summary>
        public List<TrialNomineeVO> ListNomineesForTrial(Guid pTrialId)
        {
            try
            {
                List<TrialNomineeVO> list = new List<TrialNomineeVO>();

                List<VOTransferTrialNominee> nominees =
                    BOTransferTrialNominee.ListForTrial(new VOTransferTrial(pTrialId));

                #region ========= Converting Transfer Values To LocalVOs =========

                foreach (VOTransferTrialNominee dt in nominees)
                {
                    TrialNomineeVO pTrialVO = TrialFactory.CreateTrialNomineeVO(dt);
                    list.Add(pTrialVO);
                }

                #endregion
 
                return list;
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }


        /// <summary>
        /// Lists all patients with no filter and converts each one; no overlay is applied.
        /// </summary>
        public List<PatientVO> ListPatients()
        {
            try
            {
                List<PatientVO> list = new List<PatientVO>();

                List<VOTransferPatient> patients =
                    BOTransferTrial.ListPatients();

                #region ========= Converting Transfer Values To LocalVOs =========

                foreach (VOTransferPatient dt in patients)
                {
                    PatientVO pTrialVO = TrialFactory.CreatePatientVO(dt);
                    list.Add(pTrialVO);
                }

                #endregion
 
                return list;
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }


        /// <summary>
        /// Unlike the other list methods, this one always applies the request overlay and takes no
        /// flag to turn it off.
        /// </summary>
        public List<ResultVO> ListResults(Guid pQuestionnaireId, Guid pDoctorId)
        {
            try
            {
                List<ResultVO> list = new List<ResultVO>();

                List<VOTransferResult> results =
                    BOTransferTrial.ListResults(pQuestionnaireId, pDoctorId);

                #region ========= Converting Transfer Values To LocalVOs =========

                foreach (VOTransferResult dt in results)
                {
                    ResultVO pTrialVO = TrialFactory.CreateResultVO(dt);
                    list.Add(pTrialVO);
                }

                #endregion

                // Pending request changes to results replace the converted list before it is
                // returned.
                list = RequestObjectContainer.ApplyChangesToList(list);

                return list;
            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

        /// <summary>
        /// Builds the fixed set of result states in code rather than loading it, always in the
        /// order B (Blocked), N (New), S (Started), F (Finished).
        /// </summary>
        public List<ResultStateVO> ListResultStates()
        {
            try
            {
                List<ResultStateVO> result = new List<ResultStateVO>();

                ResultStateVO blocked = new ResultStateVO();
                blocked.State = "B";
                blocked.Description = "Blocked";

                result.Add(blocked);

                ResultStateVO newRes = new ResultStateVO();
                newRes.State = "N";
                newRes.Description = "New";

                result.Add(newRes);

                ResultStateVO started = new ResultStateVO();
                started.State = "S";
                started.Description = "Started";

                result.Add(started);

                ResultStateVO finished = new ResultStateVO();
                finished.State = "F";
                finished.Description = "Finished";

                result.Add(finished);

                return result;

            }
            catch (Exception x)
            {
                throw new BusinessException(x.Message, x);
            }
        }

    }
}
