using System.Collections.Generic;
using DevExpress.Mvvm;

namespace PrilaDex.Tests.eZLA
{
    /// <summary>
    /// The view's message box: keeps the texts and gives the set answer.
    /// </summary>
    internal class RecordingMessageBox : IMessageBoxService
    {
        public List<string> Messages { get; } = new List<string>();

        public MessageResult Answer { get; set; } = MessageResult.OK;

        public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
        {
            Messages.Add(messageBoxText);
            return Answer;
        }
    }
}
