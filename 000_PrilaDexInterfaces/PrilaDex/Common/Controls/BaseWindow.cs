using System.Windows;

namespace PrilaDex.Common.Controls
{
    /// <summary>
    /// The window the program opens its WPF views in.
    /// </summary>
    public class BaseWindow : Window
    {
    }
}
