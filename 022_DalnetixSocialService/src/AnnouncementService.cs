using System.Threading.Tasks;
using Dalnetix.Audit.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using Dalnetix.Social.Service.Dao.Contract;
using Dalnetix.Social.Service.Domain;
using Dalnetix.Social.Service.Dto.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Configuration.ApplicationInfo;

namespace Dalnetix.Social.Service
{
    public class AnnouncementService : IAnnouncementService
    {
        public IManageOrgStructureService ManageOrgStructureService { get; set; }

        public ISecurityService SecurityService { get; set; }

        public IMessageDao MessageDao { get; set; }

        public IMessageResultDao MessageResultDao { get; set; }

        /// <summary>
        /// Provider for application info
        /// </summary>
        public AppInfoProvider AppInfo { get; set; }

        /// <summary>
        /// Key which should be used to mark message readed
        /// </summary>
        public string ReadedKey { get; set; }

        public IList<MessageDto> GetMessages(MessageSearchFilterDto msf)
        {
            var appguid = msf.Application;
            if (appguid == null)
            {
                var name = AppInfo.GetApplicationName();
                var type = AbstractEnumerationTable<ApplicationTypes, DramerexTypeDto>.ET.FirstOrDefault(x => string.Equals(x.Key, name, StringComparison.InvariantCultureIgnoreCase));
                appguid = type.Id;
            }

            var userid = msf.User;
            if (userid == null)
            {
                userid = SecurityService.CurrentUser.Id;
            }

            var employee = ManageOrgStructureService.GetEmployee(userid.Value);
            if (employee == null)
            {
                throw new ArgumentNullException("No employee");
            }

            var orgunits = ManageOrgStructureService.GetOgrUnitForEmp(employee.Id);

            IList<Message> messages = null;
            if (msf.EnforceInstitution && msf.Institution != null)
            {
                messages = MessageDao.SearchBy(userid.Value, employee.PersonType.Id, orgunits.Select(x => x.Id).ToList(),
                    appguid.Value, msf.Institution.Value, msf.Person, ApplicationTypes.All.Id, DateTime.Now, messageId: msf.MessageId);
            }
            else if (msf.EnforcePerson && msf.Person != null)
            {
                messages = MessageDao.SearchBy(userid.Value, employee.PersonType.Id, orgunits.Select(x => x.Id).ToList(),
                    appguid.Value, msf.Institution, msf.Person.Value, ApplicationTypes.All.Id, DateTime.Now, messageId: msf.MessageId);
            }
            else
            {
                messages = MessageDao.SearchBy(userid.Value, employee.PersonType.Id, orgunits.Select(x => x.Id).ToList(),
                        appguid.Value, msf.Institution, msf.Person, ApplicationTypes.All.Id, DateTime.Now, messageId: msf.MessageId);
            }

            return PrepareMessageList(messages, userid.Value, msf.Institution, msf.Person, true);
        }

        public IList<MessageDto> GetCustomerMessages(Guid userPersonId, DateTime validityDate, bool filterByTag, string type = "institution")
        {
            var userCustomers = UserGeoUnits.ET[userPersonId].Select(x => x.Id).ToList();

            var messages = MessageDao.SearchByUserCustomers(validityDate, userCustomers, filterByTag, type);

            return PrepareMessageList(messages, null, null, null, false);
        }

        public MessageDto Find(Guid msgId)
        {
            var message = MessageDao.Find(msgId, false);

            var messages = new List<Message>() { message };
            var result = PrepareMessageList(messages, null, null, null, true);

            return result?.Count > 0 ? result[0] : null;
        }

        public async Task<IList<MessageDto>> GetMessagesForInstitutionOrPersonAsync(Guid? institutionid, Guid? personid, DateTime from, DateTime to)
        {
            var messages = await MessageDao.SearchMessagesForInstitutionOrPersonAsync(institutionid, personid, from, to).ConfigureAwait(false);
            return PrepareMessageList(messages, instId: institutionid, personId: personid, populateResults: true);
        }

        public bool UpdateResult(Guid msg, Guid? user, string key, string desc, string msgText
            , Guid? instId = null, Guid? personId = null)
        {
            var userid = user ?? (user = SecurityService.CurrentUser.Id).Value;

            if (string.IsNullOrEmpty(key))
            {
                var defval = ReadedKey;
                key = desc = msgText = defval;
            }

            var message = MessageDao.Find(msg, false);
            var messageDto = message.CreateDto();
            messageDto.PopulateButtons(message);

            var button = messageDto.Buttons.FirstOrDefault(x => x.Key == key);
            if (button != null)
            {
                desc = button.Text;
                msgText = button.MessageDescription;
            }

            var result = MessageResultDao.FindBy(userid, msg, instId, personId)
                .FirstOrDefault(x => x.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase)) ?? new MessageResult();

            result.Message = message;
            result.Key = key;
            result.UserId = userid;
            result.Text = desc;
            result.Description = msgText;
            result.InstitutionId = instId;
            result.PersonId = personId;

            MessageResultDao.Save(result);

            return true;
        }

        public async Task<IList<MessageDto>> GetMessagesAsync(MessageSearchFilterDto msf)
        {
            var appguid = msf.Application;
            if (appguid == null)
            {
                var name = AppInfo.GetApplicationName();
                var type = AbstractEnumerationTable<ApplicationTypes, DramerexTypeDto>.ET.FirstOrDefault(x => string.Equals(x.Key, name, StringComparison.InvariantCultureIgnoreCase));
                appguid = type.Id;
            }

            var userid = msf.User;
            if (userid == null)
            {
                userid = SecurityService.CurrentUser.Id;
            }

            var employee = ManageOrgStructureService.GetEmployee(userid.Value);
            if (employee == null)
            {
                throw new ArgumentNullException("No employee");
            }

            var orgunits = ManageOrgStructureService.GetOgrUnitForEmp(employee.Id);

            IList<Message> messages = null;
            if (msf.EnforceInstitution && msf.Institution != null)
            {
                messages = await MessageDao.SearchByAsync(userid.Value, employee.PersonType.Id, orgunits.Select(x => x.Id).ToList(),
                    appguid.Value, msf.Institution.Value, msf.Person, ApplicationTypes.All.Id, DateTime.Now).ConfigureAwait(false);
            }
            else if (msf.EnforcePerson && msf.Person != null)
            {
                messages = await MessageDao.SearchByAsync(userid.Value, employee.PersonType.Id, orgunits.Select(x => x.Id).ToList(),
                    appguid.Value, msf.Institution, msf.Person.Value, ApplicationTypes.All.Id, DateTime.Now).ConfigureAwait(false);
            }
            else
            {
                messages = await MessageDao.SearchByAsync(userid.Value, employee.PersonType.Id, orgunits.Select(x => x.Id).ToList(),
                        appguid.Value, msf.Institution, msf.Person, ApplicationTypes.All.Id, DateTime.Now).ConfigureAwait(false);
            }

            return PrepareMessageList(messages, userid.Value, msf.Institution, msf.Person, true);
        }

        private IList<MessageDto> PrepareMessageList(IList<Message> msgs, Guid? userid = null, Guid? instId = null, Guid? personId = null, bool populateResults = true)
        {
            var result = new List<MessageDto>();

            foreach (var m in msgs)
            {
                var dto = m.CreateDto();

                dto.PopulateButtons(m);
                if (!dto.Buttons.Any())
                {
                    dto.Buttons.Add(new MessageButtonDto()
                    {
                        Id = Guid.NewGuid(),
                        Key = ReadedKey,
                        Text = ReadedKey,
                        MessageDescription = m.Description,
                        IsVirtual = true
                    });
                }

                if (populateResults) PopulateResult(dto, m, userid, instId, personId);  //results should be populated only in some cases

                result.Add(dto);
            }

            result = result.OrderBy(k => k.Priority).ThenBy(k => k.Date).ToList();

            return result;
        }

        private void PopulateResult(MessageDto r, Message msg, Guid? userid = null, Guid? instId = null, Guid? personId = null)
        {
            var list = userid != null
                ? MessageResultDao.FindBy(userid.Value, msg.Id, instId, personId)
                : MessageResultDao.FindByMessage(msg.Id, instId, personId);

            r.Results = new List<MessageResultDto>();
            foreach (var m in list)
            {
                var dto = m.CreateDto();
                dto.UserName = SecurityService.GetUser(dto.UserId)?.Name;
                r.Results.Add(dto);
            }
        }

        /// <summary>
        /// System usage: Brojevi nepročitanih poruka za određene korisnike
        /// </summary>
        /// <param name="msf">search criteria </param>
        public Dictionary<Guid, int> GetCountsForCustomers(MessageSearchFilterDto msf)
        {
            var appguid = msf.Application;
            if (appguid == null)
            {
                var name = AppInfo.GetApplicationName();
                var type = AbstractEnumerationTable<ApplicationTypes, DramerexTypeDto>.ET.FirstOrDefault(x => string.Equals(x.Key, name, StringComparison.InvariantCultureIgnoreCase));
                appguid = type.Id;
            }

            var userid = msf.User ?? SecurityService.CurrentUser.Id;
            var employee = ManageOrgStructureService.GetEmployee(userid);
            if (employee == null)
            {
                throw new ArgumentNullException("No employee");
            }

            var orgunits = ManageOrgStructureService.GetOgrUnitForEmp(employee.Id);

            var messages = MessageDao.SearchBy(userid, employee.PersonType.Id, orgunits.Select(x => x.Id).ToList(),
                appguid, msf.Institution, msf.Person, ApplicationTypes.All.Id, DateTime.Now, null, msf.InstitutionGuids, msf.PersonGuids, null);

            var result = new Dictionary<Guid, int>();

            foreach (var msg in messages)
            {
                var instances = new List<Guid>();
                if (msf.InstitutionGuids != null)
                {
                    instances = msg.Relations.Select(x => x.Institution).Where(x => msf.InstitutionGuids.Contains(x)).ToList();
                }
                else if (msf.PersonGuids != null)
                {
                    instances = msg.Relations.Select(x => x.Person).Where(x => msf.PersonGuids.Contains(x)).ToList();
                }

                foreach (var instance in instances)
                {
                    if (instance == Guid.Empty) continue;

                    if (!result.TryAdd(instance, 1))
                    {
                        result[instance]++;
                    }
                }
            }

            return result;
        }
    }
}
