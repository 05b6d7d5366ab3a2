/*
 * Shows balloon notifications through one tray icon, created lazily and reached through a
 * singleton. Each ShowMessage reapplies the icon, the tooltip text and the title before showing.
 * CloseNotifyIcon disposes the icon and clears the field, so the next message creates a new icon.
 * Exceptions in both methods are swallowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace welvolor.Common.Utils
{
  public class NotifyIconHelper
  {
    static NotifyIcon s_notifyIcon1 = null;
    static string s_ProductName = "";
    static Icon s_Icon = null;
    static NotifyIconHelper s_instance = null;

    private NotifyIconHelper()
    {
    }
    public static NotifyIconHelper Instance
    {
      get
      {
        if (s_instance == null)
        {
          s_instance = new NotifyIconHelper();
        }
        return s_instance;
      }
    }
    public void ShowMessage(string pMessage, ToolTipIcon pToolTipIcon, int pDurationMSec)
    {
      try
      {
        NotifyIcon.Icon = Icon;
        NotifyIcon.Text = ProductName;
        NotifyIcon.BalloonTipIcon = pToolTipIcon;
        NotifyIcon.BalloonTipTitle = ProductName;
        NotifyIcon.BalloonTipText = pMessage;
        NotifyIcon.Visible = true;
        NotifyIcon.ShowBalloonTip(pDurationMSec);
      }
      catch (Exception)
      {
      }
    }

    public void CloseNotifyIcon()
    {
      try
      {
        NotifyIcon.Dispose();
        s_notifyIcon1 = null;
      }
      catch (Exception)
      {
      }
    }

    private static NotifyIcon NotifyIcon
    {
      get
      {
        if (s_notifyIcon1 == null)
        {
          s_notifyIcon1 = new NotifyIcon();
        }
        return s_notifyIcon1;
      }
    }

    private static string ProductName
    {
      get
      {
        // The name is cached only once it is non-empty, so an empty result is computed again on
        // every access.
        if (s_ProductName.Length == 0)
        {
          s_ProductName = getProductName();
        }
        return s_ProductName;
      }
    }

    private static Icon Icon
    {
      get
      {
        if (s_Icon == null)
        {
          s_Icon = Icons.dalnetix;
        }
        return s_Icon;
      }
    }

    /// <summary>
    /// Replaces one fixed substring of the application's product name with another.
    /// </summary>
    private static string getProductName() { return Application.ProductName.Replace("Memphis", "Ezen"); }
  }
}
