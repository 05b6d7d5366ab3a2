/*
 * Declares report kinds and a contract supplying an application type and section type.
 */
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Client.Win.Base.Interfaces;

public enum CustomReports
{
    Unknown,
    WarehouseAnalysis
}

public interface IModuleSpecifier {
    ApplicationType GetApplicationType();
    SectionType GetSectionType();
}
