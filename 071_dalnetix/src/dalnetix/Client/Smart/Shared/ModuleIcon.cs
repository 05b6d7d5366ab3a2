/*
 * turns an icon from the shared image list into a 32x32 WPF ImageSource. The GDI icons are
 * disposed once the bitmap source is built from the handle, and freezing makes the image usable
 * from any thread
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;
using dalnetix.Client.Win.SharedResources;
using ImageListFRM = dalnetix.Client.Win.SharedResources.ImageListFRM;

namespace dalnetix.Client.Smart.Shared;

public static class ModuleIcon
{
    public static ImageSource Get(ImageListFRM.Icons module)
    {
        using var source = ImageListFRM.GetIcon(module);
        using var icon = new System.Drawing.Icon(source, 32, 32);
        var image = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        image.Freeze();
        return image;
    }
}
