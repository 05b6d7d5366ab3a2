using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataImport;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataImport;
/// <summary>
/// This static class holds parts of the data that would usually be present in an MD bo (mat, inst, cust,user) that need to be used in the Data Import Module.
/// We will cache these pieces of data as static lists on the server. This is because they change very infrequently.
/// If any of them change, the server should be reloaded and the new data will be used.
/// </summary>
public class DataImportStaticLists
{
    #region Static lists
    /// <summary>
    /// Each list is loaded on first read and kept for the life of the process until Reload or Reset
    /// runs.
    /// </summary>
    private static List<ClientTableVO> clientTables;
    private static List<AppEntityElementVO> appEntityElements;
    private static List<TypeVO> templateTypes;
    private static List<TypeVO> attributeTypes;
    private static List<TypeVO> optionTypes;
    private static List<string> cultureCodes;
    /* Client tables holds info about each client_%post% table in the database
       This only changes when the client%post% tables are changed, so we can cache it on the server.
       Loaded on server start. */
    public static List<ClientTableVO> ClientTables
    {
        // A null result from the loader is not cached, so the next read tries the load again.
        get
        {
            if (clientTables == null)
            {
                clientTables = ClientTableBO.Instance.ListClientTables();
            }
            // Callers get the shared list instance, so any change they make to it is seen by every
            // other reader.
            return clientTables;
        }
    }
    /* AppEntityElements are joins between RPE entities and db objects.
     * They are also changeable on the RPE site.
     * */
    public static List<AppEntityElementVO> AppEntityElements
    {
        // Entity elements can change at runtime but stay cached here until Reload or Reset runs.
        get
        {
            if (appEntityElements == null)
            {
                appEntityElements = AppEntityElementBO.Instance.List();
            }
            return appEntityElements;
        }
    }
    // Template types change on app start only (since they are dbo data)
    public static List<TypeVO> TemplateTypes
    {
        get
        {
            if (templateTypes == null)
            {
                templateTypes = TypeBO.Instance.ListForGroupKey("TEMPLATE_TYPES");
            }
            return templateTypes;
        }
    }
    // Attribute types change on app start only (since they are dbo data)
    public static List<TypeVO> AttributeTypes
    {
        get
        {
            if (attributeTypes == null)
            {
                attributeTypes = TypeBO.Instance.ListForGroupKey("ATTRIBUTE_TYPES");
            }
            return attributeTypes;
        }
    }
    // Option types change on app start only (since they are dbo data)
    public static List<TypeVO> OptionTypes
    {
        get
        {
            if (optionTypes == null)
            {
                optionTypes = TypeBO.Instance.ListForGroupKey("OPTION_TYPES");
            }
            return optionTypes;
        }
    }

    public static List<string> CultureCodes
    {
        get
        {
            if (cultureCodes == null)
            {
                cultureCodes = DataImportBO.Instance.ListCultureCodes();
            }
            return cultureCodes;
        }
    }
    #endregion
    #region Reload methods
    // Reloads the attribute types that change on dbo
    // Will only be called on server reload.
    public static void Reload()
    {
        // Everything is fetched eagerly. If a loader throws, the lists assigned before it already
        // hold new data and the ones after it keep their old values.
        clientTables = ClientTableBO.Instance.ListClientTables();
        appEntityElements = AppEntityElementBO.Instance.List();
        templateTypes = TypeBO.Instance.ListForGroupKey("TEMPLATE_TYPES");
        attributeTypes = TypeBO.Instance.ListForGroupKey("ATTRIBUTE_TYPES");
        optionTypes = TypeBO.Instance.ListForGroupKey("OPTION_TYPES");
        cultureCodes = DataImportBO.Instance.ListCultureCodes();
    }

    // We will also reset the static lists when the server reload_attributes_optiones() function is called.
    public static void Reset()
    {
        // Only clears the caches. Each list is fetched again on its next read, so the first caller
        // after a reset pays the load cost.
        clientTables = null;
        appEntityElements = null;
        templateTypes = null;
        attributeTypes = null;
        optionTypes = null;
        cultureCodes = null;
    }
    #endregion
}
