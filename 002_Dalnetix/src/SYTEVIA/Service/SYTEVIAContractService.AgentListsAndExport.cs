/*
 * Provides the SYTEVIA contract service with lists scoped to an agent and the steps that prepare a
 * contract export or email. The three private list methods run raw SQL through NHibernate. Each
 * keeps only contracts whose CF_EX_OZ field names a person, drops contracts whose state key is in
 * a fixed exclusion list, and maps the Person and ContractDomain entities it gets back to DTOs.
 * The two Prepare methods pick templates using the settings from SyteviaSettingsProvider and
 * report problems through an error dictionary keyed by message code. They also build a
 * comma-separated recipient list from the configured addresses plus, optionally, the contract
 * person's work email; PrepareSyteviaExport additionally prints the contract and renames the file
 * it produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.SYTEVIA.Service.Settings;
using NHibernate;
using NHibernate.Transform;
using NHibernate.Type;
using Spring.Data.NHibernate;
using Spring.Transaction.Interceptor;

namespace Dalnetix.SYTEVIA.Service
{
    public partial class SYTEVIAContractService : IJOIContractService
    {
        /// <summary>
        /// Returns one DTO per contract holder whose contract's CF_EX_OZ value is a person in the
        /// agent's hierarchy, with Agent set to that named person. A hierarchy row is kept when the
        /// agent is its Parent, DirectParent or own ID_0010, so the agent's own contracts are
        /// included too.
        /// </summary>
        private List<SyteviaPersonDto> ListPersonsForAgent(Guid agentId)
        {
            // NHibernate expands {p.*} and {oz.*} into Person columns, so each row arrives as a
            // two-element array: the contract holder at index 0 and the CF_EX_OZ person at index
            // 1. The inner distinct collapses several contracts between the same pair into one
            // row. VALUE_3111 holds text, so the hierarchy ids are cast to nvarchar before the
            // comparison.
            var q = ((ISQLQuery)Dao.CreateSQLQuery(@"declare @struct table (PER uniqueidentifier, DIR_PAR uniqueidentifier, PAR uniqueidentifier)
insert into @struct select * from vw_T0022_BERELATION_Hierarchy_SYTEVIA where :agentId in (Parent, DirectParent, ID_0010)

select {p.*}, {oz.*} from (
select distinct p.ID_0010,
 cast(cv.VALUE_3111 as uniqueidentifier) OZ
 from vw_T3100_CONTRACT c
	join vw_T0023_BEITYPE cps on cps.ID_0023 = c.ID_0023_COSTATETYPE
		and cps.KEY_0023 not in ('SMLOUVA_UKONCENA', 'VYRAZENO')
join vw_T3111_COVALUE cv on cv.ID_3100_CONTRACT = c.ID_3100
join vw_T3108_COFIELD cf on cf.ID_3108 = cv.ID_3108_COFIELD
                            and cf.KEY_3108 = 'CF_EX_OZ'
join vw_T0010_PERSON p on p.ID_0010 = c.ID_0010_PERSON
where cv.VALUE_3111 in (select cast(s.PER as nvarchar(60)) from @struct s)
) d
join T0010_PERSON p on p.ID_0010 = d.ID_0010
--join T0017_WORKPLACE pWork on p.ID_0010 = pWork.ID_0010_PERSON
--join T0011_ADDRESS pAddr on pAddr.ID_0011 = pWork.ID_0011_ADDRESS
join T0010_PERSON oz on oz.ID_0010 = d.OZ
--join T0017_WORKPLACE ozWork on oz.ID_0010 = ozWork.ID_0010_PERSON
--join T0011_ADDRESS ozAddr on ozAddr.ID_0011 = ozWork.ID_0011_ADDRESS"))
                .AddEntity("p", typeof(Person))
                .AddEntity("oz", typeof(Person))
                .SetParameter("agentId", agentId.ToString());
            
            return q.List<object[]>().Select(p =>
            {
                var i = (p[0] as Person).CreateDto<SyteviaPersonDto>();
                // The ordering key is 0 for a Company address type and 1 otherwise. FirstOrDefault
                // therefore takes a company address if any workplace has one, and otherwise the
                // first other address. A person with no workplaces gets a null Address.
                i.Address = (p[0] as Person).Workplaces.Select(w => w.Address).OrderBy(x =>
                    x.AddressType.Id == AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Company).Id ? 0 : 1).FirstOrDefault()?.CreateDto();
                i.Agent = (p[1] as Person).CreateDto();
                return i;
            }).ToList();
        }
        
        /// <summary>
        /// Lists non-excluded contracts assigned through CF_EX_OZ to anyone in the agent's
        /// hierarchy. Each contract comes with its CF_EX_OZ person and its CF_M_DAY, CF_M_CSP and
        /// CF_M_CASTKA values.
        /// </summary>
        private List<SyteviaAgentContractDto> ListContractsForAgent(Guid agentId)
        {
            // The first half of the union returns directly assigned contracts. The second returns
            // child contracts (ID_3100_PARENT) whose parent is assigned, provided both parent and
            // child have allowed states. For children, C_NUM is read from the parent while C_DATE
            // and C_AMOUNT come from the child. The value fields are left-joined, so missing
            // values come back as null rather than dropping the contract.
            return ((ISQLQuery)Dao.CreateSQLQuery(@"declare @struct table (PER nvarchar(60))
insert into @struct select ID_0010 from vw_T0022_BERELATION_Hierarchy_SYTEVIA
where :agentId in (Parent, DirectParent, ID_0010)

declare @cfDate uniqueidentifier
declare @cfNum uniqueidentifier
declare @cfAmount uniqueidentifier
set @cfDate = (select ID_3108 from vw_T3108_COFIELD where KEY_3108 = 'CF_M_DAY')
set @cfNum = (select ID_3108 from vw_T3108_COFIELD where KEY_3108 = 'CF_M_CSP')
set @cfAmount = (select ID_3108 from vw_T3108_COFIELD where KEY_3108 = 'CF_M_CASTKA')

select c.ID_3100 ,c.ID_0010_PERSON ,c.ID_0001_SUPPLIER ,c.ID_0002_SUPPLIER ,c.ID_0090_OWNER ,c.ID_0023_COTYPE ,c.ID_3107_COTEMP ,c.ID_0023_COATTACH ,c.ID_0023_COSTATETYPE ,c.ID_0011_ADDRESS
,c.ID_3200_ACCOUNT ,c.CONTRNUM_3100 ,c.ACCEPTOR_3100 ,c.SUPPLIER_3100 ,c.STREET_3100 ,c.CITY_3100 ,c.ZIP_3100 ,c.COUNTRY_3100 ,c.DESC_3100_0 ,c.DESC_3100_1 ,c.DESC_3100_2 ,c.ACCOUNTNUM_3100
,c.ACCOUNTSPEC_3100 ,c.ACCOUNTVAR_3100 ,c.ACCOUNTKONST_3100 ,c.ACCOUNTBANK_3100 ,c.ACCOUNTIBAN_3100 ,c.RC_3100 ,c.ICO_3100 ,c.DIC_3100 ,c.PDAGREE_3100 ,c.PDAGREEDATE_3100 ,c.SIGNATURE_DATE_3100
,c.RELATEDCONTRNUM_3100 ,c.ADDDATE_3100 ,c.ADDUSER_3100 ,c.CHANGEDATE_3100 ,c.CHANGEUSER_3100 ,c.FLAG_3100 ,c.ORIGIN_3100 ,c.SPECIALISTDEPUTY_3100 ,c.NEGOTIATOR_3100 ,c.PROVIDERNAME_3100
,c.PROVIDERADDRESS_3100 ,c.PROVIDERICO_3100 ,c.ID_0012_PROVIDER ,c.ID_0010_SIGNATOR ,c.TAXABLE_FULFILLMENT_3100 ,c.EXPIRATIONDATE_3100 ,c.ID_3100_PARENT ,c.ID_0600_PRODUCT, oz.*, C_DATE, C_NUM, C_AMOUNT
from (
select cv.VALUE_3111, cvAmount.VALUE_3111 as C_AMOUNT, cvDate.VALUE_3111 as C_DATE, cvNum.VALUE_3111 as C_NUM, c.* from T3100_CONTRACT c
join vw_T0023_BEITYPE cs on cs.ID_0023 = c.ID_0023_COSTATETYPE and cs.KEY_0023 not in ('NAVYSENI_UKONCENO', 'VYBER_UKONCEN', 'SMLOUVA_UKONCENA', 'VYRAZENO')
join vw_T3111_COVALUE cv on cv.ID_0023_COTYPE = c.ID_0023_COTYPE and cv.ID_3100_CONTRACT = c.ID_3100
join vw_T3108_COFIELD cf on cf.ID_3108 = cv.ID_3108_COFIELD and cf.KEY_3108 = 'CF_EX_OZ' and cv.VALUE_3111 in (select * from @struct)
left join vw_T3111_COVALUE cvNum on cvNum.ID_0023_COTYPE = c.ID_0023_COTYPE and cvNum.ID_3100_CONTRACT = c.ID_3100 and cvNum.ID_3108_COFIELD = @cfNum
left join vw_T3111_COVALUE cvDate on cvDate.ID_0023_COTYPE = c.ID_0023_COTYPE and cvDate.ID_3100_CONTRACT = c.ID_3100 and cvDate.ID_3108_COFIELD = @cfDate
left join vw_T3111_COVALUE cvAmount on cvAmount.ID_0023_COTYPE = c.ID_0023_COTYPE and cvAmount.ID_3100_CONTRACT = c.ID_3100 and cvAmount.ID_3108_COFIELD = @cfAmount
union all
select cv.VALUE_3111, cvAmount.VALUE_3111 as C_AMOUNT, cvDate.VALUE_3111 as C_DATE, cvNum.VALUE_3111 as C_NUM, cc.* from T3100_CONTRACT cc
join vw_T0023_BEITYPE ccs on ccs.ID_0023 = cc.ID_0023_COSTATETYPE and ccs.KEY_0023 not in ('NAVYSENI_UKONCENO', 'VYBER_UKONCEN', 'SMLOUVA_UKONCENA', 'VYRAZENO')
join vw_T3100_CONTRACT c on c.ID_3100 = cc.ID_3100_PARENT
join vw_T0023_BEITYPE cs on cs.ID_0023 = c.ID_0023_COSTATETYPE and cs.KEY_0023 not in ('NAVYSENI_UKONCENO', 'VYBER_UKONCEN', 'SMLOUVA_UKONCENA', 'VYRAZENO')
join vw_T3111_COVALUE cv on cv.ID_0023_COTYPE = c.ID_0023_COTYPE and cv.ID_3100_CONTRACT = c.ID_3100
join vw_T3108_COFIELD cf on cf.ID_3108 = cv.ID_3108_COFIELD and cf.KEY_3108 = 'CF_EX_OZ' and cv.VALUE_3111 in (select * from @struct)
left join vw_T3111_COVALUE cvNum on cvNum.ID_0023_COTYPE = c.ID_0023_COTYPE and cvNum.ID_3100_CONTRACT = c.ID_3100 and cvNum.ID_3108_COFIELD = @cfNum
left join vw_T3111_COVALUE cvDate on cvDate.ID_0023_COTYPE = cc.ID_0023_COTYPE and cvDate.ID_3100_CONTRACT = cc.ID_3100 and cvDate.ID_3108_COFIELD = @cfDate
left join vw_T3111_COVALUE cvAmount on cvAmount.ID_0023_COTYPE = cc.ID_0023_COTYPE and cvAmount.ID_3100_CONTRACT = cc.ID_3100 and cvAmount.ID_3108_COFIELD = @cfAmount
) c
join T0010_PERSON oz on oz.ID_0010 = c.VALUE_3111
"))
                .AddEntity("c", typeof(ContractDomain))
                .AddEntity("oz", typeof(Person))
                .AddScalar("C_DATE", NHibernateUtil.DateTime)
                .AddScalar("C_NUM", NHibernateUtil.String)
                .AddScalar("C_AMOUNT", NHibernateUtil.Decimal)
                .SetParameter("agentId", agentId)
                .List<object[]>().Select(i =>
                {
                    // Indexes follow the AddEntity/AddScalar order: 0 contract, 1 CF_EX_OZ person,
                    // 2 C_DATE, 3 C_NUM, 4 C_AMOUNT.
                    var contract = (i[0] as ContractDomain).CreateDto<SyteviaAgentContractDto>();
                    contract.Agent = (i[1] as Person).CreateDto();

                    // A null or non-DateTime scalar leaves Date null instead of throwing; the same
                    // pattern guards the number and the amount below.
                    contract.Date = i[2] == null || !(i[2] is DateTime) ? null : (i[2] as DateTime?);
                    contract.ContractNumber = i[3] != null && i[3] is string ? (i[3] as string) : null;
                    contract.Value = i[4] as decimal?;

                    return contract;
                }).ToList();
        }

        /// <summary>
        /// Returns the active (FLAG_0010 'A') persons named in the CF_EX_OZ field of the given
        /// person's contracts whose state is not excluded. Each person gets the same company-first
        /// address choice as ListPersonsForAgent.
        /// </summary>
        private List<PersonSimpleDto> ListOZForPerson(Guid personId)
        {
            // A person named on several contracts comes back once per contract, so Distinct runs
            // on the loaded entities before mapping.
            return ((ISQLQuery)Dao
                .CreateSQLQuery(@"
declare @oz uniqueidentifier = (select ID_3108 from vw_T3108_COFIELD where KEY_3108 = 'CF_EX_OZ')

select {p.*} from vw_T3100_CONTRACT c
join vw_T3111_COVALUE cv on cv.ID_0023_COTYPE = c.ID_0023_COTYPE and cv.ID_3100_CONTRACT = c.ID_3100 and cv.ID_3108_COFIELD = @oz
join vw_T0023_BEITYPE cs on cs.ID_0023 = c.ID_0023_COSTATETYPE and cs.KEY_0023 not in ('NAVYSENI_UKONCENO', 'VYBER_UKONCEN', 'SMLOUVA_UKONCENA', 'VYRAZENO')
join T0010_PERSON p on cast(p.ID_0010 as nvarchar(50)) = cv.VALUE_3111
where p.FLAG_0010 = 'A' and c.ID_0010_PERSON = :personId
"))
                .AddEntity("p", typeof(Person))
                .SetParameter("personId", personId)
                .List<Person>().Distinct().Select(p =>
                {
                    var i = p.CreateDto();
                    i.Address = p.Workplaces.Select(w => w.Address).OrderBy(x =>
                        x.AddressType.Id == AddressTypes.ET.FindByEnum(AddressTypes.AddressTypeEnum.Company).Id ? 0 : 1).FirstOrDefault()?.CreateDto();
                    return i;
                }).ToList();
        }

        public PersonSimpleDto FindPerson(Guid id)
        {
            return PersonSearchService.GetPersonDetail(id);
        }

        /// <summary>
        /// The result is only whether ContractDao.Find returns a contract for the id; the false
        /// argument is passed through as is.
        /// </summary>
        public bool CanSeeContract(Guid id)
        {
            return ContractDao.Find(id, false) != null;
        }

        [Transaction]
        public string PrepareSyteviaExport(Guid contractId, Guid contractPersonId, Guid contractStateId, Guid contractTypeId, List<Guid> roles, 
            out PrintTemplateDto emailTemplate, out string to, out Dictionary<string, List<string>> error)
        {
            // The out values are set first, so every early return leaves emailTemplate and to null
            // and error as an empty-or-filled dictionary, never null.
            emailTemplate = null;
            to = null;
            error = new Dictionary<string, List<string>>();

            var ms = SyteviaSettingsProvider.Settings;
            // Take(2) is enough to tell none, exactly one and more than one apart without loading
            // every match.
            var templates = ContractService.ListTemplatesFor(contractStateId, contractTypeId, roles).Where(t => t.Name.StartsWith(ms.EmailTemplateStartsWith)).Take(2).ToList();
            if (templates.Count > 1)
            {
                // The message argument is the prefix, a dash, then the matching names joined by
                // commas.
                error.Add("ErrMultipleTemplateStartsWith", new List<string> { $"{ms.EmailTemplateStartsWith}-{string.Join(",", templates.Select(t => t.Name))}" });
                return null;
            }
            if (!templates.Any())
            {
                error.Add("ErrNoTemplateStartingWithFound", new List<string>{ ms.EmailTemplateStartsWith });
                return null;
            }

            // The match is reversed: an email template qualifies when its own name is a prefix of
            // the chosen print template's name. For example, print template "EXP Offer Bank"
            // matches email template "EXP Offer". All templates are loaded and then filtered in
            // memory.
            var templatesEmail = PrintTemplateDao.List().ToList().Where(t => templates[0].Name.StartsWith(t.Name)).Take(2).ToList();
            if (templatesEmail.Count > 1)
            {
                error.Add("ErrMultipleEmailTemplateStartsWith", new List<string> { $"{templates[0].Name}-{string.Join(",", templatesEmail.Select(t => t.Name))}" });
                return null;
            }
            if (templatesEmail.Any() == false)
            {
                // This reuses the no-template key, here with the print template's name as the
                // argument.
                error.Add("ErrNoTemplateStartingWithFound", new List<string> { templates[0].Name });
                return null;
            }

            emailTemplate = templatesEmail[0].CreateDto();
            // Print produces the document and returns the path of the generated file, which is
            // then renamed.
            var path = ContractService.Print(contractId, templates[0].Id, true, false, null);
            // Every occurrence of the prefix is replaced with today's date as yyyyMMdd and the
            // result is trimmed. The directory and extension are taken from the printed file.
            var newName = templates[0].Name.Replace(ms.EmailTemplateStartsWith, DateTime.Today.ToString("yyyyMMdd")).Trim();
            newName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), newName + System.IO.Path.GetExtension(path));
            // File.Move throws when the destination already exists, so a file left by an earlier
            // export with the same template on the same day is deleted first.
            if (System.IO.File.Exists(newName))
                System.IO.File.Delete(newName);
            System.IO.File.Move(path, newName);
            path = newName;

            // When SendEmailToClient is set, this takes the first non-empty work email among the
            // contract person's workplaces. OrderByDescending on the bool puts addresses marked
            // IsMailAddress first.
            string agentEmail = !ms.SendEmailToClient ? null : WorkplaceDao.PersonFindWithWorkplace(contractPersonId, null)
                .Where(w => !string.IsNullOrEmpty(w.Address.EmailWork))
                .OrderByDescending(w => w.Address.IsMailAddress)
                .Select(w => w.Address.EmailWork).FirstOrDefault();

            // Union also removes duplicates, and the Where drops the null agentEmail. For example,
            // SendTo {"a@x"} with agentEmail "a@x" gives "a@x", and with agentEmail null it gives
            // "a@x" as well.
            to = string.Join(",", ms.SendTo.Union(new[] { agentEmail }).Where(s => !string.IsNullOrWhiteSpace(s)));
            return path;
        }

        /// <summary>
        /// Follows the same recipient rules as PrepareSyteviaExport, but takes the email template
        /// by exact name and prints nothing.
        /// </summary>
        [Transaction]
        public bool PrepareSyteviaEmail(Guid contractId, Guid contractPersonId, string emailTemplateName, 
            out PrintTemplateDto emailTemplate, out string to, out Dictionary<string, List<string>> error)
        {
            emailTemplate = null;
            to = null;
            error = new Dictionary<string, List<string>>();

            var ms = SyteviaSettingsProvider.Settings;
            // The name must match exactly, and with duplicate names the first template returned by
            // the DAO wins.
            var template = PrintTemplateDao.List().FirstOrDefault(t => t.Name == emailTemplateName);
            if (template == null)
            {
                error.Add("ErrNoTemplateStartingWithFound", new List<string> { emailTemplateName });
                return false;
            }

            emailTemplate = template.CreateDto();

            // Same recipient choice as in PrepareSyteviaExport: a work email is used only when
            // SendEmailToClient is set, and a mail-address entry is preferred.
            string agentEmail = !ms.SendEmailToClient ? null : WorkplaceDao.PersonFindWithWorkplace(contractPersonId, null)
                .Where(w => !string.IsNullOrEmpty(w.Address.EmailWork))
                .OrderByDescending(w => w.Address.IsMailAddress)
                .Select(w => w.Address.EmailWork).FirstOrDefault();

            // Configured addresses and the optional person email are merged without duplicates or
            // blanks.
            to = string.Join(",", ms.SendTo.Union(new[] { agentEmail }).Where(s => !string.IsNullOrWhiteSpace(s)));
            return true;
        }
    }
}
