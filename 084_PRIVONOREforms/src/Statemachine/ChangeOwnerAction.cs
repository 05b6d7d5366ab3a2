/*
 * Changes a contract's owner in two passes through the same action. On the first pass, with no
 * confirmation under CHANGE_OWNER, it marks the process to skip its next action and returns a
 * pending user action that lists candidate owners. On a later pass that carries the chosen user's
 * id under that key, it saves the contract with the new owner and refreshes the owner on both
 * copies of the form. A context that is not an IUserConfirmationProcess never reaches the save
 * branch.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Common.Dao.Contract;
using PRIVONOR.Eforms.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Common.Domain;

namespace PRIVONOR.Eforms.Statemachine;

public class ChangeOwnerAction : DalnetixAction<FormProcess>
{
    public const string ConfirmKey = "CHANGE_OWNER";
    public string RoleName { get; set; } = "All.Contract.ChangeOwner";

    public IContractDao ContractDao { get; set; }
    public ISecurityService SecurityService { get; set; }
    public IUserDao UserDao { get; set; }

    public ChangeOwnerAction(IContractDao noteDao, ISecurityService securityService, IUserDao userDao)
    {
        ContractDao = noteDao;
        SecurityService = securityService;
        UserDao = userDao;
    }

    protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
    {
        var result = ChangeOwner(context);
        return Task.FromResult(result);
    }

    public IActionResult ChangeOwner(FormProcess context)
    {
        if ((context as IUserConfirmationProcess)?.HasConfirmationKey(ConfirmKey) == true)
        {
            var newOwnerId = ((IUserConfirmationProcess)context).GetConfirmationKeyValue<Guid>(ConfirmKey);
            StoreNewOwner(context, newOwnerId);
            return Done(context.Data);
        }

        if (context is IUserConfirmationProcess process)
        {
            process.SkipNextAction = true;
        }

        var roles = SecurityService.GetUserRoles(SecurityService.CurrentUser.Login);
        // Keeps only the role named by RoleName, so the list is empty when the current user does
        // not hold that role.
        roles = roles.Where(x => x.Code == RoleName).ToList();

        var uaRes = new UserAction(ConfirmKey, Guid.NewGuid());

        var users = UserDao.GetUsersForRoleFromDataOwners(roles, SecurityService.CurrentUser.Id);
        // Candidates are sorted by display name, and each option's value is the user's id as text.
        var rp = users.Select(x => new SelectListItemWithValidDto()
        {
            Text = x.Name,
            Value = x.Id.ToString(),

        }).OrderBy(x => x.Text).ToList();
        
        uaRes.Data["Owners"] = rp;

        return new UserActionActionResult(uaRes)
        {
            State = Welvolor.StateMachine.ResultState.Pending,
        };
    }

    private void StoreNewOwner(FormProcess context, Guid userid)
    {
        var contract = ContractDao.Find(context.Form.Id);
        contract.Owner = new User(userid);

        ContractDao.Save(contract);

        // The user is loaded after the save so that Form and CurrentForm both show the same owner
        // details.
        var user = UserDao.Find(userid);
        context.Form.PopulateOwner(user);
        context.CurrentForm.PopulateOwner(user);
    }
}
