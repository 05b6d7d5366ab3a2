/*
 * Creates or updates a user account from a form's NAME, EMAIL and PHONE values and ties it to the
 * form's supplier person. The email is checked for presence, then format, then use by another
 * person, and each failed check returns a Fail result with one message. The saved user is added to
 * the GDPR.Users group and published in the process output as CreatedUser. The user's person is
 * then placed in the GDPR org unit, which AssignOU creates if it does not exist yet.
 */
using PRIVONOR.Eforms.Contract.Dto;

using Welvolor.StateMachine;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Dto;
using Dalnetix.Notification.Email;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    public class CreateUserAction : DalnetixAction<FormProcess>
    {
        public ISecurityService SecurityService { get; set; }
        public IPersonSearchService PersonService { get; set; }
        public IManageOrgStructureService OrgStructureService { get; set; }
        protected HibernateDaoSupportImpl Dao { get; set; }

        private readonly IOrgUnitDao _orgUnitDao;
        private readonly IDao<OrgUnitType> _orgUnitTypeDao;

        public CreateUserAction(
            IPersonSearchService person,
            ISecurityService securityService,
            IFormValueProcessorFactory formValueProcessorFactory,
            IManageOrgStructureService orgStructureService,
            IOrgUnitDao orgUnitDao,
            IDao<OrgUnitType> orgUnitTypeDao
        )
        {
            PersonService = person;
            SecurityService = securityService;
            FormValueProcessor = formValueProcessorFactory;
            OrgStructureService = orgStructureService;
            _orgUnitDao = orgUnitDao;
            _orgUnitTypeDao = orgUnitTypeDao;
        }

        public IFormValueProcessorFactory FormValueProcessor { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context,
            CancellationToken ct = default)
        {
            var form = context.Form;

            // The processor is looked up by TypeKey, and the out value is discarded.
            var processor = FormValueProcessor.Get(form.TypeKey, out var _);
            var nameValue = processor.GetValue(form, "NAME");
            var emailValue = processor.GetValue(form, "EMAIL");
            var phoneValue = processor.GetValue(form, "PHONE");

            if (string.IsNullOrEmpty(emailValue?.Value))
            {
                var missingResult = Fail(form);
                missingResult.Messages ??= new List<string>();
                missingResult.Messages.Add(Dalnetix.Resources.SR.Messages.error_emailMissing);
                return Task.FromResult(missingResult);
            }

            if (!EmailHelper.IsValidEmail(emailValue?.Value))
            {
                var formatResult = Fail(form);
                formatResult.Messages ??= new List<string>();
                formatResult.Messages.Add(Dalnetix.Resources.SR.Messages.error_emailFormat);
                return Task.FromResult(formatResult);
            }

            UserDto userdto = SecurityService.GetUser(emailValue?.Value.Trim());
            // An existing account is reused only when it belongs to the form's supplier; for
            // example, an account with this email whose PersonId differs from SupplierId gives the
            // duplicate error.
            if (userdto != null && userdto.PersonId != form.SupplierId)
            {
                var duplicateResult = Fail(form);
                duplicateResult.Messages ??= new List<string>();
                duplicateResult.Messages.Add(Dalnetix.Resources.SR.Messages.error_emailDuplicate);
                return Task.FromResult(duplicateResult);
            }

            if (userdto == null)
            {
                userdto = new UserDto();
                userdto.Email = userdto.Login = emailValue?.Value;
            }

            userdto.Name = nameValue?.Value;
            userdto.Phone = phoneValue?.Value;
            // SupplierId must have a value at this point; if it is null, Value throws
            // InvalidOperationException.
            userdto.PersonId = form.SupplierId!.Value;

            var license = new LicenseParameters
            {
                Exclude = true
            };
            userdto = SecurityService.SaveUser(userdto, false, true, false, false, license);

            // A failing group add throws ApplicationException instead of returning a Fail result.
            if (SecurityService.AddUserToGroup(userdto, "GDPR.Users").Result == OperationResultDto.OpResult.Fail)
            {
                throw new ApplicationException("AddUserToGroup failed.");
            }

            // The user is stored in OutputData before the org unit step, under the key
            // CreatedUser.
            context.OutputData["CreatedUser"] = userdto;

            AssignOU(userdto);

            SendInfoEmail(userdto);

            return Task.FromResult<IActionResult>(Done(form));
        }

        private void SendInfoEmail(UserDto userdto)
        {
        }

        /// <summary>
        /// Looks up the active org unit whose Idno3 is GDPR and creates and saves it when none is
        /// found. The user's person is then added to that unit, with true as the final argument.
        /// </summary>
        private void AssignOU(UserDto userDto)
        {
            var gdprOrgUnit = _orgUnitDao.GetActive().FirstOrDefault(x => x.Idno3 == "GDPR");

            if (gdprOrgUnit == null)
            {
                // First throws InvalidOperationException when no active org unit type has the key
                // LINE.
                var orgType = _orgUnitTypeDao.GetActive().First(x => "LINE".Equals(x.Key));

                gdprOrgUnit = new OrgUnit
                {
                    Idno3 = "GDPR",
                    Type = orgType,
                    Name = "GDPR"
                };

                gdprOrgUnit = _orgUnitDao.Save(gdprOrgUnit);
            }

            OrgStructureService.AddUserToOrgUnit(userDto.PersonId, gdprOrgUnit.Id, true);
        }
    }
}
