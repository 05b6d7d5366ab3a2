/*
 * Two flags for whether an activity's notes are shown and whether they can be edited.
 */
namespace welvolor.dalnetix.Client.Win.Base.Services;

public class ActivityDisplayOptions
{
    public bool AreNotesVisible { get; set; }
    public bool AreNotesEditable { get; set; }
}
