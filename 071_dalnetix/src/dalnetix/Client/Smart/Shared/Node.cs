/*
 * A title and a selection flag for binding. Each setter raises PropertyChanged with the property's
 * name, even when the value is unchanged, so bound views refresh on every assignment.
 */
using System.ComponentModel;

namespace dalnetix.Client.Smart.Shared;

public class Node : INotifyPropertyChanged
{
    #region Private Members
    private string _title;
    private bool _isSelected;

    #endregion

    #region CTOR
    public Node(string title)
    {
        // Goes through the setter, but no one can have subscribed yet, so the notification is a
        // no-op.
        Title = title;
    }

    #endregion

    #region Public Properties
    public string Title
    {
        get
        {
            return _title;
        }
        set
        {
            _title = value;
            NotifyPropertyChanged("Title");
        }
    }

    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;
            NotifyPropertyChanged("IsSelected");
        }
    }

    #endregion

    #region Public Events
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Public Methods
    protected void NotifyPropertyChanged(string propertyName)
    {
        // With no subscribers the null-conditional call does nothing.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
}
