using System.Windows.Controls;

namespace PrilaDex.Common.Controls.Views
{
    /// <summary>
    /// Holds a WPF view inside a window of the native program, with the program's styles.
    /// </summary>
    public class CppStylesContainer : ContentControl
    {
    }
}
