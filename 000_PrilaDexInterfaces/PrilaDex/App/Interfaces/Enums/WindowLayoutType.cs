namespace PrilaDex.App.Interfaces.Enums
{
    /// <summary>
    /// Which size and placement the shell gives a dialog or window.
    /// </summary>
    public enum WindowLayoutType
    {
        Default,
        AnyControl,
        Both,
        CommonSizable,
        DetailView,
        DialogWindow,
        EditDetailsCentered,
        ForceSizeToContent,
        FullScreen,
        Grid,
        NormalNoOwner,
        ScreenFraction,
        Simple,
        Small,
        Wizard,
        WorkspaceWindow,
        Xs,
        s700x650
    }
}
