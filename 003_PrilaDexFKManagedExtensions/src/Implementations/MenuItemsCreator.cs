using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using PrilaDex.FK.ManagedExtensions.Interfaces;

namespace PrilaDex.FK.ManagedExtensions.Implementations
{
    /// <summary>
    /// Builds the menu items the adder places: the position goes into Tag, the hint into the tool
    /// tip, and a native command id into a command that sends it to the native program's main
    /// window. Each item shows or hides again whenever the shell reports a new company state.
    /// </summary>
    public class MenuItemsCreator : IMenuItemsCreator
    {
        private readonly INativeCommandSender _nativeCommandSender;
        private readonly ICompanyStateProvider _companyStateProvider;
        private readonly IMainWindowProvider _mainWindowProvider;

        public MenuItemsCreator(INativeCommandSender nativeCommandSender, ICompanyStateProvider companyStateProvider, IMainWindowProvider mainWindowProvider)
        {
            _nativeCommandSender = nativeCommandSender;
            _companyStateProvider = companyStateProvider;
            _mainWindowProvider = mainWindowProvider;
        }

        public MenuItem CreateMenuItem(string header, MenuItemVisibilityCondition visibilityCondition = MenuItemVisibilityCondition.Always, decimal order = default(decimal))
        {
            var menuItem = new MenuItem { Header = header, Tag = order };
            SetVisibility(menuItem, visibilityCondition);
            _companyStateProvider.CompanyStateChanged += (hasCompany, sqlType) => SetVisibility(menuItem, visibilityCondition);
            return menuItem;
        }

        public MenuItem CreateNativeCommandMenuItem(string header, uint commandId, MenuItemVisibilityCondition visibilityCondition = MenuItemVisibilityCondition.Always, decimal order = default(decimal))
        {
            return CreateNativeCommandMenuItem(header, null, null, commandId, visibilityCondition, order);
        }

        public MenuItem CreateNativeCommandMenuItem(string header, string description, uint commandId, MenuItemVisibilityCondition visibilityCondition = MenuItemVisibilityCondition.Always, decimal order = default(decimal))
        {
            return CreateNativeCommandMenuItem(header, description, null, commandId, visibilityCondition, order);
        }

        public MenuItem CreateNativeCommandMenuItem(string header, string description, string inputGestureText, uint commandId, MenuItemVisibilityCondition visibilityCondition = MenuItemVisibilityCondition.Always, decimal order = default(decimal))
        {
            var menuItem = CreateMenuItem(header, visibilityCondition, order);
            // Many entries pass an empty hint; they get no tool tip.
            if (!string.IsNullOrEmpty(description))
                menuItem.ToolTip = description;
            menuItem.InputGestureText = inputGestureText;
            // The handle is read when the command runs: the main window may not exist yet while
            // the menus are built.
            menuItem.Command = new DelegateCommand(() => _nativeCommandSender.SendCommand(new NativeWindowCommand(_mainWindowProvider.GetMainWindowHandle(), commandId)));
            return menuItem;
        }

        private void SetVisibility(MenuItem menuItem, MenuItemVisibilityCondition visibilityCondition)
        {
            menuItem.Visibility = IsVisible(visibilityCondition) ? Visibility.Visible : Visibility.Collapsed;
        }

        private bool IsVisible(MenuItemVisibilityCondition visibilityCondition)
        {
            switch (visibilityCondition)
            {
                case MenuItemVisibilityCondition.Always:
                    return true;
                case MenuItemVisibilityCondition.WhenCompanyClosed:
                    return !_companyStateProvider.IsCompanyOpened();
                case MenuItemVisibilityCondition.WhenCompanyOpened:
                    return _companyStateProvider.IsCompanyOpened();
                case MenuItemVisibilityCondition.WhenCompanyOpened_SQL:
                    return _companyStateProvider.IsCompanyOpened(SqlServerType.Any);
                case MenuItemVisibilityCondition.WhenCompanyOpened_HighEndSQL:
                    return _companyStateProvider.IsCompanyOpened(SqlServerType.HighEnd);
                default:
                    // The BI, Smart BI and administrator entries also need a licence or a right
                    // that the company state does not tell: they stay hidden.
                    return false;
            }
        }
    }
}
