namespace Dalnetix.Common.Helpers
{
    /// <summary>
    /// The helper settings' store as SpringFluentConfig.WarehouseEnumsHelpers builds it, from a name ("default");
    /// no file reads from it, so it keeps only that name.
    /// </summary>
    public class HelperDao
    {
        public HelperDao(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
