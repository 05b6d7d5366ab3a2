using System;
using System.Linq;
using System.Windows.Forms;
using dalnetix.Client.Smart.Shared;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.Base
{
    public partial class AppCommander
    {
        /// <summary>
        /// Shows a module page (ModulePageModule) as in the list screens above: a leading bool asks for a
        /// modal dialog (with the DialogToken passed back on completion); otherwise an open document of the
        /// same module is reused and brought forward. The other parameters go to Initialize.
        /// </summary>
        private void fdispModule<T>(object[] parameters) where T : ModulePageModule, new()
        {
            try
            {
                pdispDefault(true);
                bool showDialog = parameters is { Length: > 0 } && parameters[0] is true;
                GuiRequestor.DialogToken dialogToken = parameters?.OfType<GuiRequestor.DialogToken>().FirstOrDefault();
                object[] moduleParameters = parameters?
                    .Where((p, i) => !(i == 0 && p is bool) && p is not GuiRequestor.DialogToken)
                    .ToArray() ?? Array.Empty<object>();

                if (showDialog)
                {
                    T dialogModule = new T();
                    dialogModule.Initialize(moduleParameters);
                    pdispDefault(false);
                    DialogResult result = dialogModule.ShowDialog();
                    dialogModule.Dispose();
                    GuiRequestor.Instance.NotifyDialogCompleted(result, dialogToken);
                    return;
                }

                T module = FindDocument(typeof(T)) as T;
                if (module == null)
                {
                    module = new T();
                    module.Initialize(moduleParameters);
                }
                else if (moduleParameters.Length > 0)
                {
                    module.Initialize(moduleParameters);
                }
                ShowDocument(module);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                pdispDefault(false);
            }
        }
    }
}
