/*
 * Converts core institution and institution-unit value objects from TelsaVio.Core.Values into the
 * admin tool's own VOs. The InstitutionVO alias makes the bare name mean the admin-tool type, so
 * the source type is written fully qualified. CreateInstitutionVOExt reuses CreateInstitutionVO
 * and then adds the type name and profile pairs, while addresses are converted through
 * CoreDataFactory. Every method returns null for null input.
 */
using System;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using InstitutionVO = Welvolor.Dalnetix.AdminTool.VO.Institutions.InstitutionVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class InstitutionFactory
    {
        /// <summary>
        /// Name is taken from the source's PrintName. The pharmacy chain and type are reduced to
        /// their ids, and when either is null the matching id keeps the value the new VO starts
        /// with.
        /// </summary>
        public static InstitutionVO CreateInstitutionVO(TelsaVio.Core.Values.InstitutionVO institution)
        {
            if (institution == null)
                return null;
            InstitutionVO retVal = new InstitutionVO(institution.Id);
            retVal.Name = institution.PrintName;
            retVal.VDL = institution.VDL;
            retVal.IdNo1 = institution.IdNo1;
            retVal.IdNo2 = institution.IdNo2;
            retVal.IdNo3 = institution.IdNo3;
            retVal.CompType = institution.CompanyType;
            retVal.DIC = institution.Dic;
            retVal.IBAN = institution.IBAN;
            retVal.ICO = institution.Ico;
            if(institution.PharmacyChain != null)
                retVal.PharmChainId = institution.PharmacyChain.Id;
            if(institution.Type != null)
                retVal.Type = institution.Type.Id;
            retVal.Address = CoreDataFactory.CreateAddressVO(institution.Address);
            return retVal;
        }

        public static InstitutionVO CreateInstitutionVOExt(InstitutionWithProfilesVO institution)
        {
            if (institution == null)
                return null;
            // The plain converter fills the base fields first, so this method only adds what
            // InstitutionWithProfilesVO carries beyond them: the type name and three profile
            // name/value pairs.
            InstitutionVO retVal = CreateInstitutionVO(institution);
            // A missing Type leaves InstitutionType unset, as CreateInstitutionVO also
            // accepts one.
            if(institution.Type != null)
                retVal.InstitutionType = institution.Type.TypeName;
            retVal.Profile1Name = institution.Profile1Name;
            retVal.Profile1Value = institution.Profile1Value;
            retVal.Profile2Name = institution.Profile2Name;
            retVal.Profile2Value = institution.Profile2Value;
            retVal.Profile3Name = institution.Profile3Name;
            retVal.Profile3Value = institution.Profile3Value;
            return retVal;
        }

        /// <summary>
        /// Mirrors CreateInstitutionVO for an institution unit. Name comes from InstUnitName, the
        /// type and parent institution are reduced to ids and left unset when null, and the address
        /// goes through CoreDataFactory.
        /// </summary>
        public static InstUnitVO CreateInstUnitVO(InstitutionUnitVO instUnit)
        {
            if(instUnit == null)
                return null;
            InstUnitVO retVal = new InstUnitVO(instUnit.Id);
            retVal.Name = instUnit.InstUnitName;
            retVal.IdNo1 = instUnit.IdNo1;
            retVal.IdNo2 = instUnit.IdNo2;
            retVal.IdNo3 = instUnit.IdNo3;
            if(instUnit.Type != null)
                retVal.TypeId = instUnit.Type.Id;
            if (instUnit.Institution != null)
                retVal.InstitutionId = instUnit.Institution.Id;
            retVal.Address = CoreDataFactory.CreateAddressVO(instUnit.Address);
            return retVal;
        }
    }
}
