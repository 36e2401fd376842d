/*
 * Controls keyboard focus inside a grid's search panel, whose child elements carry integer Tags
 * that give their tab order, from 0 to MaxNumberOfControls. When focus arrives on the grid itself,
 * it moves to tag 0, or to the last tag when Shift is held. Tab and Shift+Tab inside the panel
 * jump to the next or previous visible tagged element. Focus moving into in-place cell editors is
 * blocked.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Grid;

namespace PrilaDex.Payroll.Common.ViewLayer.Behaviors
{
    public class ControlsFocusBehavior : Behavior<GridControl>
    {
        /// <summary>
        /// Registered with GridControl as its owner type, and defaults to 0. At 0 the Tab loop
        /// never runs, so Tab keeps its default behaviour.
        /// </summary>
        public static readonly DependencyProperty MaxNumberOfControlsProperty = DependencyProperty.Register("MaxNumberOfControls", typeof(int), typeof(GridControl));

        public int MaxNumberOfControls
        {
            get => (int)GetValue(MaxNumberOfControlsProperty);

            set => SetValue(MaxNumberOfControlsProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            AssociatedObject.PreviewGotKeyboardFocus += AssociatedObject_PreviewGotKeyboardFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            AssociatedObject.PreviewGotKeyboardFocus -= AssociatedObject_PreviewGotKeyboardFocus;
        }

        private void AssociatedObject_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Marking the preview event handled cancels the focus change, so keyboard focus never
            // enters a cell editor this way.
            if (e.NewFocus is InplaceBaseEdit || e.NewFocus is LightweightCellEditor)
            {
                e.Handled = true;
                return;
            }

            // The redirect below happens only when the grid control itself is the original source.
            if (!(e.OriginalSource is GridControl grid))
            {
                return;
            }

            var content = grid.View.SearchControl;

            if (content != null)
            {

                var collection = LayoutTreeHelper.GetVisualChildren(content);

                // Shift means backward traversal, so focus enters at the highest tag instead of
                // tag 0.
                var step = ModifierKeysHelper.IsShiftPressed(e.KeyboardDevice.Modifiers) ? MaxNumberOfControls : 0;

                // Tags are compared after ToString, so the string "0" and the number 0 both match
                // step 0. Elements without a numeric Tag are skipped.
                if (collection.FirstOrDefault(c => int.TryParse((c as FrameworkElement)?.Tag?.ToString(), out var i) && i == step) is FrameworkElement firstChildControl)
                {
                    firstChildControl.Focus();

                    e.Handled = true;
                }
            }
        }
        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab)
            {
                return;
            }

            var max = MaxNumberOfControls;
            var shift = ModifierKeysHelper.IsShiftPressed(ModifierKeysHelper.GetKeyboardModifiers(e));

            // Returns unless the event comes from a TableView whose search panel holds keyboard
            // focus.
            var content = (e.Source as DevExpress.Xpf.Grid.TableView)?.SearchControl;

            if (content == null || !content.IsKeyboardFocusWithin)
            {
                return;
            }

            var collection = LayoutTreeHelper.GetVisualChildren(content);

            // Finds the tagged element that holds focus. Going forward it checks tags 0 to max-1,
            // and going backward it checks max down to 1. With max 3, focus on tag 3 under a plain
            // Tab matches nothing, so Tab falls through to default navigation.
            for (var i = shift ? max : 0; shift ? i > 0 : i < max; i += shift ? -1 : 1)
            {
                var currentChildControl = collection.FirstOrDefault(c => int.TryParse((c as FrameworkElement)?.Tag?.ToString(), out var i0) && i0 == i) as FrameworkElement;

                if (currentChildControl?.IsKeyboardFocusWithin == true)
                {
                    // Scans onward from the focused tag, up to max inclusive or down to 0. With
                    // focus on tag 1 and max 3, a plain Tab tries tag 2 and then tag 3.
                    for (var j = shift ? i - 1 : i + 1; shift ? j >= 0 : j <= max; j += shift ? -1 : 1)
                    {
                        FrameworkElement nextChildControl = collection.FirstOrDefault(c => int.TryParse((c as FrameworkElement)?.Tag?.ToString(), out var j0) && j0 == j) as FrameworkElement;

                        // Only an element of exact type ContentControl is descended into. The loop
                        // follows nested children tagged -1, so focus lands on the innermost one.
                        if (nextChildControl?.GetType() == typeof(ContentControl))
                        {
                            FrameworkElement innerChildControl;

                            while ((innerChildControl = LayoutTreeHelper.GetVisualChildren(nextChildControl).FirstOrDefault(c => int.TryParse((c as FrameworkElement)?.Tag?.ToString(), out var k0) && k0 == -1) as FrameworkElement) != null)
                            {
                                nextChildControl = innerChildControl;
                            }
                        }

                        // A missing or hidden candidate is skipped. If none qualifies, the event
                        // stays unhandled.
                        if (nextChildControl != null && nextChildControl.IsVisible)
                        {
                            e.Handled = true;
                            nextChildControl.Focus();

                            return;
                        }
                    }
                }
            }
        }
    }
}
