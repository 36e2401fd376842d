// Stands in for the shell's message service (IShowMessage): it keeps the messages shown and
// answers questions with the answers the test or run sets.
using System;
using System.Collections.Generic;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Common.Interfaces;

namespace Stubs.Host
{
    public class MessageService : IShowMessage
    {
        public List<string> Messages { get; } = new List<string>();

        public MessageResult QuestionAnswer { get; set; }

        public DevExpress.Mvvm.MessageResult MessageAnswer { get; set; }

        public MessageResult ShowQuestion(string message, string caption)
        {
            Messages.Add(message);
            return QuestionAnswer;
        }

        public void ShowError(string message, string caption = null)
        {
            Messages.Add(message);
        }

        public DevExpress.Mvvm.MessageResult ShowMessage(string message, string caption, PossibleResults possibleResults,
            MessageType messageType, DevExpress.Mvvm.MessageResult defaultResult)
        {
            Messages.Add(message);
            return MessageAnswer;
        }

        public void AddMessage(string message, MessageType messageType)
        {
            Messages.Add(message);
        }

        public void ShowMessage(string message)
        {
            Messages.Add(message);
        }

        public void ShowWarning(string message)
        {
            Messages.Add(message);
        }
    }
}
