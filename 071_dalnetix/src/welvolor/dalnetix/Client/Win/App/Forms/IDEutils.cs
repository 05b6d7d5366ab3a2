using System;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Forms
{
    public static class IDEutils
    {
        /// <summary>
        /// Get value indicating if is design mode
        /// </summary>
        /// <value>If is design mode</value>

        public static bool IsDesignMode
        {

            get
            {

                // True when the running executable path contains "devenv.exe" in any letter case,
                // so only when hosted inside the Visual Studio designer.
                return (!(Application.ExecutablePath.ToLower().IndexOf("devenv.exe") == -1));

            }

        }

    }

}
