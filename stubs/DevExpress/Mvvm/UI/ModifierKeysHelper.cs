// Stands in for DevExpress (DevExpress.Mvvm.UI): written from the callers in this repository.
using System.Windows.Input;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Reads the modifier keys of a key event.
    /// </summary>
    public static class ModifierKeysHelper
    {
        public static ModifierKeys GetKeyboardModifiers(KeyEventArgs e)
        {
            return e.KeyboardDevice.Modifiers;
        }

        public static bool IsShiftPressed(ModifierKeys modifiers)
        {
            return (modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
        }
    }
}
