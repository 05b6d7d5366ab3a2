/*
 * One-method contract that tells a view which item is selected, passed in as an object.
 */
namespace dalnetix.Client.Presentation.Details;

public interface IItemSelectionView
{
    void SetSelectedItem(object item);
}
