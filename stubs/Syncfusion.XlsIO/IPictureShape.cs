// Stand-in for Syncfusion.XlsIO.IPictureShape (Syncfusion Essential XlsIO): a picture on a sheet. The project
// only names the type (a using alias) and calls none of its members.
namespace Syncfusion.XlsIO
{
    public interface IPictureShape
    {
    }
}
