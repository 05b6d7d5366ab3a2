/*
 * Marks controls that take untyped start-up parameters; the generic form also exposes a
 * BaseViewModel.
 */
namespace dalnetix.Client.Presentation.Shared
{
    public interface IBaseControl
    {
        void Initialize(params object[] parameters);
    }

    public interface IBaseControl<out T> : IBaseControl where T : BaseViewModel
    {
        T ViewModel { get; }
    }
}
