/*
 * Dialog window that hosts reminder editing. It fixes its own size, placement and chrome in code.
 * It wraps the given NewReminderViewModel in a NewReminderWindowViewModel for binding, but keeps
 * the raw model to decide the title and whether a close may proceed. On Loaded it hides the
 * maximize and restore buttons, so the window can still be resized by its edges but not maximized
 * from the title bar.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using PrilaDex.Payroll.Reminders.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.Reminders.Interfaces;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using Unity;

namespace PrilaDex.Payroll.Reminders.ViewLayer.Controls
{
    public partial class NewReminderWindow : DXWindow
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; in that case closing is never
        /// blocked.
        /// </summary>
        private NewReminderViewModel model;

        public NewReminderWindow() : base()
        {
            this.InitializeComponent();
            this.Loaded += MainWindow_Loaded;
            Height = 400;
            Width = 550;
            ShowInTaskbar = false;
            ShowIcon = true;
            ShowActivated = true;
            ResizeMode = ResizeMode.CanResize;
            WindowStyle = WindowStyle.SingleBorderWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Title = "Nowe przypomnienie";
        }

        public NewReminderWindow(NewReminderViewModel viewModel) : this()
        {
            model = viewModel;
            // Bindings see the wrapper, while OnClosing works against the unwrapped model field.
            DataContext = new NewReminderWindowViewModel(viewModel);

            if(model != null)
            {
                // Replaces the default title set by this() when an existing appointment is being
                // edited.
                Title = model.IsNewAppointment ? "Nowe przypomnienie" : "Edycja przypomnienia";
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if(model != null)
            {
                // Runs on every close attempt, including attempts that are then cancelled below.
                model.CancelCustomEditing();

                // A close goes through only after the model has set DialogResult, either true or
                // false. Until then the window stays open.
                if (!model.DialogResult.HasValue)
                {
                    e.Cancel = true;
                }
            }
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Looks up the template parts by name and casts them directly, so both parts must
            // exist in the DXWindow template. Opacity 0 together with IsHitTestVisible false hides
            // each button and stops clicks without changing the layout.
            var maximizeButton = (System.Windows.Controls.Button)LayoutHelper.FindElementByName(this, ButtonParts.PART_MaximizeButton.ToString());
            maximizeButton.IsHitTestVisible = false;
            maximizeButton.Opacity = 0;

            var restoreDownButton = (System.Windows.Controls.Button)LayoutHelper.FindElementByName(this, ButtonParts.PART_RestoreButton.ToString());
            restoreDownButton.IsHitTestVisible = false;
            restoreDownButton.Opacity = 0;

            SetHelpTopic();
        }

        private void SetHelpTopic()
        {
        }

        private string HelpTopicFromChildControl
            => PrilaDex.Common.Styles.Generic.Behaviors.HelpProvider.GetHelpTopic(this.Content as System.Windows.Controls.Control);

        private string HelpTopicFromMainWindow
            => PrilaDex.Common.Styles.Generic.Behaviors.HelpProvider.GetHelpTopic(System.Windows.Application.Current.MainWindow);
    }
}
