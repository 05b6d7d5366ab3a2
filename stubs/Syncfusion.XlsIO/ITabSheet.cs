// Stand-in for Syncfusion.XlsIO.ITabSheet (Syncfusion Essential XlsIO): the named tab a worksheet is.
namespace Syncfusion.XlsIO
{
    public interface ITabSheet
    {
        string Name { get; set; }
    }
}
