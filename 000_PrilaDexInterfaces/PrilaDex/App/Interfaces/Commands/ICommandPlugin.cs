using System.Windows.Input;

namespace PrilaDex.App.Interfaces.Commands
{
    /// <summary>
    /// A command a module adds to the toolbar of the views of entity T.
    /// </summary>
    public interface ICommandPlugin<T>
    {
        ICommand Command { get; }

        string HeaderInfo { get; }

        string ToolbarTipContent { get; }

        string ImageSourceName { get; }
    }
}
