using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix
{
    /// <summary>
    /// Row type of the VZP workplace sheet. The sheet is not read into it column by column: the
    /// VZP processor splits each sheet row into facility, workplace and person tables instead.
    /// </summary>
    [System.Serializable]
    public class VZP_Row : ExcelRow
    {
    }
}
