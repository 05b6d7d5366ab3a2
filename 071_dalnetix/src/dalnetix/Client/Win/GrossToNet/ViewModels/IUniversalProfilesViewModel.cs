/*
 * Exposes a settable observable collection of universal profile view models and a read-only
 * editability flag.
 */
using System.Collections.ObjectModel;

using welvolor.dalnetix.Client.Win.App.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels;

public interface IUniversalProfilesViewModel
{
    ObservableCollection<UniversalProfileViewModel> Profiles { get; set; }

    bool IsEditable { get; }
}
