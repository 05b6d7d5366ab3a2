// Stand-in for Syncfusion's WPF grid and skin manager (Syncfusion.SfGrid.WPF, Syncfusion.SfSkinManager.WPF):
// maps the Syncfusion XAML namespace the screens declare onto the stand-in's CLR namespaces.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Grid")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Data")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Shared")]
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.SfSkinManager")]
[assembly: XmlnsPrefix("http://schemas.syncfusion.com/wpf", "sf")]
