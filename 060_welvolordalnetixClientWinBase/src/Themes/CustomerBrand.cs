/*
 * Builds and caches the brand resource dictionary. The default brand XAML is merged first and an
 * optional customer file after it. Frozen brushes are then added for the primary and accent colors
 * and for a darker shade of the primary. Candidate customer names come from the compiled
 * Brand.*.xaml resources of this assembly, and FirstCustomer picks one from them.
 */
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Media;
using dalnetix.Client.Presentation.Shared;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Themes;

/// <summary>
/// WPF 侧的定制层：
/// Themes/Brands/Brand.Default.xaml 是兜底，Themes/Brands/Brand.{Customer}.xaml 只覆盖 `Brand.` 颜色资源
/// </summary>
public static class CustomerBrand
{
    static readonly ILogger Log = Serilog.Log.ForContext(typeof(CustomerBrand));

    const string BrandsUri              = "/welvolor.dalnetix.Client.Win.Base;component/Themes/Brands/";
    public const string PrimaryColorKey = "Brand.PrimaryColor";
    public const string AccentColorKey  = "Brand.AccentColor";
    public const string PrimaryKey      = "Brand.Primary";
    public const string AccentKey       = "Brand.Accent";
    public const string ShadeKey        = "Brand.Shade";

    static ResourceDictionary _brand;

    /// <summary>当前生效的客户品牌名；没有 Brand.{X}.xaml 时是 Default</summary>
    public static string Name { get; private set; }

    /// <summary>
    /// 定制品牌字典，带折色（Shade）派生色；结果缓存
    /// </summary>
    public static ResourceDictionary Get(IEnumerable<string> resourceFolders)
        => _brand ??= Build(resourceFolders.FirstCustomer(AvailableBrands()));

    static ResourceDictionary Build(string customer)
    {
        var brand = new ResourceDictionary();
        // Later merged dictionaries win lookups, so the customer file added after Default
        // overrides its keys.
        brand.MergedDictionaries.Add(new ResourceDictionary
        {
            Source = new Uri(BrandsUri + "Brand.Default.xaml", UriKind.Relative)
        });

        if (customer != null)
        {
            brand.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri($"{BrandsUri}Brand.{customer}.xaml", UriKind.Relative)
            });
        }

        Name = customer ?? "Default";
        Log.Information("WPF brand {Brand}", Name);

        // The lookup searches the merged dictionaries, so a customer color beats the default one;
        // each color key must resolve to a Color for these casts.
        var primary = (Color)brand[PrimaryColorKey];

        return new ResourceDictionary
        {
            MergedDictionaries =
            {
                brand
            },
            [PrimaryKey] = Frozen(primary),
            [AccentKey]  = Frozen((Color)brand[AccentColorKey]),
            [ShadeKey] = Frozen(Darken(primary, 0.3))
        };
    }

    /// <summary>
    /// Each channel is scaled by 1 - amount and truncated: red 200 with amount 0.3 gives 140;
    /// FromRgb makes the result fully opaque whatever the input alpha.
    /// </summary>
    public static Color Darken(Color color, double amount)
        => Color.FromRgb(
            (byte)(color.R * (1 - amount)),
            (byte)(color.G * (1 - amount)),
            (byte)(color.B * (1 - amount)));

    static SolidColorBrush Frozen(Color color)
    {
        var brush = new SolidColorBrush(color);
        // A frozen brush is immutable and can be shared across threads.
        brush.Freeze();
        return brush;
    }

    //项目 .g.resources 里内嵌的 Brand.*.xaml（以 BAML 形式存在）
    static HashSet<string> AvailableBrands()
    {
        var brands = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        try
        {
            // Keys are matched ordinally against a lowercase prefix and suffix; a key
            // "themes/brands/brand.blue.baml" yields "blue".
            const string prefix = "themes/brands/brand.", ext = ".baml";
            var assembly = typeof(CustomerBrand).Assembly;
            using var stream = assembly.GetManifestResourceStream(
                assembly.GetName().Name + ".g.resources");
            if (stream == null) return brands;

            using var reader = new ResourceReader(stream);
            foreach (var key in reader.Cast<DictionaryEntry>().Select(e => (string)e.Key))
                if (key.StartsWith(prefix, StringComparison.Ordinal) && key.EndsWith(ext, StringComparison.Ordinal))
                    brands.Add(key[prefix.Length..^ext.Length]);

            // Default is always merged in Build, so it is dropped from the customer candidates;
            // Build treats a null customer as Default alone.
            brands.Remove("default");
        }
        catch (Exception ex)
        {
            // Any failure is logged and whatever names were gathered so far, possibly none, are
            // returned.
            Log.Warning(ex, "Unable to list the WPF brands");
        }

        return brands;
    }
}
