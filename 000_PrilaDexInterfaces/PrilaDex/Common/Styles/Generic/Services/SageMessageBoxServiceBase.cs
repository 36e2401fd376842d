/*
 * Implements the message-box interface by calling the WPF MessageBox directly; every box has an
 * empty caption and an icon that matches its kind.
 */
using System.Windows;

namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>
    /// Message boxes shown directly with the WPF message box, for code that has no shell service
    /// at hand.
    /// </summary>
    public class SageMessageBoxServiceBase : ISageMessageBoxService
    {
        public void ShowError(string message) => MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);

        public void ShowWarning(string message) => MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);

        public void ShowInformation(string message) => MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);

        /// <summary>
        /// Shows Yes and No buttons with defaultResult as the default button, and returns the
        /// button the user pressed.
        /// </summary>
        public MessageBoxResult ShowQuestion(string message, MessageBoxResult defaultResult)
            => MessageBox.Show(message, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question, defaultResult);

        /// <summary>
        /// Asks the same Yes/No question as ShowQuestion, but with the warning icon instead of the
        /// question icon.
        /// </summary>
        public MessageBoxResult ShowQuestionWarning(string message, MessageBoxResult defaultResult)
            => MessageBox.Show(message, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning, defaultResult);
    }
}
