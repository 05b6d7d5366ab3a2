/*
 * Row view model pairing a distributor with one of its institution customer codes. Keystrokes from
 * the view build up a search string, and a three-second timer, restarted on each key, delays the
 * server query until typing pauses. The result replaces SearchedInstitutionCodes and the buffer is
 * cleared. Nothing is searched until Distributor is set.
 */
using dalnetix.Client.Presentation.Shared;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using ReactiveUI;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Timers;
using System.Windows.Input;
using Timer = System.Timers.Timer;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class G2NDistributorInstitutionViewModel : BaseViewModel
    {
        public IMaintainDistributorService DistributorService { get; set; }
        /// <summary>
        /// No synchronizing object is set, so Elapsed and the query it makes run on a thread-pool
        /// thread.
        /// </summary>
        Timer searchInstitutionTimer = new Timer(3000);
        /// <summary>
        /// Accumulates the characters typed since the last query.
        /// </summary>
        string searchedString = "";

        List<DistribInstCodeDto> _SearchedInstitutionCodes = new List<DistribInstCodeDto>();
        List<DistributorDto> _distributors = new List<DistributorDto>();

        public DistributorDto Distributor { get; set; }
        public DistribInstCodeDto Code { get; set; }

        public G2NDistributorInstitutionViewModel()
        {
            SearchStringChangedCommand = ReactiveCommand.Create<KeyEventArgs>(OnSearchStringChanged);
            searchInstitutionTimer.Elapsed += searchInstitutionTimer_Elapsed;
        }
        public ReactiveCommand<KeyEventArgs, Unit> SearchStringChangedCommand { get; private set; }

        private void OnSearchStringChanged(KeyEventArgs arg)
        {
            if (Distributor == null)
                return;
            // The Key enum value is mapped to the letter or digit that the key stands for.
            searchedString += KeyToChar(arg.Key);
            // Restarting the timer on each key resets the three-second wait.
            if (searchInstitutionTimer.Enabled)
            {
                searchInstitutionTimer.Stop();
            }

            searchInstitutionTimer.Start();
        }

        private static char KeyToChar(Key key)
        {
            // Letter keys are consecutive in the Key enum, so Key.C gives 'A' + 2 = 'C'; letters
            // always come out upper case.
            if (key >= Key.A && key <= Key.Z)
                return (char)('A' + (key - Key.A));
            // Top-row and numeric-pad digits both map to '0'–'9', e.g. NumPad7 gives '7'.
            if (key >= Key.D0 && key <= Key.D9)
                return (char)('0' + (key - Key.D0));
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
                return (char)('0' + (key - Key.NumPad0));
            // Any other key falls back to its Win32 virtual-key code cast to a char.
            return (char)KeyInterop.VirtualKeyFromKey(key);
        }

        void searchInstitutionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (Distributor == null)
                return;
            // The timer auto-resets by default, so it is stopped here to run the query once per
            // pause.
            searchInstitutionTimer.Stop();

            // DistributorService must be set before a search fires.
            SearchedInstitutionCodes = DistributorService.GetCustomerCodes(Distributor.Id, searchedString).ToList();

            // Cleared after the query, so the next burst of typing starts a new search.
            searchedString = "";
        }

        public List<DistribInstCodeDto> SearchedInstitutionCodes
        {
            get => _SearchedInstitutionCodes;
            set
            {
                _SearchedInstitutionCodes = value;
                RaisePropertyChanged(nameof(SearchedInstitutionCodes));
            }
        }
        public List<DistributorDto> Distributors
        {
            get => _distributors;
            set
            {
                _distributors = value;
                RaisePropertyChanged(nameof(Distributors));
            }
        }
    }
}
