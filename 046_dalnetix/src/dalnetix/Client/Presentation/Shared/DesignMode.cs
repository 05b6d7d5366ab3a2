using System;
using System.Reflection;

namespace dalnetix.Client.Presentation.Shared
{
    /// <summary>
    /// Whether code is running in a visual designer rather than in production.
    /// </summary>
    public static class DesignMode
    {
        /// <summary>
        /// Reflects the WPF <c>DesignerProperties.IsInDesignMode</c> attached property without
        /// taking a hard reference on the WPF design-time assemblies; false whenever those are not
        /// loaded (production, headless runs).
        /// </summary>
        public static bool IsActive => InXamlDesigner.Value;

        /// <summary>
        /// Lazy, so the reflection runs once and the result is cached for the process lifetime.
        /// </summary>
        private static readonly Lazy<bool> InXamlDesigner = new(() =>
        {
            // Types are looked up by name. A null result means WPF is not loaded, giving false
            // without a compile-time reference.
            var designerProperties = Type.GetType("System.ComponentModel.DesignerProperties, PresentationFramework");
            var dependencyObject = Type.GetType("System.Windows.DependencyObject, WindowsBase");
            var field = designerProperties?.GetField("IsInDesignModeProperty", BindingFlags.Public | BindingFlags.Static);
            var dependencyProperty = field?.GetValue(null);
            if (dependencyProperty is null || dependencyObject is null)
                return false;

            var getMetadata = dependencyProperty.GetType()
                .GetMethod("GetMetadata", new[] { typeof(Type) });
            // Reads the default value of the property's metadata for DependencyObject. Designers
            // set that default to true.
            var metadata = getMetadata?.Invoke(dependencyProperty, new object[] { dependencyObject });
            var defaultValue = metadata?.GetType().GetProperty("DefaultValue")?.GetValue(metadata);
            return defaultValue is bool b && b;
        });
    }
}
