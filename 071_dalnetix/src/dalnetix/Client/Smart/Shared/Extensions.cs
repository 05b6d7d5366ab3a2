/*
 * WPF helper extensions: a design-mode check, toolbar buttons built from System.Drawing images,
 * separators, and a call that runs on a WinForms control's thread when needed. AfterClick queues
 * an action on the current thread's dispatcher at idle priority.
 */
using Dalnetix.Core;
using dalnetix.Client.Win.SharedStrings;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;

namespace dalnetix.Client.Smart.Shared
{
	public static class Extensions
	{
		public static bool IsDesignMode()
		{
			// A fresh DependencyObject is used because the design-mode query needs an element
			// instance.
			return DesignerProperties.GetIsInDesignMode(new DependencyObject());
		}

		private static ImageSource ToImageSource(this System.Drawing.Icon icon)
		{
			return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
		}

		private static ImageSource ToImageSource(this System.Drawing.Image image)
		{
			// A null image, or any image that is not a Bitmap, gives null, so the button is drawn
			// with its text only.
			if (image is not System.Drawing.Bitmap bitmap)
			{
				return null;
			}
			return Imaging.CreateBitmapSourceFromHBitmap(
				bitmap.GetHbitmap(),
				IntPtr.Zero,
				Int32Rect.Empty,
				BitmapSizeOptions.FromEmptyOptions());
		}

		public static Button AddButton(this ToolBar toolbar, string text, System.Drawing.Image image, ICommand clickHandle = null, object parameter = null)
		{
			var button = new Button
			{
				Command = clickHandle, CommandParameter = parameter
			};

			var labelText = new TextBlock
			{
				Text = text, TextWrapping = TextWrapping.Wrap,
				Foreground = new SolidColorBrush(new Color { A = 255, R = 255, G = 255, B = 255 }),
			};

			var imgToolbar = new Image
			{
				Source = image.ToImageSource()
			};
			var panel = new StackPanel { Orientation = Orientation.Vertical };
			panel.Children.Add(imgToolbar);
			panel.Children.Add(labelText);
			button.Content = panel;

			toolbar.Items.Add(button);

			// The button stays on the toolbar bar itself and is never moved into the overflow
			// menu.
			ToolBar.SetOverflowMode(button, OverflowMode.Never);
			return button;
		}

		public static void AddSeparator(this ToolBar toolbar)
		{
			toolbar.Items.Add(new Separator());
		}

		public static void InvokeIfRequired(this System.Windows.Forms.Control control, System.Windows.Forms.MethodInvoker action)
		{
			// Invoke blocks the caller until the action has finished on the control's thread.
			if (control.InvokeRequired)
				control.Invoke(action);
			else
				action();
		}
	}

	public static class AfterClick
	{
		public static void Run(Action action)
		{
			// BeginInvoke returns at once. The action runs later on the calling thread's
			// dispatcher, after work of higher priority such as input and rendering.
			System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
		}
	}
}
