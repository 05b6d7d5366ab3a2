/*
 * Provides static business-layer access to update requests for the admin tool. ListUpdateRequests
 * and GetUpdateRequest read core records through UpdateRequestBO and convert each one with
 * UpdateRequestFactory into the admin-tool UpdateRequestVO. When the caller asks for RPE data,
 * they then pass the result through RequestObjectContainer.ApplyChangesToList. The three remaining
 * methods return fixed lookup lists that pair an enum value with its display label. Every method
 * rethrows any exception as a BusinessException carrying the original message and the exception as
 * inner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using TelsaVio.Core.Objects;

namespace Welvolor.Dalnetix.AdminTool.BLL.UpdateRequest
{
    public static class UpdateRequestImportBO
    {
        public static List<UpdateRequestVO> ListUpdateRequests(DateTime pDateFrom, DateTime pDateTo, List<string> pStatusList, List<Guid> pUserList, bool pApplyRPEData)
        {
            try
            {
                List<UpdateRequestVO> lResult = new List<UpdateRequestVO>();
                // Two types share the name UpdateRequestVO: the fully qualified one is the core
                // record returned by UpdateRequestBO.list, and the unqualified one is the
                // admin-tool VO. Results keep the order in which list yields them, and an empty
                // match gives an empty list rather than null.
                foreach (TelsaVio.Core.Values.UpdateRequestVO lFromDb in UpdateRequestBO.list(pDateFrom, pDateTo, pStatusList, pUserList))
                {
                    UpdateRequestVO lUpUpdateRequestResult = UpdateRequestFactory.CreateUpdateRequestVO(lFromDb);
                    lResult.Add(lUpUpdateRequestResult);
                }

                // The list is replaced by whatever ApplyChangesToList returns, so its length and
                // order follow that call. Both extra arguments are passed as null.
                if (pApplyRPEData)
                {
                    lResult = RequestObjectContainer.ApplyChangesToList(lResult, null, null);
                }

                return lResult;
            }
            catch (Exception e)
            {
                // Any failure, whether in the query, the conversion or the RPE step, reaches
                // callers only as a BusinessException.
                throw new BusinessException(e.Message, e);
            }
        }

        public static UpdateRequestVO GetUpdateRequest(Guid pId, bool pApplyRPEData)
        {
            try
            {
                // The lookup object is built from the id alone and handed to find. The same
                // instance then goes to the factory.
                TelsaVio.Core.Values.UpdateRequestVO lUpdateRequest = new TelsaVio.Core.Values.UpdateRequestVO(pId);
                // A false result from find makes the method return null without converting
                // anything.
                if (!UpdateRequestBO.find(lUpdateRequest))
                    return null;
                UpdateRequestVO lResult = UpdateRequestFactory.CreateUpdateRequestVO(lUpdateRequest);
                if (pApplyRPEData)
                    lResult = RequestObjectContainer.ApplyChangesToList(new List<UpdateRequestVO>() { lResult }, null, null).FirstOrDefault(x => x.Id == pId);
                return lResult;
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public static List<UpdateRequestStatusVO> ListUpdateRequestStates()
        {
            try
            {
                // A fresh list is built on each call, so callers may change it freely. Labels can
                // differ from the enum names, for example SendForVerification is shown as "Sent
                // For Verification". All is listed first, alongside the concrete states.
                return new List<UpdateRequestStatusVO>()
                {
                    new UpdateRequestStatusVO(UpdateRequestStatus.All, "All"),
                    new UpdateRequestStatusVO(UpdateRequestStatus.New, "New"),
                    new UpdateRequestStatusVO(UpdateRequestStatus.Submitted, "Submitted"),
                    new UpdateRequestStatusVO(UpdateRequestStatus.Rejected, "Rejected"),
                    new UpdateRequestStatusVO(UpdateRequestStatus.Accepted, "Accepted"),
                    new UpdateRequestStatusVO(UpdateRequestStatus.SendForVerification, "Sent For Verification"),
                    new UpdateRequestStatusVO(UpdateRequestStatus.NeedMoreInfo, "Need More Info"),
                    new UpdateRequestStatusVO(UpdateRequestStatus.InfoAdded, "Info Added")
                };
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public static List<UpdateRequestActionVO> ListUpdateRequestActions()
        {
            try
            {
                // Entry order here is the order callers receive. An enum value left out of this
                // list will not be offered.
                return new List<UpdateRequestActionVO>()
                {

                    new UpdateRequestActionVO(UpdateRequestAction.Other, "Other"),
                    new UpdateRequestActionVO(UpdateRequestAction.Modify, "Modify"),
                    new UpdateRequestActionVO(UpdateRequestAction.NewPerson, "New Person"),
                    new UpdateRequestActionVO(UpdateRequestAction.NewInstitution, "New Institution"),
                    new UpdateRequestActionVO(UpdateRequestAction.NewWorkplace, "New Workplace"),
                    new UpdateRequestActionVO(UpdateRequestAction.NewUser, "New User"),
                    new UpdateRequestActionVO(UpdateRequestAction.NewCostCenter, "New Cost Center"),
                    new UpdateRequestActionVO(UpdateRequestAction.NewPersonNewInstitution, "New Person, New Institution"),
                    new UpdateRequestActionVO(UpdateRequestAction.DeleteInstitution, "Delete Institution"),
                    new UpdateRequestActionVO(UpdateRequestAction.DeletePerson, "Delete Person"),
                    new UpdateRequestActionVO(UpdateRequestAction.ModifyInstitutionParametres, "Modify Institution Parametres"),
                    new UpdateRequestActionVO(UpdateRequestAction.ModifyInstitutionUnit, "Modify Institution Unit"),
                    new UpdateRequestActionVO(UpdateRequestAction.ModifyPersonAddWorkplace, "Modify Person - Add Workplace"),
                    new UpdateRequestActionVO(UpdateRequestAction.ModifyPersonParametres, "Modify Person Parametres"),
                    new UpdateRequestActionVO(UpdateRequestAction.NewInstitutionUnit, "New Institution Unit"),
                    new UpdateRequestActionVO(UpdateRequestAction.ReportDuplicityInstitution, "Report Institution Duplicity"),
                    new UpdateRequestActionVO(UpdateRequestAction.ReportDuplicityPerson, "Report Person Duplicity"),
                    new UpdateRequestActionVO(UpdateRequestAction.ReportMissingSales, "Report Missing Sales")
                };
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }

        public static List<UpdateRequestProviderVO> ListUpdateRequestProviders()
        {
            try
            {
                // The TritonCSV provider is labelled as pipe separated. Only these four providers
                // are listed.
                return new List<UpdateRequestProviderVO>()
                {
                    new UpdateRequestProviderVO(Provider.Triton, "Triton"),
                    new UpdateRequestProviderVO(Provider.TritonCSV, "Triton CSV pipe separated"),
                    new UpdateRequestProviderVO(Provider.Partner, "Partner"),
                    new UpdateRequestProviderVO(Provider.DalderioPL, "DalderioPL")
                };
            }
            catch (Exception e)
            {
                throw new BusinessException(e.Message, e);
            }
        }
    }
}
