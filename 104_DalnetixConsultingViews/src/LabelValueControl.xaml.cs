/*
 * Shows one property of a ResultBase data context as a label and a value, reading both through
 * reflection by the name held in Property. The value text comes from the property itself, and the
 * label text from the ProfileValueAttribute on that property. The control subscribes to the data
 * context's PropertyChanged while loaded or after the context changes, and unsubscribes when
 * unloaded. Each notification naming this property rewrites the text and raises ValueChanged.
 * BackgroundBrush and OnlyValue only restyle the control's Border and Label.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;

namespace Dalnetix.Consulting.Views
{
	/// <summary>
	/// Interaction logic for LabelValueControl.xaml
	/// </summary>
	public partial class LabelValueControl
	{
		/// <summary>
		/// One shared callback serves all three properties, but its switch has no case for
		/// Property; a new name only shows after the next data context change or matching
		/// notification.
		/// </summary>
		public static readonly DependencyProperty PropertyProperty = DependencyProperty.Register("Property", typeof(string), typeof(LabelValueControl), new PropertyMetadata(null, OnPropertyPropertyChanged));

		public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register("BackgroundBrush", typeof(Brush), typeof(LabelValueControl), new PropertyMetadata(null, OnPropertyPropertyChanged));
		public static readonly DependencyProperty OnlyValueProperty = DependencyProperty.Register("OnlyValue", typeof(bool), typeof(LabelValueControl), new PropertyMetadata(false, OnPropertyPropertyChanged));

		public LabelValueControl()
		{
			InitializeComponent();
		}

		#region Methods

		/// <summary>
		/// Sets the value and label to current settings
		/// </summary>
		private void SetValues(LabelValueControl control)
		{
			var member = control.DataContext as ResultBase;
			if (member == null)
				return;

			// The value is read before the property is checked below, so an unknown property name
			// fails here rather than with the descriptive exception further down; a null value
			// is shown as empty text.
			object value = GetPropValue(member, control.Property);
			// Ints and doubles get group separators and no decimals, so 1234567.8 shows as
			// 1,234,568 under an English culture.
			if (value is int || value is double)
				control.ValueTextBox.Text = string.Format("{0:n0}", value);
			else
				control.ValueTextBox.Text = value == null ? string.Empty : value.ToString();

			Type type = control.DataContext.GetType();
			var property = type.GetProperty(control.Property,
				BindingFlags.Public | BindingFlags.Instance);
			if (property == null)
				throw new ArgumentOutOfRangeException("Property \"" + control.Property + "\" not found in type \"" + type.Name + "\".");
			var metaAtts = (ProfileValueAttribute[])property.GetCustomAttributes(typeof(ProfileValueAttribute), true);
			control.Label.Text = metaAtts[0].Label;
		}

		private void Bind()
		{
			var member = DataContext as ResultBase;
			if (member == null)
				return;
			// Subscribes only for a ResultBase context, while Unset detaches from any
			// INotifyPropertyChanged.
			member.PropertyChanged += data_PropertyChanged;
		}

		#endregion

		#region Events

		public delegate void ValueChangedHandler(object member);

		/// <summary>
		/// Raised after the text is refreshed, with the current data context as the argument.
		/// </summary>
		public event ValueChangedHandler ValueChanged;

		private void data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Notifications about other properties of the same object are ignored.
			if (e.PropertyName == Property)
			{
				SetValues(this);
				if (ValueChanged != null)
					ValueChanged(DataContext);
			}
		}

		#endregion

		#region DependencyProperties

		public string Property
		{
			get { return (string)GetValue(PropertyProperty); }
			set { SetValue(PropertyProperty, value); }
		}

		private static void OnPropertyPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			switch (e.Property.Name)
			{
				case "OnlyValue":
					var ctr = (LabelValueControl)dependencyObject;
					ctr.Label.Visibility = ctr.OnlyValue ? Visibility.Collapsed : Visibility.Visible;
					break;
				case "BackgroundBrush":
					var control = (LabelValueControl)dependencyObject;
					// A null brush leaves the Border's existing background in place.
					if (control.BackgroundBrush != null)
						control.Border.Background = control.BackgroundBrush;
					break;
			}
		}

		public Brush BackgroundBrush
		{
			get { return (Brush)GetValue(BackgroundBrushProperty); }
			set { SetValue(BackgroundBrushProperty, value); }
		}

		public bool OnlyValue
		{
			get { return (bool)GetValue(OnlyValueProperty); }
			set { SetValue(OnlyValueProperty, value); }
		}

		#endregion

		private static object GetPropValue(object src, string propName)
		{
			return src.GetType().GetProperty(propName).GetValue(src, null);
		}
		private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Detaches from the old data context, then from the new one before attaching.
			var oldMember = e.OldValue as System.ComponentModel.INotifyPropertyChanged;
			if (oldMember != null)
				oldMember.PropertyChanged -= data_PropertyChanged;
			Unset();
			Bind();
			SetValues(this);
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			Unset();
		}
		private void Unset()
		{
			var member = DataContext as System.ComponentModel.INotifyPropertyChanged;
			if (member != null)
				member.PropertyChanged -= data_PropertyChanged;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Detaching before attaching keeps exactly one handler when Loaded fires again after
			// an Unloaded or context change has already bound it.
			Unset();
			Bind();
		}

		private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
		{
		}

	}
}
