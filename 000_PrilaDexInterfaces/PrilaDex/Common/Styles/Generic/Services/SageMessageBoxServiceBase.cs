using System.Windows;

namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>
    /// The shell's message boxes as a class the views create themselves: each message is shown in a
    /// modal window with the matching icon; a question preselects defaultResult.
    /// </summary>
    public class SageMessageBoxServiceBase : ISageMessageBoxService
    {
        public void ShowError(string message)
        {
            MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowWarning(string message)
        {
            MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void ShowInformation(string message)
        {
            MessageBox.Show(message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public MessageBoxResult ShowQuestion(string message, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(message, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question, defaultResult);
        }

        public MessageBoxResult ShowQuestionWarning(string message, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(message, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning, defaultResult);
        }
    }
}
