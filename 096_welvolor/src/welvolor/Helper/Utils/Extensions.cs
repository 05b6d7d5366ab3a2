/*
 * Extension methods for WinForms controls. They run work off the UI thread and apply results on
 * the control's thread when it needs marshalling. Each method checks that the control is not
 * disposing or disposed before doing work, and exceptions are logged, not rethrown.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Serilog;
using System.Linq.Expressions;

namespace Welvolor.Helper.Utils
{
    public static class Extensions
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(Extensions));

        public static void LoadDataAsync<T>(this Control ctrl, Func<T> loadMethod, Action<T> setterMethod)
        {
            // The shorter overloads forward to the full one with null finalizer and mutex.
            LoadDataAsync(ctrl, loadMethod, setterMethod, null);
        }

        public static void LoadDataAsync<T>(this Control ctrl, Func<T> loadMethod, Action<T> setterMethod, Action finalizeMethod)
        {
            LoadDataAsync(ctrl, loadMethod, setterMethod, finalizeMethod, null);
        }

        public static void LoadDataAsync<T>(this Control ctrl, Func<T> loadMethod, Action<T> setterMethod, Action finalizeMethod, Mutex setterMutex)
        {
            if (ctrl.Disposing || ctrl.IsDisposed)
                return;
            ThreadPool.QueueUserWorkItem(stateInfo =>
            {
                try
                {
                    var value = loadMethod();
                    // Disposal is checked again after the possibly slow load, because the control
                    // may have closed meanwhile.
                    if (ctrl.Disposing || ctrl.IsDisposed)
                        return;
                    // When the setter is marshalled, the mutex covers only posting it with
                    // BeginInvoke; the setter itself runs later on the UI thread.
                    if (setterMutex != null)
                        setterMutex.WaitOne();
                    try
                    {
                        if (ctrl.InvokeRequired)
                            ctrl.BeginInvoke(setterMethod, new object[] { value });
                        else
                            setterMethod(value);
                    }
                    finally
                    {
                        setterMutex?.ReleaseMutex();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, ex.Message);
                }
                finally
                {
                    // Because this is in finally, the finalizer also runs after a load exception
                    // or the early return above, unless the control is by then disposing or
                    // disposed.
                    if (finalizeMethod != null && !ctrl.Disposing && !ctrl.IsDisposed)
                    {
                        if (ctrl.InvokeRequired)
                            ctrl.BeginInvoke(finalizeMethod);
                        else
                            finalizeMethod();
                    }
                }
            });
        }

        public static void SetPropertyAsync<T>(this Control ctrl, Expression<Func<T>> property, T value)
        {
            if (ctrl.Disposing || ctrl.IsDisposed)
                return;
            try
            {
                // Only the member name is used, matched on ctrl's runtime type. For example, () =>
                // someLabel.Text sets ctrl's Text, whatever object the lambda names. A body that
                // is not a member access leaves self null, and the resulting exception is logged.
                var self = property.Body as MemberExpression;
                var mis = ctrl.GetType().GetMember(self.Member.Name);
                if (mis.Length > 0)
                {
                    Action setter = () =>
                         {
                             if (ctrl.Disposing || ctrl.IsDisposed)
                                 return;
                             // Only the first member found with that name is used; if it is
                             // neither a property nor a field, nothing is set.
                             if (mis[0].MemberType == MemberTypes.Property)
                                 ((PropertyInfo)mis[0]).SetValue(ctrl, value, null);
                             else if (mis[0].MemberType == MemberTypes.Field)
                                 ((FieldInfo)mis[0]).SetValue(ctrl, value);
                         };
                    // Uses synchronous Invoke, so the calling thread waits until the value has
                    // been set on the UI thread.
                    if (ctrl.InvokeRequired)
                        ctrl.Invoke(setter);
                    else
                        setter();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Async failed");
            }
        }
    }
}
