namespace Lorvomex.Common.UI.Controls.Interfaces
{
    /// <summary>
    /// Shows a control in a dialog or a window of the shell.
    /// </summary>
    public interface IShowWindow
    {
        bool? ShowDialog(object control, string title = null, WindowLayoutType windowLayoutType = WindowLayoutType.ScreenFraction);

        bool? ShowWindow(object control, string title = null, WindowLayoutType windowLayoutType = WindowLayoutType.ScreenFraction, bool isSingleInstanceWindow = true);
    }
}
