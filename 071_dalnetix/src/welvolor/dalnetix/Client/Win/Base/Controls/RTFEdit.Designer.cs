namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RTFEdit
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RTFEdit()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("welvolor.dalnetix.Client.Win.Base.Controls.RTFEdit", typeof(RTFEdit).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap appearance1_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance1.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance10_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance10.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance11_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance11.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance12_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance12.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance13_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance13.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance14_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance14.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance2_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance2.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance3_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance3.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance4_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance4.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance5_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance5.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance6_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance6.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance7_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance7.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance8_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance8.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap appearance9_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("appearance9.Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Point FontDialog1_TrayLocation
        {
            get
            {
                object obj = ResourceManager.GetObject("FontDialog1.TrayLocation", resourceCulture);
                return ((System.Drawing.Point)(obj));
            }
        }

        internal static System.Windows.Forms.ImageListStreamer ilstTextEdit_ImageStream
        {
            get
            {
                object obj = ResourceManager.GetObject("ilstTextEdit.ImageStream", resourceCulture);
                return ((System.Windows.Forms.ImageListStreamer)(obj));
            }
        }

        internal static System.Drawing.Point ilstTextEdit_TrayLocation
        {
            get
            {
                object obj = ResourceManager.GetObject("ilstTextEdit.TrayLocation", resourceCulture);
                return ((System.Drawing.Point)(obj));
            }
        }

        internal static System.Drawing.Point tbmNotes_TrayLocation
        {
            get
            {
                object obj = ResourceManager.GetObject("tbmNotes.TrayLocation", resourceCulture);
                return ((System.Drawing.Point)(obj));
            }
        }
    }
}
