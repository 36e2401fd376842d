/*
 * Declares a factory for WPF menu items. Each item is either plain or bound to a native command
 * identifier, and each carries a visibility condition and a decimal sort order. The
 * CreateNativeCommandMenuItem overloads differ only in adding an optional description and input
 * gesture text. In every method the visibility condition defaults to Always and the order defaults
 * to zero.
 */
using System.Windows.Controls;

namespace PrilaDex.FK.ManagedExtensions.Interfaces
{
    public interface IMenuItemsCreator
    {
        MenuItem CreateMenuItem(
            string header,
            MenuItemVisibilityCondition visibilityCondition = MenuItemVisibilityCondition.Always,
            decimal order = default(decimal));

        MenuItem CreateNativeCommandMenuItem(
            string header,
            uint commandId,
            MenuItemVisibilityCondition visibilityCondition = MenuItemVisibilityCondition.Always,
            decimal order = default(decimal));

        MenuItem CreateNativeCommandMenuItem(
            string header,
            string description,
            uint commandId,
            MenuItemVisibilityCondition visibilityCondition = MenuItemVisibilityCondition.Always,
            decimal order = default(decimal));

        MenuItem CreateNativeCommandMenuItem(
            string header,
            string description,
            string inputGestureText,
            uint commandId,
            MenuItemVisibilityCondition visibilityCondition = MenuItemVisibilityCondition.Always,
            decimal order = default(decimal));
    }

    /// <summary>
    /// Lists the conditions under which a created menu item is shown; Always is the default for
    /// every creation method above.
    /// </summary>
    public enum MenuItemVisibilityCondition
    {
        WhenCompanyOpened,
        WhenCompanyOpened_HighEndSQL,
        WhenCompanyOpened_SQL,
        WhenCompanyOpened_BI,
        WhenCompanyOpenedAsSystemAdministrator,
        WhenCompanyClosed,
        Always,
        WhenCompanyOpened_SmartBI,
    }
}
