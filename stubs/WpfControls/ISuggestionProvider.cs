// Stand-in for WpfControls (AutoCompleteTextBox library): the source of suggestions an
// AutoCompleteTextBox asks for as the user types; data is the box's DataContext.
using System.Collections;

namespace WpfControls.Editors;

public interface ISuggestionProvider
{
    IEnumerable GetSuggestions(object data, string filter);
}
