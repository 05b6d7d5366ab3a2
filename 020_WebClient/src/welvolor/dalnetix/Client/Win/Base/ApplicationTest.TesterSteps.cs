using System;
using System.Reflection;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base
{
	internal static partial class AppTester
	{
		/// <summary>
		/// "SetPropertyPath|Form|control.Property.SubProperty=value": walks the dotted path from the form
		/// (child controls by name, then properties) and sets the last property on the UI thread.
		/// False (retry) while the form or a control of the path is not there yet.
		/// </summary>
		private static bool SetPropertyPath(string formName, string pathAndValue)
		{
			var form = GetForm(formName);
			if (form == null)
				return false;

			int eq = pathAndValue.IndexOf('=');
			if (eq < 0)
			{
				WriteToLog(string.Format("SetPropertyPath expects path=value, got '{0}', skipping step", pathAndValue));
				return true;
			}

			var segments = pathAndValue.Substring(0, eq).Split('.', StringSplitOptions.RemoveEmptyEntries);
			var value = pathAndValue.Substring(eq + 1);
			object target = form;
			for (int i = 0; i < segments.Length - 1; i++)
			{
				var pi = target.GetType().GetProperty(segments[i]);
				if (pi != null)
				{
					target = pi.GetValue(target, null);
				}
				else if (target is Control parent)
				{
					target = GetControl(parent, segments[i]);
				}
				else
				{
					target = null;
				}

				if (target == null)
					return false;
			}

			var property = target.GetType().GetProperty(segments[^1]);
			if (property == null)
			{
				WriteToLog(string.Format("Property '{0}' was not found on form '{1}', skipping step", pathAndValue, formName));
				return true;
			}

			var convertedValue = Convert(property.PropertyType, value);
			form.BeginInvoke((Action)delegate
			{
				property.SetValue(target, convertedValue, null);
			});
			return true;
		}

		/// <summary>
		/// "RaiseEvent|Form|control.Event": raises the event of the named control (or of the form when
		/// only the event is given) through its protected On&lt;Event&gt; method, with empty event data.
		/// </summary>
		private static bool RaiseEvent(string formName, string controlAndEvent)
		{
			var form = GetForm(formName);
			if (form == null)
				return false;

			int dot = controlAndEvent.LastIndexOf('.');
			string eventName = dot < 0 ? controlAndEvent : controlAndEvent.Substring(dot + 1);
			Control control = dot < 0 ? form : GetControl(form, controlAndEvent.Substring(0, dot));
			if (control == null)
				return false;

			var onEvent = control.GetType().GetMethod("On" + eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, new[] { typeof(EventArgs) }, null);
			if (onEvent == null)
			{
				Raise(control, control, eventName, EventArgs.Empty);
				return true;
			}

			control.BeginInvoke((Action)delegate
			{
				onEvent.Invoke(control, new object[] { EventArgs.Empty });
			});
			return true;
		}
	}
}
