/*
 * Records audit entries as a header row plus key/value item rows, and reads them back as DTOs. The
 * Audit overloads fill in defaults in turn (the current time, the current user, the application
 * name and the Other status) before the fullest overload resolves lookup ids, asks a data adapter
 * for pairs, and saves the header and then each item. AuditBatch and StartSession instead hand the
 * header and all items to the DAO in one SaveBatch call. Application, section and action keys
 * missing from their enumeration tables are added on first use, while the instance key must
 * already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Audit.Contract;
using PRIVONOR.Configuration.ApplicationInfo;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core;
using Spring.Transaction.Interceptor;
using Dalnetix.Core.Dao;
using Dalnetix.Audit.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Domain;
using Dalnetix.Audit.Contract.ET;
using Dalnetix.Audit.Contract.Dto;
using Spring.Util;

namespace Dalnetix.Audit
{
    public class AuditService : IAuditService
    {

        /// <summary>
        /// Supplies the application name and the current user id used by the user-less overloads
        /// and AuditBatch.
        /// </summary>
        public AppInfoProvider AppInfo { set; get; }
        public IDramerexTypeDao DramerexTypeDao { set; get; }
        public IDramerexTypeGroupDao DramerexTypeGroupDao { set; get; }
        public IAuditHeaderDao AuditHeaderDao { set; get; }
        public IDao<Domain.AuditItem> AuditItemDao { set; get; }
        /// <summary>
        /// Key into the application instance table; it must name an existing entry, since
        /// GetInstance and GetDefaultAppInstance match it with First, which throws when nothing
        /// matches.
        /// </summary>
        public string ApplicationInstance { get; set; }
        /// <summary>
        /// Picks the IDataAdapter that turns the section, action and raw data object into the
        /// key/value pairs stored as items.
        /// </summary>
        public IDataAdapterFactory DataAdapterFactory { get; set; }

        /// <summary>
        /// Matches the configured application name case-insensitively; unlike GetApplication it
        /// never adds an entry and returns null when none matches.
        /// </summary>
        public virtual DramerexTypeDto GetDefaultApplication()
        {
            string key = AppInfo.GetApplicationName();
            return AbstractEnumerationTable<ApplicationTypes, DramerexTypeDto> .ET.FirstOrDefault(x => string.Equals(x.Key, key, StringComparison.InvariantCultureIgnoreCase));
        }

        public virtual DramerexTypeDto GetDefaultAppInstance()
        {
            return AbstractEnumerationTable<ApplicationInstanceTypes, DramerexTypeDto> .ET.First(x => x.Key.Equals(ApplicationInstance, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Stamps the current time and passes on to the overload that resolves the user.
        /// </summary>
        [TransactionAttribute]
        public void Audit(string section, string action, Object data)
        {
            DateTime now = DateTime.Now.ToUtcKind();
            Audit(now, section, action, data);
        }

        /// <summary>
        /// Stamps the current time but uses the given user id, so no signed-in user is needed.
        /// </summary>
        [TransactionAttribute]
        public void Audit(string section, string action, Object data, Guid id)
        {
            DateTime now = DateTime.Now.ToUtcKind();
            Audit(now, section, action, data, id);
        }

        [TransactionAttribute]
        public void Audit(DateTime date, string section, string action, Object data)
        {
            // With no signed-in user nothing is written and no error is raised; otherwise the text
            // is parsed as a Guid, which throws FormatException if it is not GUID-shaped.
            string userId = AppInfo.GetCurrentUserId();

            if (userId == null)
                return;

            Audit(date, section, action, data, new Guid(userId));
        }

        [TransactionAttribute]
        public void Audit(DateTime date, string section, string action, Object data, Guid userId)
        {
            // Fills in the configured application name and the Other status.
            Audit(date, AppInfo.GetApplicationName(), section, action, data, userId, AuditStatusTypes.Other);
        }

        [TransactionAttribute]
        public void Audit(DateTime date, string application, string section, string action, Object data, Guid userId, DramerexTypeDto status)
        {
            // A null payload becomes an empty dictionary, so the adapter factory always receives
            // an object.
            if (data == null)
            {
                data = new Dictionary<string, object>();
            }
            // The null checks run before the lookups because GetSection and GetAction would
            // otherwise add a table entry keyed null.
            AssertUtils.ArgumentNotNull(section, "section");
            AssertUtils.ArgumentNotNull(action, "action");
            Guid appId = GetApplication(application);
            Guid appInstanceId = GetInstance();
            Guid actionId = GetAction(action).Id;
            Guid sectionId = GetSection(section).Id;
            IDataAdapter dataAdapter = DataAdapterFactory.GetDataAdapter(section, action, data);

            Domain.AuditHeader auditHeader = new Domain.AuditHeader();
            auditHeader.User = new User(userId);
            auditHeader.Application = new DramerexType(appId);
            auditHeader.AppInstance = new DramerexType(appInstanceId);
            auditHeader.Section = new DramerexType(sectionId);
            auditHeader.Action = new DramerexType(actionId);
            // status must be non-null; only its Id is kept.
            auditHeader.Status = new DramerexType(status.Id);
            auditHeader.Date = date;
            // The header is saved first and replaced by what the DAO returns, so every item below
            // references the saved header.
            auditHeader = AuditHeaderDao.Save(auditHeader);
            // With no security context the principal passed is null; an ImpersonatedBy item is
            // saved only when Describe returns non-null, and it precedes the data items.
            string impInfo = Dalnetix.Core.ImpersonationClaims.Describe(SecurityPrincipalHelper.Context?.CurrentPrincipal);
            if (impInfo != null)
                AuditItemDao.Save(new Domain.AuditItem { Audit = auditHeader, Key = "ImpersonatedBy", Value = impInfo });
            foreach (KeyValuePair<string, Object> pair in dataAdapter.GetData())
            {
                Domain.AuditItem auditItem = new Domain.AuditItem();
                auditItem.Audit = auditHeader;
                auditItem.Key = pair.Key;
                // A decimal fills NumericValue, a DateTime fills DateValue, and any non-null value
                // also gets its ToString text. So 12.5m stores 12.5 plus its culture-formatted
                // text, an int 5 stores only the text "5", and a null value stores just the key.
                if (pair.Value is decimal)
                {
                    decimal val = (decimal)pair.Value;
                    auditItem.NumericValue = val;
                }
                if (pair.Value is DateTime)
                {
                    DateTime val2 = (DateTime)pair.Value;
                    auditItem.DateValue = val2;
                }
                if (pair.Value != null)
                    auditItem.Value = pair.Value.ToString();
                AuditItemDao.Save(auditItem);
            }
        }

        /// <summary>
        /// Takes the same inputs as Audit(section, action, data) but builds the header and items in
        /// memory and passes them to SaveBatch together. Items are not given the header here, and
        /// no ImpersonatedBy item is added.
        /// </summary>
        [TransactionAttribute]
        public void AuditBatch(string section, string action, Object data)
        {
            string userId = AppInfo.GetCurrentUserId();

            if (userId == null)
                return;

            if (data == null)
            {
                data = new Dictionary<string, object>();
            }
            AssertUtils.ArgumentNotNull(section, "section");
            AssertUtils.ArgumentNotNull(action, "action");
            DateTime date = DateTime.Now.ToUtcKind();

            string application = AppInfo.GetApplicationName();
            Guid appId = GetApplication(application);
            Guid appInstanceId = GetInstance();
            Guid actionId = GetAction(action).Id;
            Guid sectionId = GetSection(section).Id;
            IDataAdapter dataAdapter = DataAdapterFactory.GetDataAdapter(section, action, data);

            Domain.AuditHeader auditHeader = new Domain.AuditHeader();
            auditHeader.User = new User(new Guid(userId));
            auditHeader.Application = new DramerexType(appId);
            auditHeader.AppInstance = new DramerexType(appInstanceId);
            auditHeader.Section = new DramerexType(sectionId);
            auditHeader.Action = new DramerexType(actionId);
            auditHeader.Status = new DramerexType(AuditStatusTypes.Other.Id);
            auditHeader.Date = date;
            IList<KeyValuePair<string, Object>> dada = dataAdapter.GetData();
            // The list capacity is preset to the adapter's pair count.
            List<Domain.AuditItem> items = new List<Domain.AuditItem>(dada.Count);
            foreach (KeyValuePair<string, Object> pair in dada)
            {
                Domain.AuditItem auditItem = new Domain.AuditItem();
                auditItem.Key = pair.Key;
                if (pair.Value is decimal)
                {
                    decimal val = (decimal)pair.Value;
                    auditItem.NumericValue = val;
                }
                if (pair.Value is DateTime)
                {
                    DateTime val2 = (DateTime)pair.Value;
                    auditItem.DateValue = val2;
                }
                if (pair.Value != null)
                    auditItem.Value = pair.Value.ToString();
                items.Add(auditItem);
            }
            AuditHeaderDao.SaveBatch(auditHeader, items);
        }

        /// <summary>
        /// The instance key comes from the argument, not from ApplicationInstance, and is matched
        /// with First, so an unknown instance throws instead of being added. Null items become an
        /// empty list, and the returned id identifies the header for later AppendItems calls.
        /// </summary>
        [TransactionAttribute]
        public Guid StartSession(string application, string appInstance, string section, string action, DramerexTypeDto status, Guid userId, IList<AuditValueDto> items)
        {
            AssertUtils.ArgumentNotNull(section, "section");
            AssertUtils.ArgumentNotNull(action, "action");
            Domain.AuditHeader auditHeader = new Domain.AuditHeader();
            auditHeader.User = new User(userId);
            auditHeader.Application = new DramerexType(GetApplication(application));
            auditHeader.AppInstance = new DramerexType(AbstractEnumerationTable<ApplicationInstanceTypes, DramerexTypeDto>.ET.First(x => x.Key.Equals(appInstance, StringComparison.InvariantCultureIgnoreCase)).Id);
            auditHeader.Section = new DramerexType(GetSection(section).Id);
            auditHeader.Action = new DramerexType(GetAction(action).Id);
            auditHeader.Status = new DramerexType(status.Id);
            auditHeader.Date = DateTime.Now.ToUtcKind();
            return AuditHeaderDao.SaveBatch(auditHeader, (items ?? new List<AuditValueDto>()).Select(CreateItem).ToList()).Id;
        }

        [TransactionAttribute]
        public void AppendItems(Guid auditId, IList<AuditValueDto> items)
        {
            // Null or empty input returns without touching the DAO.
            if (items == null || items.Count == 0)
                return;
            AuditHeaderDao.AppendItems(auditId, items.Select(CreateItem).ToList());
        }

        /// <summary>
        /// Copies the DTO fields and re-tags DateValue as UTC with SpecifyKind, which does not
        /// shift the clock value: 14:00 Local stays 14:00, now marked Utc.
        /// </summary>
        private static Domain.AuditItem CreateItem(AuditValueDto item)
        {
            return new Domain.AuditItem
            {
                Key = item.Key,
                Value = item.Value,
                NumericValue = item.NumericValue,
                DateValue = item.DateValue == null ? null : DateTime.SpecifyKind(item.DateValue.Value, DateTimeKind.Utc)
            };
        }

        /// <summary>
        /// Rejects a null filter, passes each filter field to the DAO search, and maps every
        /// returned header through CreateDto.
        /// </summary>
        [TransactionAttribute]
        public IList<AuditRecordDto> Search(AuditSearchFilterDto filter)
        {
            List<AuditRecordDto> result = new List<AuditRecordDto> ();
            AssertUtils.ArgumentNotNull(filter, "filter");
            IList<Domain.AuditHeader> auditHeaders = AuditHeaderDao.Search(
                filter.ApplicationId, 
                filter.ApplicationInstanceId, 
                filter.SectionId, 
                filter.ActionId, 
                filter.UserId, 
                filter.DateFrom, 
                filter.DateTo, 
                filter.Key,
                filter.Value);
            result.AddRange(auditHeaders.Select(x => CreateDto(x)));
            return result;
        }

        /// <summary>
        /// A null Items collection yields a DTO without items, and only Active items are copied.
        /// </summary>
        private AuditRecordDto CreateDto(Domain.AuditHeader x)
        {
            AuditRecordDto dto = new AuditRecordDto();
            dto.Id = x.Id;
            dto.Date = x.Date;
            dto.User = x.User.Id;
            dto.Application = x.Application.CreateBaseDto();
            dto.AppInstance = x.AppInstance.CreateBaseDto();
            dto.Section = x.Section.CreateBaseDto();
            dto.Action = x.Action.CreateBaseDto();
            dto.Status = x.Status.CreateBaseDto();
            if (x.Items != null)
            {
                foreach (Domain.AuditItem item in x.Items)
                {
                    if (item.Flag == Core.Domain.ObjectState.Active)
                    {
                        Contract.Dto.AuditItemDto itemDto = new Contract.Dto.AuditItemDto();
                        itemDto.Id = item.Id;
                        itemDto.Key = item.Key;
                        itemDto.Value = item.Value;
                        // The typed value replaces the stored text: NumericValue wins, then
                        // DateValue. If both are set, the number is kept.
                        if (item.NumericValue.HasValue)
                        {
                            itemDto.Value = item.NumericValue.Value;
                        }
                        else if (item.DateValue.HasValue)
                        {
                            itemDto.Value = item.DateValue.Value;
                        }
                        dto.Items.Add(itemDto);
                    }
                }
            }
            return dto;
        }

        /// <summary>
        /// Throws InvalidOperationException through First when ApplicationInstance matches no
        /// entry.
        /// </summary>
        private Guid GetInstance()
        {
            return AbstractEnumerationTable<ApplicationInstanceTypes, DramerexTypeDto> .ET.First(x => x.Key.Equals(ApplicationInstance, StringComparison.InvariantCultureIgnoreCase)).Id;
        }

        /// <summary>
        /// Matches case-insensitively. A missing key is added with Key and Name equal to the
        /// argument and Sorder 0, then looked up again so the table's own entry is returned. After
        /// "Export" is added this way, a later "EXPORT" finds it.
        /// </summary>
        public DramerexTypeDto GetAction(string action)
        {
            DramerexTypeDto dto = AbstractEnumerationTable<ActionTypes, DramerexTypeDto> .ET.FirstOrDefault(x => string.Equals(x.Key, action, StringComparison.InvariantCultureIgnoreCase));
            if (dto == null)
            {
                dto = new DramerexTypeDto();
                dto.Key = action;
                dto.Name = action;
                dto.Sorder = 0;
                AbstractEnumerationTable<ActionTypes, DramerexTypeDto> .ET.Add(dto);
                dto = AbstractEnumerationTable<ActionTypes, DramerexTypeDto> .ET.First(x => string.Equals(x.Key, action, StringComparison.InvariantCultureIgnoreCase));
            }
            return dto;
        }

        /// <summary>
        /// Follows the same find-or-add pattern as GetAction but returns only the entry's Id.
        /// </summary>
        private Guid GetApplication(string p)
        {
            DramerexTypeDto dto = AbstractEnumerationTable<ApplicationTypes, DramerexTypeDto> .ET.FirstOrDefault(x => string.Equals(x.Key, p, StringComparison.InvariantCultureIgnoreCase));
            if (dto == null)
            {
                dto = new DramerexTypeDto();
                dto.Key = p;
                dto.Name = p;
                dto.Sorder = 0;
                AbstractEnumerationTable<ApplicationTypes, DramerexTypeDto> .ET.Add(dto);
                dto = AbstractEnumerationTable<ApplicationTypes, DramerexTypeDto> .ET.First(x => string.Equals(x.Key, p, StringComparison.InvariantCultureIgnoreCase));
            }
            return dto.Id;
        }

        /// <summary>
        /// Follows the same find-or-add pattern against the section table.
        /// </summary>
        public DramerexTypeDto GetSection(string section)
        {
            DramerexTypeDto dto = AbstractEnumerationTable<SectionTypes, DramerexTypeDto> .ET.FirstOrDefault(x => string.Equals(x.Key, section, StringComparison.InvariantCultureIgnoreCase));
            if (dto == null)
            {
                dto = new DramerexTypeDto();
                dto.Key = section;
                dto.Name = section;
                dto.Sorder = 0;
                AbstractEnumerationTable<SectionTypes, DramerexTypeDto> .ET.Add(dto);
                dto = AbstractEnumerationTable<SectionTypes, DramerexTypeDto> .ET.First(x => string.Equals(x.Key, section, StringComparison.InvariantCultureIgnoreCase));
            }
            return dto;
        }
    }
}
