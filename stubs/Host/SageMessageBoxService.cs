// Stands in for the shell's message boxes (ISageMessageBoxService): it shows nothing, keeps the
// messages and answers questions with the answer the test or run sets.
using System.Collections.Generic;
using System.Windows;
using PrilaDex.Common.Styles.Generic.Services;

namespace Stubs.Host
{
    public class SageMessageBoxService : ISageMessageBoxService
    {
        public List<string> Messages { get; } = new List<string>();

        public MessageBoxResult Answer { get; set; } = MessageBoxResult.None;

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
            return Answer;
        }

        public MessageBoxResult ShowQuestionWarning(string message, MessageBoxResult defaultResult)
        {
            Messages.Add(message);
            return Answer;
        }
    }
}
