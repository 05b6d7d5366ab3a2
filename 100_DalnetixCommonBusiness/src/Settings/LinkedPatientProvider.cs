/*
 * Lists, adds and removes catchment-pharmacy links for one person under the provider's
 * LinkedTypeKey, and presents the linked cooperative persons as PersonSimpleDto objects. LoadData
 * fetches the links whose person is param.PersonId and which are valid at param.ValidDate.
 * ProcessData turns each link into a DTO that carries the link's id, so a later Delete(linkid) can
 * remove that same link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Business.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;

namespace Dalnetix.Common.Business.Settings
{
    public class LinkedPatientProvider : BaseLinkedTargetProvider<PersonSimpleDto, CatchmentPharmacy, LinkedPatientSearchParam>
    {

        public override List<CatchmentPharmacy> LoadData(LinkedPatientSearchParam param, LinkedTargetContext ctx)
        {
            return
                CatchmentPharmacyDao.CatchmentPharmaciesList(param.PersonId, null, null, null, null, null, param.ValidDate, LinkedTypeKey).ToList();
        }

        public override List<PersonSimpleDto> ProcessData(List<CatchmentPharmacy> o, LinkedTargetContext ctx)
        {
            return
                o.Select(x => CreateCooperativePerson(x.CooperativePerson, x)).ToList();
        }

        public override void Save(PersonSimpleDto o, LinkedPatientSearchParam param)
        {
            // The new link runs from the person in param to the cooperative person picked in the
            // DTO. Its type comes from LinkedTypeKey through the CatchmentPharmacyTypes table, and
            // only ids are filled into the referenced entities.
            CatchmentPharmacy obj = new CatchmentPharmacy
            {
                CooperativePerson = new Person() { Id = o.Id },
                Person = new Person() { Id = param.PersonId },
                User = new User(param.UserId),
                Type = new DramerexType(CatchmentPharmacyTypes.ET[LinkedTypeKey].Id)
            };
            CatchmentPharmacyDao.Save(obj);
        }


        public void Delete(Guid linkid)
        {
            CatchmentPharmacyDao.Delete(linkid);
        }

        private PersonSimpleDto CreateCooperativePerson(Person obj, CatchmentPharmacy o)
        {
            // Only the first workplace supplies the address and workplace id; a person with no
            // workplaces, or a null list, leaves both unset.
            var dto = obj.CreateDto<CooperativePersonDto>();
            if (obj.Workplaces != null && obj.Workplaces.Any())
            {
                dto.Address = obj.Workplaces[0].Address.CreateDto();
                dto.WorkplaceId = obj.Workplaces[0].Id;
            }

            // LinkId is the link's own id, not the person's id, and it is the value Delete
            // expects.
            dto.LinkId = o.Id;
            dto.UserId =o.User.Id;
            
            return dto;
        }
    }
}
