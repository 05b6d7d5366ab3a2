/*
 * Lists the profile values of the current Source for the data-owner user, grouped by GroupName
 * into Values, and shares one command that saves a value against the current user's values.
 * Setting Source rebuilds Values, while a null Source leaves the old groups in place.
 */
using System.Collections.Generic;
using System.Windows.Input;
using ReactiveUI;

using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects;
using dalnetix.Transport.Shared;



namespace dalnetix.Client.Presentation.Shared;

public class UserProfilesEditorViewModel : ReactiveObject
{
    public static ICommand SaveValueCmd { get; private set; }

    /// <summary>
    /// Runs once for the type, so every instance shares the same SaveValueCmd.
    /// </summary>
    static UserProfilesEditorViewModel()
    {
        SaveValueCmd = ReactiveCommand.Create((UserProfileValueDTO dto) =>
        {
            UserProfilesBO.SaveValue(dto, IAppSession.Instance.CurrentUser.Values);
        });
    }

    private IValueObject _source;
    public IValueObject Source
    {
        get { return _source; }
        set
        {
            // Assigning the same reference raises nothing and does not reload.
            if (_source == value)
                return;
            _source = value;
            this.RaisePropertyChanged("Source");
            RefreshData();
        }
    }

    private Dictionary<string, List<UserProfileValueDTO>> _values;
    public Dictionary<string, List<UserProfileValueDTO>> Values
    {
        get { return _values; }
        set
        {
            if (_values == value)
                return;
            _values = value;
            this.RaisePropertyChanged("Values");
        }
    }


    private void RefreshData()
    {
        if (Source == null)
            return;

        var gr = new Dictionary<string, List<UserProfileValueDTO>>();

        // Each group keeps the order in which List returns its items; assigning a new dictionary
        // makes Values raise its change.
        foreach (var p in UserProfilesBO.List(Source, IAppSession.Instance.DataOwnerUser))
        {
            if (!gr.ContainsKey(p.GroupName))
                gr.Add(p.GroupName, new List<UserProfileValueDTO>());

            gr[p.GroupName].Add(p);
        }
        Values = gr;
    }
}
