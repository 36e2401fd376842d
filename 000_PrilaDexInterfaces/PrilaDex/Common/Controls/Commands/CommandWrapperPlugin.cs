using System.Windows.Input;
using PrilaDex.App.Interfaces.Commands;

namespace PrilaDex.Common.Controls.Commands
{
    /// <summary>
    /// A toolbar command plugin of the views of entity T that wraps a routed command.
    /// </summary>
    public abstract class CommandWrapperPlugin<T> : ICommandPlugin<T>
    {
        protected CommandWrapperPlugin(RoutedUICommand command)
        {
            Command = command;
        }

        public ICommand Command { get; }

        public string HeaderInfo { get; set; }

        public string ToolbarTipContent { get; set; }

        public string ImageSourceName { get; set; }

        /// <summary>
        /// Name of the view's property whose value is passed as the command parameter.
        /// </summary>
        public string CommandParameterProperyName { get; set; }
    }
}
