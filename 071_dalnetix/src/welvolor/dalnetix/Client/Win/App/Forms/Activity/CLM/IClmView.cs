/*
 * View contract that exposes its WinForms WebBrowser and a method to close the view.
 */
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM;

public interface IClmView
{
    WebBrowser WebBrowser { get; }

    void CloseView();
}
