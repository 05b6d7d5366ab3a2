/*
 * Button sets for styled dialogs, Ok, OkCancel or YesNo, with Ok at zero.
 */
namespace welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

public enum StyledDialogButtons
{
    Ok,
    OkCancel,
    YesNo,
}
