// Stand-in for ReactiveUI.WPF: the XAML namespace http://reactiveui.net maps to namespace ReactiveUI.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://reactiveui.net", "ReactiveUI")]
