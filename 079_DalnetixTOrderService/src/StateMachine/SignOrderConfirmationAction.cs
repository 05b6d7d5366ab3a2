/*
 * A two-step signing action driven by the process's user confirmation key. With no key, it renders
 * the order to PDF, stores it under a new GUID, sets SkipNextAction and returns a SIGN user action
 * that points at the file. When the key is SIGNING, compared without regard to case, and at least
 * one signature has data, it renders the order again, saves the result as a new order attachment
 * and completes. Any other key throws NotSupportedException. The signature count, the descriptions
 * and the template id come from SetParams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Newtonsoft.Json;
using Spring.Util;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Templates;
using Dalnetix.Templates.Domain;
using Welvolor.Templates;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Templates;

namespace Dalnetix.TOrder.Service.StateMachine
{
  public class SignOrderConfirmationAction : TOAction
  {
    public ISecurityService SecurityService { get; set; }

    public IStorageStrategy StorageStrategy { get; set; }

    public ITemplateStoreDao TemplateStoreDao { get; set; }

    public IManageOrderService OrderService { get; set; }

    public IUserDao UserDao { get; set; }

    public DalnetixTemplateProcessor DalnetixTemplateProcessor { get; set; }

    /// <summary>
    /// Defaults to 1; only a value above 1 adds the count and descriptions, serialized as JSON, to
    /// the SIGN action's parameters.
    /// </summary>
    private short SignatureCount { get; set; } = 1;

    private List<string> SignatureDescription { get; set; }

    /// <summary>
    /// Output definition id
    /// </summary>
    private string PrintTemplate { get; set; }

    /// <summary>
    /// Expects "count[,description...];templateId". For example, "2,Buyer,Seller;T1" gives
    /// SignatureCount 2, the descriptions Buyer and Seller, and PrintTemplate T1. A null or empty
    /// string keeps the defaults, and a string with no ';' makes list[1] throw
    /// IndexOutOfRangeException.
    /// </summary>
    public override void SetParams(string parameters)
    {
      base.SetParams(parameters);

      if (!string.IsNullOrEmpty(parameters))
      {
        string[] list = parameters.Split(';');

        string[] signs = list[0].Split(',');
        SignatureCount = Convert.ToInt16(signs[0]);
        if (signs.Length > 1)
        {
          SignatureDescription = new List<string>();
          for (int i = 1; i<signs.Length; i++)
          {
            SignatureDescription.Add(signs[i]);
          }
        }

        PrintTemplate = list[1];
      }
    }

    protected override Task<IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
    {
      AssertUtils.ArgumentNotNull(context, "TOProcess");

      if (string.IsNullOrEmpty(context.UserConfirmationKey))
      {
        context.SkipNextAction = true;
        var doc = Print(context);

        var id = System.Guid.NewGuid().ToString();
        var fileInfo = new FileInfoDto();
        var filename = GenerateAttchName(context.TO);
        StorageStrategy.Save(id, filename, (byte[])doc.Data, null, fileInfo);

        var data = new UserAction("SIGN", new Guid(id));

        if (SignatureCount > 1)
        {
          var p = new ParamSignatureDto() { Count = SignatureCount, SignatureDescription = this.SignatureDescription };
          data.Parameters = JsonConvert.SerializeObject(p);
        }
        IActionResult res = new UserActionActionResult(data);
        res.State = ResultState.OK;
        return Task.FromResult(res);
      }
      else if (context.UserConfirmationKey.Equals("SIGNING", StringComparison.InvariantCultureIgnoreCase) && 
        context.Signatures?.Any(x => x.Data != null) == true)
      {
        var doc = Print(context);
        var filename = GenerateAttchName(context.TO);
        var fileInfo = new FileInfoDto() { Filename = filename, RelatedId = context.TO.Id };

        this.OrderService.SaveAttachment(null, filename, (byte[])doc.Data, fileInfo, AttachmentStatus.New);

        return Task.FromResult(Done(null));
      }

      throw new NotSupportedException();
    }

    private IDocument Print(TOProcess context)
    {
      // Copies the owner's email, name and phone from the user record onto the order before
      // rendering, so the template data built from the context includes them.
      var user = this.UserDao.Find(context.TO.Owner, false);
      context.TO.OwnerEmail = user.Email;
      context.TO.Name = user.Name;
      context.TO.OwnerPhone = user.Phone;
      user = null;

      var processingInfo = new DalnetixProcessingInfo()
      {
        IsPdf = true,
        CreateUserLogin = SecurityService.CurrentUser.Name,
        IncludeSeed = false,
        SeedImage = null,
        UseDocX = false
      };

      var data = TOExportContext.Create(context, SecurityService.CurrentUser.Name);
      return DalnetixTemplateProcessor.RenderDocument(PrintTemplate, data, processingInfo);
    }

    public static string GenerateAttchName(TransferOrderDto dto)
    {
      var orderType = TransferOrderTypes.ET[dto.Type.Id];
      // The name is order number, institution name and date in dd.MM.yyyy format, joined by
      // underscores, with a .pdf extension.
      return $"{dto.OrderNumber}_{dto.Institution.Name}_{dto.Date:dd.MM.yyyy}.pdf";
    }
  }
}
