/*
 * Opens a dialog when a view model is assigned to ViewModel. The handler wraps the view model in a
 * new UserControl with the Resources merged in and passes it to ShellNavigator.ShowDialog with the
 * title and layout. ViewModel is reset to null at once, so the property acts as a one-shot
 * trigger. The view model's SetDialogResultToTrue callback sets DResult to true, and that closes
 * the hosting window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DevExpress.Mvvm.UI.Interactivity;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Styles.Generic.Commons;
using PrilaDex.Payroll.Common.ApplicationLayer;

namespace PrilaDex.Payroll.Common.ViewLayer.Behaviors
{
    public class OpenDialogBehavior : Behavior<DependencyObject>
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel",
            typeof(DialogBaseViewModel), typeof(OpenDialogBehavior),
            new UIPropertyMetadata(ViewModelProperty_Changed));

        public static readonly DependencyProperty ShellNavigatorProperty = DependencyProperty.Register("ShellNavigator",
            typeof(IShellNavigator), typeof(OpenDialogBehavior));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
            typeof(string), typeof(OpenDialogBehavior));

        public static readonly DependencyProperty LayoutTypeProperty = DependencyProperty.Register("LayoutType",
            typeof(WindowLayoutType), typeof(OpenDialogBehavior));

        public static readonly DependencyProperty ResourcesProperty = DependencyProperty.Register("Resources",
            typeof(ResourceDictionary), typeof(OpenDialogBehavior));

        public static readonly DependencyProperty DResultProperty = DependencyProperty.Register("DResult",
            typeof(bool?), typeof(OpenDialogBehavior), new UIPropertyMetadata(OnDialogResultChanged));

        /// <summary>
        /// Holds the most recently shown form, replaced on each open. OnDialogResultChanged uses it
        /// to find the window.
        /// </summary>
        private UserControl _Control;

        public DialogBaseViewModel ViewModel
        {
            get { return (DialogBaseViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        public IShellNavigator ShellNavigator
        {
            get { return (IShellNavigator)GetValue(ShellNavigatorProperty); }
            set { SetValue(ShellNavigatorProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public WindowLayoutType LayoutType
        {
            get { return (WindowLayoutType)GetValue(LayoutTypeProperty); }
            set { SetValue(LayoutTypeProperty, value); }
        }

        public ResourceDictionary Resources
        {
            get { return (ResourceDictionary)GetValue(ResourcesProperty); }
            set { SetValue(ResourcesProperty, value); }
        }

        public bool? DResult
        {
            get { return (bool?)GetValue(DResultProperty); }
            set { SetValue(DResultProperty, value); }
        }

        private static void ViewModelProperty_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = (OpenDialogBehavior)d;

            // This path also runs when the handler below resets ViewModel to null. DResult then
            // returns to null, so a later true counts as a change and fires its callback again.
            if (e.NewValue == null)
            {
                sender.DResult = null;
                return;
            }

            var vm = (DialogBaseViewModel)e.NewValue;

            // The closure captures this behavior instance, so the view model can signal success
            // without a reference to the view.
            vm.SetDialogResultToTrue = () =>
            {
                sender.DResult = true;
            };

            var form = new UserControl();
            form.Resources.MergedDictionaries.Add(sender.Resources);
            // The view model becomes the Content, so its visual comes from a DataTemplate found
            // for its type, such as one in the merged resources.
            form.Content = vm;
            sender._Control = form;

            // Re-enters this handler with null before the dialog is shown.
            sender.ViewModel = null;

            // Used when Title is unset.
            var title = sender.Title ?? "Lorvomex ERP Kadry i Płace";
            var layout = sender.LayoutType;

            // ShellNavigator must be set, or this call throws NullReferenceException.
            sender.ShellNavigator.ShowDialog(form, title, layout);
        }

        private static void OnDialogResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var form = ((OpenDialogBehavior)d)._Control;

            // The null written during the reset needs no action.
            if (form == null || !(e.NewValue is bool value))
            {
                return;
            }

            // Finds the Window that hosts the form through the WalkUp extension. If there is none,
            // nothing happens.
            var ownerWindow = form.WalkUp<Window>(true);

            if (ownerWindow == null)
            {
                return;
            }

            // WPF allows DialogResult only on a window shown modally, and setting it also closes
            // the window. Outside a modal loop the window is closed directly.
            if (ComponentDispatcher.IsThreadModal)
            {
                ownerWindow.DialogResult = e.NewValue as bool?;
            }
            else
            {
                ownerWindow.Close();
            }
        }
    }
}
