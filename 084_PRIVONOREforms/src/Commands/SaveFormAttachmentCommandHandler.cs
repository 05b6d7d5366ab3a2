/*
 * Saves one form attachment inside a transaction. The command's attachment id, form id, name and
 * data are passed to IEformService.SaveAttachment, and only the saved attachment's id and name are
 * returned.
 */
using PRIVONOR.Core.Command;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Statemachine;
using Spring.Data.NHibernate;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using PRIVONOR.Core;
using Dalnetix.Core.Server;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Tools.Service.Contract.Dto;
using Spring.Transaction;
using Dalnetix.Core.Dto;
using Dalnetix.Cache.Service.Contract;
using Spring.Transaction.Interceptor;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Helpers;
using PRIVONOR.Eforms.Contract.Commands;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
namespace PRIVONOR.Eforms.Commands;

public class SaveFormAttachmentCommandHandler: ISyncCommandHandler<SaveFormAttachmentCommand,SaveFormAttachmentCommandResult>
{
    protected IEformService EformService { get; private set; }

    public SaveFormAttachmentCommandHandler(IEformService eformService)
    {
        EformService = eformService;
    }

    /// <summary>
    /// Virtual so the Spring transaction attribute can be applied through a proxy; the default
    /// optional arguments of SaveAttachment are used.
    /// </summary>
    [Transaction]
    public virtual SaveFormAttachmentCommandResult ExecuteCommand(SaveFormAttachmentCommand command)
    {
        var dto = EformService.SaveAttachment(command.Id, command.FormId, command.Name, command.Data);

        return new SaveFormAttachmentCommandResult()
        {
            Id = dto.Id,
            Name = dto.Name
        };
    }
}
