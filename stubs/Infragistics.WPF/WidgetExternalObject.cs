// Stand-in for Infragistics for WPF: an interface its chart controls implement, declared by the
// library in System.Runtime.CompilerServices. No member of it is called here.
namespace System.Runtime.CompilerServices;

public interface IWidgetExternalObject
{
}
