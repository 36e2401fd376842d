namespace PrilaDex.Navigation.Services
{
    /// <summary>
    /// An entry of the shell's navigation panel.
    /// </summary>
    public class NavigationItem
    {
    }
}
