using PrilaDex.Common.Wpf.ViewModel;

namespace PrilaDex.FK.ManagedExtensions.Components
{
    /// <summary>
    /// Status-bar item with the program's logo.
    /// </summary>
    public class LogoComponent : ViewModelBase
    {
    }
}
