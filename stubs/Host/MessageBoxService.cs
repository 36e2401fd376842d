// Stands in for the shell's message boxes (ISageMessageBoxService): it shows nothing, keeps the
// messages and answers each question with the answer the caller preselects, as a user
// pressing Enter would.
using System.Collections.Generic;
using System.Windows;
using PrilaDex.Common.Styles.Generic.Services;

namespace Stubs.Host
{
    public class MessageBoxService : ISageMessageBoxService
    {
        public List<string> Messages { get; } = new List<string>();

        public void ShowError(string message)
        {
            Messages.Add(message);
        }

        public void ShowWarning(string message)
        {
            Messages.Add(message);
        }

        public void ShowInformation(string message)
        {
            Messages.Add(message);
        }

        public MessageBoxResult ShowQuestion(string message, MessageBoxResult defaultResult)
        {
            Messages.Add(message);
            return defaultResult;
        }

        public MessageBoxResult ShowQuestionWarning(string message, MessageBoxResult defaultResult)
        {
            Messages.Add(message);
            return defaultResult;
        }
    }
}
