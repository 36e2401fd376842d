/*
 * Declares the shell's calls for showing text to the user: a yes/no question, errors, warnings,
 * plain messages and messages added with a type.
 */
using PrilaDex.App.Interfaces.Enums;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// The shell's message service for questions, errors and messages.
    /// </summary>
    public interface IShowMessage
    {
        MessageResult ShowQuestion(string message, string caption);

        void ShowError(string message, string caption = null);

        /// <summary>
        /// Unlike ShowQuestion, this overload takes and returns the DevExpress MVVM result type,
        /// not the program's own MessageResult enum.
        /// </summary>
        DevExpress.Mvvm.MessageResult ShowMessage(string message, string caption, PossibleResults possibleResults,
            MessageType messageType, DevExpress.Mvvm.MessageResult defaultResult);

        void AddMessage(string message, MessageType messageType);

        void ShowMessage(string message);

        void ShowWarning(string message);
    }
}
