/*
 * Three note kinds: visit notes, then person and institution profile notes.
 */
namespace TelsaVio.Client.Win.App.Forms.Controls;

public enum NoteTypeEnum
{
    Visit,
    PersProfile,
    InstProfile
}
