/*
 * Names the user selector's single and multiple selection modes.
 */
using dalnetix.Client.Presentation.Details.Model;
using dalnetix.Client.Presentation.Shared;

namespace welvolor.dalnetix.Client.Win.Base.Forms.UserSelector
{
    public enum UserSelectionMode { Single, Multiple }
}
