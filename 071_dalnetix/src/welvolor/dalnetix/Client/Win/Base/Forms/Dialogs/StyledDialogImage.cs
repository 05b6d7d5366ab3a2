/*
 * Six styled dialog images, from Information at zero through to Security.
 */
namespace welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;

public enum StyledDialogImage
{
    Information,
    Warning,
    Error,
    Question,
    Success,
    Security,
}
