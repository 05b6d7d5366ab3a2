/*
 * Pairs a file path with a table name; the parameterless constructor leaves both unset for
 * assignment through the properties.
 */
namespace Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders
{
    public class FileTableMappingInfo
    {
        public string FilePath { get; set; }
        public string TableName { get; set; }

        public FileTableMappingInfo()
        {
            
        }

        public FileTableMappingInfo(string filePath, string tableName)
        {
            FilePath = filePath;
            TableName = tableName;
        }
    }
}
