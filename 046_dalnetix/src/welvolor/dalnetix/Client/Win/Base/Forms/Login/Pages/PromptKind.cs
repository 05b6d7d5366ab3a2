/*
 * Names the prompt kinds a login page can show, including none.
 */
using welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login.Pages
{
    public enum PromptKind { None, Password, Confirm, Message }
}
