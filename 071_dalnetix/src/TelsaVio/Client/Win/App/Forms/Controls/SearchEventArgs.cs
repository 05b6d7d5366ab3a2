namespace TelsaVio.Client.Win.App.Forms.Controls;

/// <summary>
/// Raised by a search criterion control when its value was set; IsEmpty tells whether the
/// criterion is now empty (restricts nothing).
/// </summary>
public class SearchEventArgs : System.EventArgs
{
    public SearchEventArgs(bool isEmpty)
    {
        IsEmpty = isEmpty;
    }

    public bool IsEmpty { get; set; }
}
