namespace Welvolor.Templates;

/// <summary>
/// Defines an object that transforms data into a DataAdapter object
/// </summary>
public interface IDataAdapterFactory
{
    /// <summary>
    /// Transforms data to DataAdapter
    /// </summary>
    IDataAdapter GetDataAdapter(object data);
}
