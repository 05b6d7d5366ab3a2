/*
 * Loads the change history of one value object on demand and exposes it newest first.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using System.Windows.Input;
using dalnetix.Client.Presentation.Shared;

namespace dalnetix.Client.Presentation.Details
{
	public class HistoryViewModel : BaseViewModel
	{
		public IValueObject ValueObject { get; set; }
		public List<ChangeLogVO> Changes { get; private set; }
		public ICommand RefreshCommand { get; private set; }

		public HistoryViewModel()
		{
			// The command is enabled only while not busy, and Changes is announced after the
			// background load ends.
			RefreshCommand = ReactiveCommand.Create(() =>
			{
				RunAsync(Refresh, () => { RaisePropertyChanged("Changes"); });
			}, this.WhenAnyValue(x => x.IsBusy, busy => !busy));
		}

		/// <summary>
		/// Nothing loads without ValueObject. An institution adds its address's log, and a person
		/// adds the logs of each workplace and its address.
		/// </summary>
		private void Refresh()
		{
			if (ValueObject == null) return;

			List<ChangeLogVO> logs = ChangeLogBO.GetLog(ValueObject.Id);

			if (ValueObject is InstitutionVO inst) logs.AddRange(ChangeLogBO.GetLog(inst.Address.Id));

			if (ValueObject is PersonVO per)
				foreach (WorkplaceVO workplace in per.Workplaces)
				{
					logs.AddRange(ChangeLogBO.GetLog(workplace.Id));
					logs.AddRange(ChangeLogBO.GetLog(workplace.Address.Id));
				}

			Changes = logs.OrderByDescending(l => l.ChangeDate).ToList();
		}
	}
}
