/*
 * Loads messages either for the admin view or for a chosen institution or person, and shows them
 * as MessageViewModel items. A message counts as unread while it has no results. RefreshCommand
 * runs Refresh through the base RunAsync. ReadCommand opens the active message in a detail window
 * and then calls Refresh. Both commands are disabled while IsBusy is true. Refresh picks its
 * service call by whether Institution and Person are set, and it reports failures through
 * AppSession instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Windows.Input;
using Dalnetix.Core;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using TelsaVio.Client.Win.App.Forms.HomePage;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Presentation.Shared;

namespace dalnetix.Client.Presentation.Details;

public class MessagesViewModel : BaseViewModel, INotifyPropertyChanged
{
	private static readonly ILogger Log = Serilog.Log.ForContext(typeof(MessagesViewModel));

	public event PropertyChangedEventHandler PropertyChanged;

	private void RaisePropertyChanged(string propertyName)
	{
		if (this.PropertyChanged != null)
		{
			this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	public virtual IAnnouncementService AnnouncementService { get; set; }

	public ICommand RefreshCommand { get; }

	public ICommand ReadCommand { get; }

	public List<MessageViewModel> Messages { get; private set; }

	public MessageViewModel ActiveMessage { get; set; }

	public InstitutionVO Institution { get; set; }

	public PersonVO Person { get; set; }

	public Form OwnerForm { get; set; }

	public bool CanEdit { get; set; }

	public DateTime SearchFrom { get; set; }

	public DateTime SearchTo { get; set; }

	/// <summary>
	/// A message is unread when its Results collection is empty. Before the first successful
	/// Refresh, Messages is null and the count is 0.
	/// </summary>
	public int NumberOfUnreadMessages
	{
		get
		{
			List<MessageViewModel> messages = Messages;
			if (messages == null)
			{
				return 0;
			}
			return messages.Count((MessageViewModel m) => !m.Results.Any());
		}
	}

	public Guid CurrentUserId { get; set; }

	public MessagesViewModel()
	{
		// Emits true only while IsBusy is false, so neither command can start while another
		// operation is running.
		IObservable<bool> canExecute = this.WhenAnyValue((MessagesViewModel x) => x.IsBusy, (bool busy) => !busy);
		this.RefreshCommand = ReactiveCommand.Create(delegate
		{
			// Refresh is async void, so it raises its own Messages and NumberOfUnreadMessages
			// notifications once the service call has returned.
			RunAsync(delegate
			{
				this.Refresh();
			}, delegate
			{
				this.RaisePropertyChanged("Messages");
			});
		}, canExecute);
		this.ReadCommand = ReactiveCommand.Create((Action)ReadMessage, canExecute);
		// The default search range runs from the first day of the current month through today; on
		// the 17th that is the 1st to the 17th.
		SearchFrom = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
		SearchTo = DateTime.Today;
	}

	public void ReadMessage()
	{
		if (ActiveMessage != null)
		{
			// The window gets a one-item list built from the active message; the institution and
			// person ids are passed as null when those are unset.
			MessageDetailWindow.Show(OwnerForm, new List<MessageDto> { CreateMessageDtoFromViewModel(ActiveMessage) }, CurrentUserId, Institution?.Id, Person?.Id, CanEdit);
			Refresh();
		}
	}

	public async void Refresh()
	{
		try
		{
			IList<MessageDto> messages;
			// With neither Institution nor Person set, the filter uses the admin application type,
			// today's date and the current user. The application id is null if no admin type is
			// found. Otherwise the ids and the SearchFrom to SearchTo range are sent.
			if (Institution == null && Person == null)
			{
				MessageSearchFilterDto filter = new MessageSearchFilterDto
				{
					Application = TypeBO<ApplicationTypeVO>.FindByKey(ApplicationType.Admin)?.Id,
					Date = DateTime.Today,
					User = CurrentUserId
				};
				messages = await AnnouncementService.GetMessagesAsync(filter);
			}
			else
			{
				messages = await AnnouncementService.GetMessagesForInstitutionOrPersonAsync(Institution?.Id, Person?.Id, SearchFrom, SearchTo);
			}
			Messages = (from x in messages
				select new MessageViewModel(x)).ToList();
			RaisePropertyChanged("Messages");
			RaisePropertyChanged("NumberOfUnreadMessages");
		}
		catch (Exception ex)
		{
			// On failure Messages keeps its previous contents and no change notification is
			// raised.
			AppSession.showErrorMessage(ex);
		}
	}

	/// <summary>
	/// Copies the view model fields one by one into the DTO the detail window takes. A property
	/// later added to MessageDto must be mapped here, or it reaches the window with its default
	/// value.
	/// </summary>
	public MessageDto CreateMessageDtoFromViewModel(MessageViewModel msg)
	{
		return new MessageDto
		{
			Id = msg.Id,
			Author = msg.Author,
			Content = msg.Content,
			Description = msg.Description,
			Priority = msg.Priority,
			Delay = msg.Delay,
			Published = msg.Published,
			Submitter = msg.Submitter,
			Title = msg.Title,
			Date = msg.Date,
			ValidFrom = msg.ValidFrom,
			ValidTo = msg.ValidTo,
			Buttons = msg.Buttons,
			LocationKey = msg.LocationKey,
			Results = msg.Results
		};
	}
}
