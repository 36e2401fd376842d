using System.Windows;

namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>
    /// The shell's message boxes.
    /// </summary>
    public interface ISageMessageBoxService
    {
        void ShowError(string message);

        void ShowWarning(string message);

        void ShowInformation(string message);

        /// <summary>
        /// Asks a yes/no question; defaultResult is the preselected answer.
        /// </summary>
        MessageBoxResult ShowQuestion(string message, MessageBoxResult defaultResult);

        MessageBoxResult ShowQuestionWarning(string message, MessageBoxResult defaultResult);
    }
}
