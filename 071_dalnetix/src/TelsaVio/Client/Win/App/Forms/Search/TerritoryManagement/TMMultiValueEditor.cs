/*
 * Edits a string of choices joined by a bar, through a drop-down list of check boxes. Value holds
 * the joined string and Items holds the choices. Changing Items rebuilds the boxes, changing Value
 * re-ticks them, and ticking a box writes the ticked captions back into Value. A shared _updating
 * flag keeps these two directions from re-triggering each other. The popup opens once after
 * loading and again on each left click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;
using SystemColors = System.Windows.SystemColors;
namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;
public sealed class TMMultiValueEditor : ContentControl {
   public const string Separator = "|";
   readonly Popup _popup;
   readonly TextBlock _text = new() { VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis, Margin = new(4, 0, 4, 0) };
   readonly StackPanel _list = new() { Margin = new(8) };
   /// <summary>
   /// Set while one direction of the sync runs, so box events raised by ShowValue and the Value
   /// callback raised by Choose return early instead of looping.
   /// </summary>
   bool _updating;
   /// <summary>
   /// Two-way by default, so a binding receives the joined string; every change re-ticks the boxes.
   /// </summary>
   public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(object), typeof(TMMultiValueEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, _) => ((TMMultiValueEditor)d).ShowValue()));
   public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(IList<string>), typeof(TMMultiValueEditor), new(null, (d, _) => ((TMMultiValueEditor)d).BuildList()));
   public TMMultiValueEditor() {
      _popup = new() {
         PlacementTarget = this,
         Placement = PlacementMode.Bottom,
         StaysOpen = false,
         AllowsTransparency = true,
         Child = new Border {
            Background = SystemColors.WindowBrush,
            BorderBrush = SystemColors.ActiveBorderBrush,
            BorderThickness = new(1),
            CornerRadius = new(6),
            Child = new ScrollViewer { MaxHeight = 300, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = _list }
         }
      };
      Content = _text;
      Background = Brushes.Transparent;
      Focusable = true;
      // Opening is queued on the dispatcher rather than done inside the Loaded handler, so it runs
      // after that handler returns.
      Loaded += (_, _) => Dispatcher.BeginInvoke(new Func<bool>(() => _popup.IsOpen = true));
      MouseLeftButtonUp += (_, _) => _popup.IsOpen = true;
   }
   public object? Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
   public IList<string>? Items { get => (IList<string>?)GetValue(ItemsProperty); set => SetValue(ItemsProperty, value); }
   /// <summary>
   /// Rebuilt on each read; it splits on the same bar as Separator and drops empty parts, so null,
   /// DBNull or an empty string all give an empty set.
   /// </summary>
   HashSet<string> Chosen => new(((Value as string) ?? "").Split(["|"], StringSplitOptions.RemoveEmptyEntries));
   void BuildList() {
      _list.Children.Clear();
      foreach (var item in Items ?? []) {
         CheckBox b = new() { Content = item, Margin = new(0, 2, 0, 2) };
         b.Checked += (_, _) => Choose();
         b.Unchecked += (_, _) => Choose();
         _list.Children.Add(b);
      }
      ShowValue();
   }
   void ShowValue() {
      // Text is updated even when the guard returns, so a Value written by Choose still shows.
      _text.Text = Value as string;
      if (_updating)   return;
      _updating = true;
      HashSet<string> selection = Chosen;
      foreach (var button in _list.Children.OfType<CheckBox>())
         button.IsChecked = selection.Contains((string)button.Content);
      _updating = false;
   }
   void Choose() {
      if (_updating)   return;
      _updating = true;
      List<string> selection = _list.Children.OfType<CheckBox>().Where(b => b.IsChecked == true).Select(b => (string)b.Content).ToList();
      // Captions join in list order, not click order: with A, B, C, ticking C then A yields "A|C";
      // no ticks stores DBNull.Value, not an empty string.
      Value = selection.Count == 0 ? DBNull.Value : string.Join(Separator, selection);
      _text.Text = Value as string;
      _updating = false;
   }
}
