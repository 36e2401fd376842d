/*
 * Resolves views through the Unity container and hands them to the shell navigator for display.
 * The typed overload displays only UserControls; any other resolved object leads to an exception
 * that names its concrete type. The parameterless overload opens the renumbering parameters view.
 */
using System;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.ManagedExtensions.Views;

namespace PrilaDex.FK.ManagedExtensions
{
    public class RenumberDocumentsParamsWindowOpener
    {
        private readonly IUnityContainer _container;
        private readonly IShellNavigator _shellNavigator;

        public RenumberDocumentsParamsWindowOpener(IUnityContainer container, IShellNavigator shellNavigator)
        {
            _container = container;
            _shellNavigator = shellNavigator;
        }

        public UserControl Open(Type type)
        {
            // Resolution comes first, so the container creates the object even when the check
            // below rejects it.
            var control = _container.Resolve(type);

            if (control is UserControl)
                return _shellNavigator.ShowView<UserControl>(() => (UserControl)control);
            else
                throw new Exception("Cannot open control, specified type is: " + control.GetType().FullName);
        }

        public UserControl Open()
        {
            var control = _container.Resolve<RenumberDocumentsParamsView>();
            // The lambda hands the navigator the view resolved just above.
            return _shellNavigator.ShowView<RenumberDocumentsParamsView>(() => control);
        }
    }
}
