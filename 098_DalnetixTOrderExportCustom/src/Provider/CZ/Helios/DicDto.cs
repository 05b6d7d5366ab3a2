/*
 * Plain data holder that pairs a ValidovanyDic string with a Registrace string.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.Helios
{
    public class DicDto
    {
        public string ValidovanyDic { get; set; }
        public string Registrace { get; set; }
    }
}
