/*
 * Lists the distributor codes of one institution and lets the view save or delete them after
 * validation. The constructor reads the current user's edit and admin rights, and reads the import
 * settings that decide whether the first id number is chosen from a list. RefreshCommand is
 * disabled while busy and runs Refresh through RunAsync. Refresh passes today's date, or no date
 * when ShowHistory is on, and wraps each result in a view model. Saving and deleting return
 * validation text instead of throwing, and that text is empty on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.ServiceModel;
using System.Windows.Input;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using dalnetix.Validation;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrders;
using dalnetix.Client.Presentation.Shared;

namespace dalnetix.Client.Presentation.Details;

public class SdpReportingViewModel : BaseViewModel
{
	private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SdpReportingViewModel));

	private bool _showHistory;

	public ICommand RefreshCommand { get; }

	public List<DistributorInstitutionViewModel> PharmacyConversions { get; private set; }

	public InstitutionVO Institution { get; set; }

	public bool CanEdit { get; }

	public List<string> IdNo1_AvailableValues { get; set; }

	public bool IdNo1_UseList { get; set; }

	public bool ShowHistory
	{
		get
		{
			return _showHistory;
		}
		set
		{
			if (value != _showHistory)
			{
				_showHistory = value;
				// Toggling reloads through RefreshCommand, so the list matches the new mode.
				RefreshCommand.Execute(null);
			}
		}
	}

	public bool ShowIdNo1 { get; set; }

	public SdpReportingViewModel()
	{
		IObservable<bool> canExecute = this.WhenAnyValue((SdpReportingViewModel x) => x.IsBusy, (bool busy) => !busy);
		RefreshCommand = ReactiveCommand.Create(delegate
		{
			RunAsync(delegate
			{
				Refresh();
			}, delegate
			{
				RaisePropertyChanged("PharmacyConversions");
			});
		}, canExecute);
		CanEdit = AppSession.Instance.IsUserInRole(SectionType.SDP_Products, ActionType.Edit);
		ShowIdNo1 = AppSession.Instance.IsUserInRole(SectionType.SDP_Products, ActionType.ProductDMIAdmin);
		// The service is called during construction, so a failure there propagates out of the
		// constructor.
		TOImportSettingDto settings = Locator.Get<IManageOrderService>("ManageOrderService").GetImportSettings();
		IdNo1_AvailableValues = settings.ListForIdno1;
		IdNo1_UseList = settings.UseListForIdno1;
	}

	private void Refresh()
	{
		// Without an institution nothing is loaded and PharmacyConversions keeps its previous
		// value, which is null the first time.
		if (Institution == null)
		{
			return;
		}
		// With ShowHistory off the date is today; with it on, null is passed.
		DateTime? date = (!ShowHistory ? new DateTime?(DateTime.Today) : null);
		try
		{
			PharmacyConversions = (from x in DistributorInstitutionCodeBO.List(null, Institution, date, onlyApproved: false)
				select new DistributorInstitutionViewModel(x)).ToList();
		}
		catch (EndpointNotFoundException ex)
		{
			Log.Information("Can't connect to the server: " + ex.Message);
			// An unreachable endpoint is logged and shown as a connection-required message; any
			// other exception goes to the generic error display.
			StyledMessageBoxFRM.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.Error_frmCaption, dalnetix.Client.Win.SharedStrings.Resources.Strings.msgInternetConnectionRequired, StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
		}
		catch (Exception ex2)
		{
			AppSession.showErrorMessage(ex2);
		}
	}

	public string DeleteItems(IList<DistributorInstitutionCodeVO> records)
	{
		// Every record is stamped with the current user and validated before any is deleted. The
		// first invalid record stops the whole batch and returns its message. An empty list
		// returns an empty string.
		foreach (DistributorInstitutionCodeVO item in records)
		{
			item.ChangeUserValidation = AppSession.Instance.CurrentUser.Values;
			if (!validate(item, out var msg))
			{
				return msg;
			}
		}
		foreach (DistributorInstitutionCodeVO item2 in records)
		{
			new DistributorInstitutionCodeBO(item2).Delete(AppSession.Instance.CurrentUser.Values);
		}
		return string.Empty;
	}

	public string UpdateItem(DistributorInstitutionCodeVO vo)
	{
		// A null record counts as success and nothing is saved.
		if (vo == null)
		{
			return string.Empty;
		}
		if (vo.Institution == null)
		{
			// A record with no institution is given this view's institution before validation.
			vo.Institution = Institution;
		}
		vo.ChangeUserValidation = AppSession.Instance.CurrentUser.Values;
		if (validate(vo, out var msg))
		{
			new DistributorInstitutionCodeBO(vo).Save(AppSession.Instance.CurrentUser.Values);
		}
		return msg;
	}

	private bool validate(DistributorInstitutionCodeVO vo, out string errors)
	{
		bool result = Locator.Get<ValidationManager>().Validate(vo, out var validationErrors, null, null);
		if (validationErrors != null)
		{
			// Only messages under the validationSummary key are joined, one Id per line.
			errors = string.Join(Environment.NewLine, validationErrors.GetErrors("validationSummary").Select((Spring.Validation.ErrorMessage m) => m.Id));
			// When that key yields no text, the result is forced to true, whatever Validate
			// returned.
			if (errors == string.Empty)
			{
				result = true;
			}
		}
		else
		{
			errors = string.Empty;
		}
		return result;
	}
}
