/*
 * Lets the user change a password. PasswordBox.Password cannot be bound, so the constructor
 * mirrors each box into the view model through PasswordChanged handlers, seeds the old password
 * and schedules initial focus. The view model's OnSaveSucceed event and the cancel button both
 * close the parent window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Common.Styles.Generic.Behaviors;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    public partial class ChangePasswordControl : UserControl
    {
        private ChangePasswordControlViewModel model;

        public ChangePasswordControl()
        {
            InitializeComponent();
        }

        public ChangePasswordControl(ChangePasswordControlViewModel Model) : this()
        {
            model = Model;
            DataContext = Model;

            // The handlers are attached before OldPasswordBox.Password is set, so that assignment
            // raises PasswordChanged and writes the same value back to the model.
            OldPasswordBox.PasswordChanged += new RoutedEventHandler(OldPasswordBox_PasswordChanged);
            NewPasswordBox1.PasswordChanged += new RoutedEventHandler(NewPasswordBox1_PasswordChanged);
            NewPasswordBox2.PasswordChanged += new RoutedEventHandler(NewPasswordBox2_PasswordChanged);
            OldPasswordBox.Password = model.OldPassword;
            model.OnSaveSucceed += model_OnSaveSucceed;
            
            // Focus is queued on the dispatcher at Input priority, so it runs after construction
            // has finished rather than inside the constructor.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                // When IsFirst is true, focus skips the old password box and starts at the first
                // new password box.
                if (!model.IsFirst)
                {
                    OldPasswordBox.Focus();
                    Keyboard.Focus(OldPasswordBox);
                }
                else
                {
                    NewPasswordBox1.Focus();
                    Keyboard.Focus(NewPasswordBox1);
                }
            }));
        }

        private void OldPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            model.OldPassword = OldPasswordBox.Password;
        }

        private void NewPasswordBox1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            model.NewPassword1 = NewPasswordBox1.Password;
        }

        private void NewPasswordBox2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            model.NewPassword2 = NewPasswordBox2.Password;
        }

        private void model_OnSaveSucceed()
        {
            (Parent as Window).Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // This only asks ValidationHelper to display the control's validation errors and does
            // not call the view model itself.
            ValidationHelper.ShowErrors(this, true);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            (Parent as Window).Close();
        }

        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
        }
    }
}
