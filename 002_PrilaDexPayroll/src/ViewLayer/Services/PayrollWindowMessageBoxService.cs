/*
 * Shows WPF message boxes captioned with the product name from the application info. Each public
 * method picks the buttons and the icon and passes them to the single private Show. Error, warning
 * and information offer only OK and return nothing. The two questions offer Yes and No, start on
 * the given default and return the user's choice.
 */
using System.Windows;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Styles.Generic.Services;

namespace PrilaDex.Payroll.ViewLayer.Services
{
    /// <summary>
    /// Message boxes owned by the given window, captioned with the product name.
    /// </summary>
    public class PayrollWindowMessageBoxService : ISageMessageBoxService
    {
        private readonly IApplicationInfo applicationInfo;
        private readonly Window owner;

        public PayrollWindowMessageBoxService(IApplicationInfo applicationInfo, Window owner)
        {
            this.applicationInfo = applicationInfo;
            this.owner = owner;
        }

        public void ShowError(string message)
        {
            Show(message, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
        }

        public void ShowWarning(string message)
        {
            Show(message, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
        }

        public void ShowInformation(string message)
        {
            Show(message, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        /// <summary>
        /// The warning variant below differs only in its icon.
        /// </summary>
        public MessageBoxResult ShowQuestion(string message, MessageBoxResult defaultResult)
        {
            return Show(message, MessageBoxButton.YesNo, MessageBoxImage.Question, defaultResult);
        }

        public MessageBoxResult ShowQuestionWarning(string message, MessageBoxResult defaultResult)
        {
            return Show(message, MessageBoxButton.YesNo, MessageBoxImage.Warning, defaultResult);
        }

        private MessageBoxResult Show(string message, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            // When the owner is null, the overload without an owner window is used. The product
            // name is read on every call rather than kept from construction.
            return owner == null
                ? MessageBox.Show(message, applicationInfo.ProductName, buttons, image, defaultResult)
                : MessageBox.Show(owner, message, applicationInfo.ProductName, buttons, image, defaultResult);
        }
    }
}
