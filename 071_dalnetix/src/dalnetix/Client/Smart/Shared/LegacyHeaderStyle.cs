/*
 * applies a style set named in the form's resources to every Infragistics control in a header's
 * tree, then lets the style helper load the rest of that form's resources onto the header; when no
 * style set is named, only the resources are loaded
 */
using System.Windows.Forms;
using welvolor.Common.Utils;
using Infragistics.Win;

namespace dalnetix.Client.Smart.Shared;

public static class LegacyHeaderStyle
{
    public static void LoadResources(Control header, string formKey)
    {
        var styleSet = WinFormStyleHelper.Instance.GetResource<string>(formKey, "IGStyleSetName");
        if (!string.IsNullOrEmpty(styleSet))
            ApplyStyleSet(header, styleSet);
        WinFormStyleHelper.Instance.LoadResources(header, formKey);
    }

    private static void ApplyStyleSet(Control control, string styleSet)
    {
        if (control is UltraControlBase igControl)
            igControl.StyleSetName = styleSet;
        // recursing into every child reaches controls nested at any depth inside containers
        foreach (Control child in control.Controls)
            ApplyStyleSet(child, styleSet);
    }
}
