/*
 * Lazily created singleton whose protected constructor lets subclasses make further instances. The
 * class declares no other members.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.DataImport;
public class ImportAttributeBO
{
    protected static ImportAttributeBO _instance;
    public static ImportAttributeBO Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ImportAttributeBO();
            }
            return _instance;
        }
    }
    protected ImportAttributeBO()
    {
       
    }
}
