using dalnetix.Client.Presentation.Update;

namespace dalnetix.Client.Presentation.Store
{
    /// <summary>
    /// The move of a loose installation to the Store (MSIX) package. The executable hands over the
    /// package deployer at start, whether or not the run is packaged.
    /// </summary>
    public static class StoreMigration
    {
        /// <summary>
        /// Stages and registers the package; set once at start by the executable.
        /// </summary>
        public static IPackageDeployer Deployer { get; set; }
    }
}
