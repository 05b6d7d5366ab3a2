/*
 * Builds the view model used to show or edit one gross-to-net discount. First it produces a
 * G2NDiscountDto according to the request flag set on the G2NDiscountBO: a new discount, a clone,
 * a new child, or opening an existing record. The flags are checked in that order, so the first
 * one set wins. The owner is filled from the current session user, and server data comes through
 * ServerProxy where needed. The DTO's type key then selects the view model class, and null is
 * returned when a child is refused or the key is unknown.
 */
using Dalnetix.Client.Win.GrossToNet.Types.A_SPEC_CENA;
using Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA;
using Dalnetix.Client.Win.GrossToNet.Types.C_GLOB_SNIZ_CENA;
using Dalnetix.Client.Win.GrossToNet.Types.D_FIN_BONUS;
using Dalnetix.Client.Win.GrossToNet.Types.E_FB_TO_APPROVE;
using Dalnetix.Client.Win.GrossToNet.Types.F_FB_TO_AUTOMAT;
using Dalnetix.Client.Win.GrossToNet.Types.G_SELLIN_BEZ_PODM;
using Dalnetix.Client.Win.GrossToNet.Types.DORRILOR_TENDER;
using Dalnetix.Client.Win.GrossToNet.Types.H_ZAVOZ_BEZ_PODM;
using Dalnetix.Client.Win.GrossToNet.Types.I_ZAVOZ_OBRAT_LEK;
using Dalnetix.Client.Win.GrossToNet.Types.ImportBase;
using Dalnetix.Client.Win.GrossToNet.Types.K_SELLIN_OBRAT_LEK;
using Dalnetix.Client.Win.GrossToNet.Types.M_MRKTSHARE_SELLIN;
using Dalnetix.Client.Win.GrossToNet.Types.Q_FIN_BONUS_KOREKCE;
using Dalnetix.Client.Win.GrossToNet.Types.U_VYHODNOC_ZAVOZ;
using Dalnetix.Client.Win.GrossToNet.Types.X_VYHODNOC_MS_SIN;
using Dalnetix.Client.Win.GrossToNet.Types.Z_ZSC_IMPORT;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using dalnetix.Client.Win.SharedStrings.Resources;
using welvolor.dalnetix.Client.Win.App.GrossToNet.Types.IMPORTA_DISTRBONUSM;
using welvolor.dalnetix.Client.Win.App.GrossToNet.Types.XANB_RET_OUT_FB;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using TelsaVio.Client.Win.Base.Services;
using Dalnetix.Core.Dto;
using Dalnetix.Client.Win.GrossToNet.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Dalnetix.Client.Win.GrossToNet;

/// <summary>
/// Stateless static class; every input comes in through the business object, the optional DTO and
/// the session and locator singletons.
/// </summary>
public static class DiscountTypeUiResolver
{
    /// <summary>
    /// The optional pre-loaded DTO is read only when none of the New, Clone or NewChild flags is
    /// set; the other branches ignore it. Returns null when a child request is rejected or the type
    /// key matches no case.
    /// </summary>
    public static DiscountViewModelBase? GetViewModel(G2NDiscountBO bo, G2NDiscountDto? dt = null)
    {
        G2NDiscountDto dtoToUse;
        // New discount branch: the DTO is built from scratch, with state and type converted from
        // bo.Values. OwnerOrgUnits holds the display names of the user's org units; Cast throws
        // InvalidCastException if any element is not a BEOrgUnitVO.
        if (bo.RequestedNew)
        {
            // This id is read only by the keep-distributor-institutions step further down, which
            // loads that discount's detail to copy its institutions.
            var id = bo.Values.Id;
            dtoToUse = new G2NDiscountDto
            {
                State = TransferOrderHelper.CreateDto(bo.Values.State!),
                Type = TransferOrderHelper.CreateDto(bo.Values.Type!),
                Owner = new UserDto
                {
                    Id = AppSession.Instance.CurrentUser.Values.Id,
                    Name = AppSession.Instance.CurrentUser.Values.Person.PrintName,
                    Email = AppSession.Instance.CurrentUser.Values.Email,
                    Phone = AppSession.Instance.CurrentUser.Values.Phone,
                    PersonId = AppSession.Instance.CurrentUser.Values.Person.Id
                },
                OwnerOrgUnits = AppSession.Instance.CurrentUser.getOrgUnits().Cast<TelsaVio.Core.Values.BEOrgUnitVO>().Select(x => x.OrgUnit.DisplayName).ToList()
            };

            // Pre-set distributor institutions if set
            if (bo.Values.DistributorInstitutionCodesToAdd != null)
            {
                // A fresh list is created here, so institutions come only from the requested code
                // pairs.
                dtoToUse.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();

                foreach (var distrInst in bo.Values.DistributorInstitutionCodesToAdd)
                {
                    // This skips a pair already added, so a pair listed twice yields one entry.
                    // The comparison uses the fields stored from the looked-up code. It therefore
                    // catches the repeat only when the lookup returns the same distributor id and
                    // code that were requested.
                    if (!dtoToUse.DistributorInstitutions.Any(x =>
                            x.DistributorId == distrInst.Item1 && x.DistributorInstitutionCode == distrInst.Item2))
                    {
                        // The institution code is resolved as valid at the current moment
                        // (DateTime.Now), and its returned values fill the new entry.
                        var dt2 = Locator.Get<IG2NLocal>("G2NLocal")
                            .GetDistributorInstitutionCode(distrInst.Item1, distrInst.Item2, DateTime.Now);
                        dtoToUse.DistributorInstitutions.Add(new G2NDiscountDistribInstDto()
                        {
                            DistributorId = dt2.DistributorId,
                            DistributorInstitutionCode = dt2.Code,
                            CodeDto = dt2
                        });
                    }
                }
            }

            // This runs after the block above and assigns a new list. When both options are set,
            // only the institutions copied from the source discount survive.
            if (bo.RequestedKeepDistrInst)
            {
                var dtoParent = ServerProxy.Instance.GetDetail(id, false, true, true);
                dtoToUse.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
                foreach (var distrInt in dtoParent.DistributorInstitutions)
                {
                    // Each institution is cloned and its Id set to Guid.Empty, so the copies do
                    // not carry the source record's identity into the new discount.
                    var cdDtor = distrInt.Clone();
                    cdDtor.Id = Guid.Empty;
                    dtoToUse.DistributorInstitutions.Add(cdDtor);
                }
            }
        }
        else if (bo.RequestedClone)
        {
            var id = bo.Values.Id;
            // Clone branch: the full detail is loaded, with the first flag true, the same position
            // the open branch calls withItems. State and owner are then replaced, and Id is reset
            // to Guid.Empty below.
            dtoToUse = ServerProxy.Instance.GetDetail(id, true, true, true);

            dtoToUse.State = TransferOrderHelper.CreateDto(bo.Values.State!);
            dtoToUse.Owner = new UserDto
            {
                Id = AppSession.Instance.CurrentUser.Values.Id,
                Name = AppSession.Instance.CurrentUser.Values.Person.PrintName,
                Email = AppSession.Instance.CurrentUser.Values.Email,
                Phone = AppSession.Instance.CurrentUser.Values.Phone,
                PersonId = AppSession.Instance.CurrentUser.Values.Person.Id
            };

            dtoToUse.Id = Guid.Empty;
            // Keeps one item per product: the one with the latest ValidTo, where a null ValidTo
            // counts as DateTime.MaxValue. For example, items for one product ending on day 10, on
            // day 20 and open-ended leave the open-ended one. Without an open-ended item, the day
            // 20 one is kept. Each kept item's own validity is then cleared.
            dtoToUse.Items = dtoToUse.Items.GroupBy(x => x.Product.Id)
                .Select(g => g.OrderByDescending(y => y.ValidTo ?? DateTime.MaxValue).First()).ToList();

            foreach (var item in dtoToUse.Items)
            {
                item.ValidTo = null;
                item.ValidFrom = null;
            }

            // ValidFrom must be read from the source ValidTo before that value is overwritten on
            // the next line. Example: a source ending on day 10 gives a clone starting on day 11
            // and ending today. A source with no ValidTo throws InvalidOperationException from
            // .Value.
            dtoToUse.ValidFrom = dtoToUse.ValidTo!.Value.AddDays(1);
            dtoToUse.ValidTo = DateTime.Today;
        }
        else if (bo.RequestedNewChild)
        {
            // New child branch: bo.Values.Id is the parent discount's id, while bo.Values.Type is
            // the child's requested type. The parent is loaded to check its type and state.
            var parent = ServerProxy.Instance.GetDetail(bo.Values.Id, false, false, true);

            // ParentChildTypePairs is keyed by child type id, and each value lists the allowed
            // parent type ids. ContainsKey is tested first, so the indexer cannot throw
            // KeyNotFoundException. A missing key or an unlisted parent type shows a warning and
            // returns null.
            if (!Locator.Get<IG2NLocal>("G2NLocal").GetG2NModuleSettings().ParentChildTypePairs
                    .ContainsKey(bo.Values.Type!.Id) ||
                !Locator.Get<IG2NLocal>("G2NLocal").GetG2NModuleSettings()
                    .ParentChildTypePairs[bo.Values.Type!.Id].Contains(parent.Type.Id))
            {
                AppMessageBox.Show(Strings.msgG2NNotSupportedParentType, Strings.capWarning,
                    MessageBoxButtons.OK);
                return null;
            }

            // The parent's current state must also appear in ParentPossibleStates; otherwise the
            // user gets a warning and no view model.
            if (!Locator.Get<IG2NLocal>("G2NLocal").GetG2NModuleSettings()
                    .ParentPossibleStates
                    .Contains(parent.State.Id))
            {
                AppMessageBox.Show(Strings.msgG2NNotSupportedParentState, Strings.capWarning,
                    MessageBoxButtons.OK);
                return null;
            }

            // The child starts empty apart from state, type, owner and the ParentDiscount link.
            // Unlike the new branch, it gets no org units and no distributor institutions.
            dtoToUse = new G2NDiscountDto();
            dtoToUse.State = TransferOrderHelper.CreateDto(bo.Values.State!);
            dtoToUse.Type = TransferOrderHelper.CreateDto(bo.Values.Type!);
            dtoToUse.Owner = new UserDto
            {
                Id = AppSession.Instance.CurrentUser.Values.Id,
                Name = AppSession.Instance.CurrentUser.Values.Person.PrintName,
                Email = AppSession.Instance.CurrentUser.Values.Email,
                Phone = AppSession.Instance.CurrentUser.Values.Phone,
                PersonId = AppSession.Instance.CurrentUser.Values.Person.Id
            };
            dtoToUse.ParentDiscount = bo.Values.Id;
        }
        else
        {
            // If a pre-loaded DTO is supplied, just use it directly
            if (dt != null)
            {
                // A caller that already holds the detail skips the server round trip; its DTO is
                // used as is, unmodified.
                dtoToUse = dt;
            }
            else
            {
                // Determine withItems flag and fetch details
                bool withItems = true;

                // withItems is always true here, so an opened discount is always loaded with its
                // items.
                dtoToUse = ServerProxy.Instance.GetDetail(bo.Values.Id, withItems, true, false);
            }
        }

        // The keys are matched as exact, case-sensitive strings. Many keys share one view model
        // class. A, D, E and F use their own static Create, and every other case uses the generic
        // DiscountViewModelBase.Create.
        switch (dtoToUse.Type.Key)
        {
            case "A_SPEC_CENA":
                return DiscountViewModelA.Create(dtoToUse);
            case "B_SNIZ_CENA":
                return DiscountViewModelBase.Create<DiscountViewModelB>(dtoToUse);
            case "C_GLOB_SNIZ_CENA":
                return DiscountViewModelBase.Create<DiscountViewModelC>(dtoToUse);
            case "D_FIN_BONUS":
                return DiscountViewModelD.Create(dtoToUse);
            case "E_FB_TO_APPROVE":
                return DiscountViewModelE.Create(dtoToUse);
            case "F_FB_TO_AUTOMAT":
                return DiscountViewModelF.Create(dtoToUse);
            case "G_SELLIN_BEZ_PODM":
            // The sell-out key without conditions reuses the sell-in view model G.
            case "N_SELLOUT_BEZ_PODM":
                return DiscountViewModelBase.Create<DiscountViewModelG>(dtoToUse);
            case "H_ZAVOZ_BEZ_PODM":
                return DiscountViewModelBase.Create<DiscountViewModelH>(dtoToUse);

            // The four sell-in and sell-out turnover keys, for both the LEK and RET variants,
            // share view model K.
            case "K_SELLIN_OBRAT_LEK":
            case "L_SELLIN_OBRAT_RET":
            case "O_SELLOUT_OBRAT_LEK":
            case "P_SELLOUT_OBRAT_RET":
                return DiscountViewModelBase.Create<DiscountViewModelK>(dtoToUse);
            case "I_ZAVOZ_OBRAT_LEK":
            case "J_ZAVOZ_OBRAT_RET":
                return DiscountViewModelBase.Create<DiscountViewModelI>(dtoToUse);

            case "M_MRKTSHARE_SELLIN":
            case "R_MRKTSHARE_SELLOUT":
                return DiscountViewModelBase.Create<DiscountViewModelM>(dtoToUse);

            // Both correction keys open in the generic import view model.
            case "S_CORRECT_LEK":
            case "T_CORRECT_RET":
                return DiscountViewModelBase.Create<DiscountViewModelImport>(dtoToUse);

            case "U_VYHODNOC_ZAVOZ":
                return DiscountViewModelBase.Create<DiscountViewModelU>(dtoToUse);

            // The three evaluation keys share the X import view model.
            case "X_VYHODNOC_MS_SIN":
            case "Y_VYHODNOC_MS_SOUT":
            case "V_VYHODNOC_SELLOUT":
                return DiscountViewModelBase.Create<DiscountViewModelImportX>(dtoToUse);

            case "Z_ZSC_IMPORT":
                return DiscountViewModelBase.Create<DiscountViewModelImportZ>(dtoToUse);

            case "Q_FIN_BONUS_KOREKCE":
                return DiscountViewModelBase.Create<DiscountViewModelQ>(dtoToUse);
            case "0_FB_KOREKCE_VOLNA":
                return DiscountViewModelBase.Create<DiscountViewModel0>(dtoToUse);
            case "1_NC_INDIVIDUAL":
                return DiscountViewModelBase.Create<DiscountViewModel1>(dtoToUse);
            case "2_NC_RET":
                return DiscountViewModelBase.Create<DiscountViewModel2>(dtoToUse);
            case "3_NC_HOLD":
                return DiscountViewModelBase.Create<DiscountViewModel3>(dtoToUse);
            case "4_NC_GLOBAL":
                return DiscountViewModelBase.Create<DiscountViewModel4>(dtoToUse);
            case "5_FB_INDI":
                return DiscountViewModelBase.Create<DiscountViewModel5>(dtoToUse);
            case "6_FB_RET":
                return DiscountViewModelBase.Create<DiscountViewModel6>(dtoToUse);
            case "7_FB_HOLD":
                return DiscountViewModelBase.Create<DiscountViewModel7>(dtoToUse);
            case "8_VYHOD_INDI":
                return DiscountViewModelBase.Create<DiscountViewModel8>(dtoToUse);
            case "9_VYHOD_RET":
                return DiscountViewModelBase.Create<DiscountViewModel9>(dtoToUse);

            // The single-key LORSARA and GLEN cases each map to their own view model. The grouped
            // GLEN keys below share one class per group.
            case "LORSARA_RET_LETAK":
                return DiscountViewModelBase.Create<DiscountViewModelLORSARA_Retezec_Letak>(dtoToUse);

            case "GLENC_RET_KARTA":
                return DiscountViewModelBase.Create<DiscountViewModelGLENC_Retezec_Karta>(dtoToUse);

            case "GLENE_RET_RUST":
                return DiscountViewModelBase.Create<DiscountViewModelGLENE_Retezec_Rust>(dtoToUse);

            case "GLENB_ZC_LETAK":
            case "GLEND_ZC_KARTA":
                return DiscountViewModelBase.Create<DiscountViewModelGLENB_ZC_Letak>(dtoToUse);

            case "GLENF_MKT_RET_LETAK":
            case "GLENH_RET_LISTING":
            case "GLENI_RET_VYSTAVENI":
                return DiscountViewModelBase.Create<DiscountViewModelGLENF_Mkt_Retezec_Letak>(dtoToUse);

            case "GLENG_MKT_ZC_LETAK":
            case "GLENJ_ZC_POPLATEK":
                return DiscountViewModelBase.Create<DiscountViewModelGLENG_Mkt_ZC_Letak>(dtoToUse);
            case "GLENK_RET_VYHOD":
                return DiscountViewModelBase.Create<DiscountViewModelGLENK_RET_VYHOD>(dtoToUse);

            //ACC
            case "ACC0_FB_KOREKCE_VOLN":
                return DiscountViewModelBase.Create<DiscountViewModelACC0>(dtoToUse);
            // ACCB_TENDER and ACCD_TENDER both open DiscountViewModelACCB.
            case "ACCB_TENDER":
                return DiscountViewModelBase.Create<DiscountViewModelACCB>(dtoToUse);
            case "ACCD_TENDER":
                return DiscountViewModelBase.Create<DiscountViewModelACCB>(dtoToUse);
            // ACCGSVYHOD_NOCENI, like ACCDNS_VYHOD below, reuses the ACC0 view model rather than a
            // class of its own.
            case "ACCGSVYHOD_NOCENI":
                return DiscountViewModelBase.Create<DiscountViewModelACC0>(dtoToUse);
            case "ACCGS_GENSUB":
                return DiscountViewModelBase.Create<DiscountViewModelACCGS>(dtoToUse);
            case "ACCDNS_VYHOD":
                return DiscountViewModelBase.Create<DiscountViewModelACC0>(dtoToUse);
            case "ACCDNSHROMAD_VYHOD":
                return DiscountViewModelBase.Create<DiscountViewModelACC_DNS_HromadneVyhodnoceni>(dtoToUse);
            case "XANA_GLOB_SNIZ_CENA":
                return DiscountViewModelBase.Create<DiscountViewModelXANA_GLOB_SNIZ_CENA>(dtoToUse);
            case "XANB_RET_OUT_FB":
                return DiscountViewModelBase.Create<DiscountViewModelXANB_RET_OUT_FB>(dtoToUse);
            // XANC_RET_SC reuses the GLENC chain-card view model.
            case "XANC_RET_SC":
                return DiscountViewModelBase.Create<DiscountViewModelGLENC_Retezec_Karta>(dtoToUse);

            case "GLENSKB_SNIZ_CENA":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKB>(dtoToUse);
            case "GLENSKD_FIN_BONUS":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKD>(dtoToUse);
            case "GLENSKQ_FIN_BONUS_K":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKQ>(dtoToUse);
            case "GLENSKA_RET_LETAK":
            case "GLENSKG_SIETE_FB":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKA>(dtoToUse);
            case "GLENSKI_SIETE_KOMP":
            case "GLENSKH_SIETE_MKT":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKH>(dtoToUse);
            case "GLENSKJ_SIETE_RB":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKJ>(dtoToUse);
            case "GLENSKL_PZS_KOMP":
            case "GLENSKK_PZS_MKT":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKK>(dtoToUse);
            case "GLENSKM_DIS_KOMP":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKM>(dtoToUse);
            case "GLENSKN_SIEFB_VYH":
            case "GLENSKO_SIEKOMP_VYH":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKN_RET_VYHOD>(dtoToUse);
            case "GLENSKP_SIERB_VYH":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSKP_SIERB_VYHOD>(dtoToUse);
            // The GLENSK tender key and DORRILOR_TENDER share the DORRILOR view model.
            case "GLENSKS_TENDERFB":
            case "DORRILOR_TENDER":
                return DiscountViewModelBase.Create<DiscountViewModelDORRILOR>(dtoToUse);
            case "GLENSK0_KOREKCE_VOLN":
                return DiscountViewModelBase.Create<DiscountViewModelGLENSK0>(dtoToUse);

            // All six IMPORT keys open the same distributor-bonus import view model.
            case "IMPORTA_DISTRBONUSM":
            case "IMPORTB_DISTRBONUS":
            case "IMPORTC_DNS":
            case "IMPORTD_PRICECHANGEM":
            case "IMPORTE_PRICECHANGE":
            case "IMPORTF_TRANSFER":
                return DiscountViewModelBase.Create<DiscountViewModelIMPORTA_DISTRBONUSM>(dtoToUse);
        }

        // A type key matching no case returns null, as a rejected child request does, so callers
        // must handle both.
        return null;
    }
}
