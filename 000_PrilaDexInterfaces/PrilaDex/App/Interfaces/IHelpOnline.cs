namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// The shell's online help: ties a view to its help topic.
    /// </summary>
    public interface IHelpOnline
    {
        /// <summary>
        /// Sets the help topic helpId for the view (a UserControl) shown when the user asks for help.
        /// </summary>
        void SetHelpID(object control, long helpId);
    }
}
