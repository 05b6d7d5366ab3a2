/*
 * Exposes support information for a view, taken from the initialization parameters if present,
 * else from the registered provider's settings.
 */
using System.Linq;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Core.Values;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
  public class SupportInformationViewModel : BaseViewModel
  {
    public SupportInformationDto Info { get; set; }


    public override InitializeErrorInfo InitializeData(params object[] parameters)
    {
      // try from parameters
      var param = parameters.OfType<SupportInformationDto>().FirstOrDefault();

      // Only the first SupportInformationDto among the parameters is used; without one, the
      // provider named SupportInformationProvider is asked.
      if (param == null)
        // use from settings
        param = Locator.Get<SupportInformationProvider>("SupportInformationProvider").Settings;

      Info = param;
      RaisePropertyChanged(nameof(Info));

      return new InitializeErrorInfo();
    }
  }
}
