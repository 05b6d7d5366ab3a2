using Seltevan.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Seltevan.Common.Utils
{
    /// <summary>
    /// Manage localizing GUI resources from resx files
    /// </summary>
    public sealed class LocalizationHelper
    {
        /// <summary>
        /// Single shared instance; the constructor is private, so all callers go through this
        /// field.
        /// </summary>
        public static readonly LocalizationHelper Instance = new LocalizationHelper();

        #region Data members

        static private readonly Dictionary<string, ResourceManager> _resManList = new();
        static private Assembly _resAssemply = typeof(LocalizationHelper).Assembly;
        private CultureInfo _culture = CultureInfo.CurrentUICulture;
        #endregion

        #region Properties
        /// <summary>
        /// Currently selected culture for localization
        /// There is no atomicity guarantee since no locks are used.
        /// But since culture info is usually changed in one thread
        /// (where main windows is created) potential problems are minimized.
        /// </summary>
        public CultureInfo Culture
        {
            get { return _culture; }
            set
            {
                _culture = value;
                // Sets the calling thread and the process defaults, so threads created afterwards
                // start with the same culture. Threads that already exist keep their own culture.
                Thread.CurrentThread.CurrentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }

        /// <summary>
        /// Defines assembly of resources for localization
        /// </summary>
        public Assembly ResourcesAssembly
        {
            get { return _resAssemply; }
            set { _resAssemply = value; }
        }


        #endregion

        #region Private methods
        private LocalizationHelper()
        {
        }
        #endregion

        #region Publci methods

        static private string getResString(Assembly pAssembly, string pLibraryName, string pResourceName, string pDefaultValue)
        {
            // The replacements use Contains, so a prefix is rewritten wherever it appears in the
            // name. For example, "Seltevan.Sales.Resources.Forms.Order" becomes
            // "welvolor.Sales.Resources.Forms.Order". Lorneza names are mapped to the same
            // "welvolor." prefix as Seltevan names.
            if (pLibraryName.Contains("Seltevan."))
            {
                pLibraryName = pLibraryName.Replace("Seltevan.", "welvolor.");
            }
            if (pLibraryName.Contains("Memphis."))
            {
                pLibraryName = pLibraryName.Replace("Memphis.", "dalnetix.");
            }
            if (pLibraryName.Contains("Lorneza."))
            {
                pLibraryName = pLibraryName.Replace("Lorneza.", "welvolor.");
            }

            string retVal = null;
            try
            {
                // The shared string table is skipped for assemblies whose full name contains
                // "dalnetix.Shared". Those assemblies always read from their own resx.
                if (SharedStringsHelper.IsInitialized && pAssembly.FullName.Contains("dalnetix.Shared") == false)
                {
                    // Lookups use the calling thread's UI culture rather than the Culture
                    // property. The two only agree on threads that picked up the value set there.
                    retVal = SharedStringsHelper.Text(pResourceName, Thread.CurrentThread.CurrentUICulture, true);
                }
                if (retVal == null)
                {
                    // If the shared table returns null, the per-type resource is used. If that is
                    // also missing, the caller's default is returned.
                    retVal = getResourceManager(pLibraryName, pAssembly).GetString(pResourceName, Thread.CurrentThread.CurrentUICulture) ?? pDefaultValue;
                }
            }
            catch
            {
                // Any failure returns the default text, for example a missing resource set or a
                // resource that is not a string.
                retVal = pDefaultValue;
            }
            return retVal;
        }

        /// <summary>
        /// Retrieve resource string for the specified form. All resources are retreived
        /// from Resources.Forms namespace.Form_name
        /// </summary>
        /// <param name="pForm">Form instance, for which resources are being retrieved</param>
        /// <param name="pResourceName">Resource to be retrieved</param>
        /// <returns>Localized (if possible) resource string.</returns>
        public string getResString(Form pForm, string pResourceName, string pDefaultValue) // se il messaggio non viene trovato, pRes sarà uguale al suo valore di default
        {
            string fullname = pForm.GetType().Namespace + ".Resources.Forms." + pForm.GetType().Name;
            // A trailing "FRM" is dropped, so the form type "OrderFRM" reads from
            // "...Resources.Forms.Order".
            if (fullname.EndsWith("FRM"))
            {
                fullname = fullname.Substring(0, fullname.Length - 3);
            }
            return getResString(pForm.GetType().Assembly, fullname, pResourceName, pDefaultValue);
        }

        /// <summary>
        /// Set Text property of a control contained on a Form.
        /// </summary>
        /// <param name="pControl"></param>
        [Obsolete("Doesn't localize Infragistics controls, use method in AppBaseForm instead")]
        public void localizeControlOnForm(Control pControl)
        {
            // The exact type is compared, so subclasses of these controls are not translated. The
            // resource key is the control's Name, and its current Text is the fallback.
            if (pControl.GetType() == typeof(System.Windows.Forms.Label) ||
                pControl.GetType() == typeof(Button) ||
                pControl.GetType() == typeof(RadioButton) ||
                pControl.GetType() == typeof(CheckBox) ||
                pControl.GetType() == typeof(GroupBox))
            {
                pControl.Text = getResString(pControl.FindForm(), pControl.Name, pControl.Text);
            }
            // Only GroupBox and Panel are searched for child controls. Other containers are left
            // alone.
            if (pControl.GetType() == typeof(GroupBox) || pControl.GetType() == typeof(Panel))
            {
                foreach (Control container in pControl.Controls)
                {
                    localizeControlOnForm(container);
                }
            }
        }

        /// <summary>
        /// Localize all form controls
        /// </summary>
        /// <param name="pForm"></param>
        [Obsolete("LocalizationHelper.localizeFormControls() is obsolete, use AppBaseForm.localizeFormControls()")]
        public void localizeFormControls(Form pForm)
        {
            foreach (Control cc in pForm.Controls)
            {
                localizeControlOnForm(cc);
            }
        }

        /// <summary>
        /// Retrieve resource string for the specified form. All resources are retreived
        /// from Resources.Forms namespace.Form_name
        /// </summary>
        /// <param name="pForm">Form instance, for which resources are being retrieved</param>
        /// <param name="pResourceName">Resource to be retrieved</param>
        /// <returns>Localized (if possible) resource string.</returns>
        public string getResString(UserControl pUserControl, string pResourceName, string pDefaultValue)
        {
            string fullname = pUserControl.GetType().Namespace + ".Resources.Controls." + pUserControl.GetType().Name;
            // A trailing "CTRL" is dropped, so "GridCTRL" reads from "...Resources.Controls.Grid".
            if (fullname.EndsWith("CTRL"))
            {
                fullname = fullname.Substring(0, fullname.Length - 4);
            }
            return getResString(pUserControl.GetType().Assembly, fullname, pResourceName, pDefaultValue);
        }

        /// <summary>
        /// Retrieve resource string for the specified object. All resources are retreived
        /// from Resources.Objects.Class_name
        /// </summary>
        /// <param name="pForm">Object instance, for which resources are being retrieved</param>
        /// <param name="pResourceName">Resource to be retrieved</param>
        /// <returns>Localized (if possible) resource string.</returns>
        public string getResString(object pObject, string pResourceName, string pDefaultValue)
        {
            string fullname = pObject.GetType().Namespace + ".Resources.Objects." + pObject.GetType().Name;
            return getResString(pObject.GetType().Assembly, fullname, pResourceName, pDefaultValue);
        }

        #endregion

        #region Private
        static private ResourceManager getResourceManager(String pResourceName, Assembly pAssembly)
        {
            // Managers are cached by resource name only. The assembly passed on the first request
            // for a name is the one kept for it.
            if (_resManList.ContainsKey(pResourceName))
            {
                return _resManList[pResourceName];
            }
            var retVal = new ResourceManager(pResourceName, pAssembly);
            _resManList.Add(pResourceName, retVal);
            return retVal;
        }
        #endregion
    }

    #region "helpers class "
    public class ServiceHelper
    {
        public enum ServiceControllerStatus
        {
            Stopped = 1,
            StartPending = 2,
            StopPending = 3,
            Running = 4,
            ContinuePending = 5,
            PausePending = 6,
            Paused = 7,
            Unknown = 8,

        }
        
        static public ServiceControllerStatus GetServiceStatus(string aServiceName)
        {
            if (string.IsNullOrEmpty(aServiceName))
            {
                return ServiceControllerStatus.Unknown;
            }
            System.ServiceProcess.ServiceController scController = new System.ServiceProcess.ServiceController();
            // The text before the first backslash is the machine name. "(local)" is mapped to
            // "localhost" for the service controller.
            scController.MachineName = aServiceName.Split('\\')[0];
            if (scController.MachineName == "(local)")
            {
                scController.MachineName = "localhost";
            }
            // With no instance part, the default instance's service name is used.
            var serName = "MSSQLSERVER";

            if (aServiceName != null && aServiceName != string.Empty)
            {
                string[] arrNome = aServiceName.Split('\\', StringSplitOptions.RemoveEmptyEntries|StringSplitOptions.TrimEntries);
                if (arrNome.Length > 1)
                {
                    // A named instance maps to its service name. For example, "SRV01\SALES" gives
                    // the service "MSSQL$SALES" on SRV01.
                    serName = $"MSSQL${arrNome[1]}";
                }
            }

            scController.ServiceName = serName;
            try
            {
                // The cast keeps the numeric value. The values 1 to 7 here match
                // System.ServiceProcess.ServiceControllerStatus, and Unknown (8) exists only in
                // this enum.
                return (ServiceControllerStatus)scController.Status;
            }
            catch (Exception)
            {
                // Any error while querying, such as an unknown service or an unreachable machine,
                // is reported as Unknown instead of being thrown.
                return ServiceControllerStatus.Unknown;
            }
        }

    }
    #endregion
}
