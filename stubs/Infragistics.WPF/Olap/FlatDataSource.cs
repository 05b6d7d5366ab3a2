// Stand-in for Infragistics for WPF (Infragistics.Olap.FlatDataSource): an OLAP data source over a
// flat list of objects, described by cube metadata and hierarchy descriptors.
using System.Collections;
using System.Collections.Generic;
using Infragistics.Olap.FlatData;

namespace Infragistics.Olap;

public class FlatDataSource : DataSourceBase
{
    public IEnumerable? ItemsSource { get; set; }
    public List<CubeMetadata> CubesSettings { get; } = new();
    public List<HierarchyDescriptor> HierarchyDescriptors { get; } = new();

    public void AddHierarchyDescriptor(HierarchyDescriptor descriptor) => HierarchyDescriptors.Add(descriptor);
}
