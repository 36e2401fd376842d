/*
 * Shows views in the shell by resolving them from the Unity container and passing them to the
 * shell navigator. Open(Type) accepts any type but displays only UserControls; it throws for
 * anything else and names the type that was actually resolved. The parameterless Open always shows
 * the relief view.
 */
using System;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.VatRegister.ViewLayer;

namespace PrilaDex.FK.ManagedExtensions
{
    public class ReliefBadDebtsWindowOpener
    {
        private readonly IUnityContainer _container;
        private readonly IShellNavigator _shellNavigator;

        public ReliefBadDebtsWindowOpener(IUnityContainer container, IShellNavigator shellNavigator)
        {
            _container = container;
            _shellNavigator = shellNavigator;
        }

        public UserControl Open(Type type)
        {
            // The container builds the object before the type check, so a type that is not a
            // control is still constructed before the exception is thrown.
            var control = _container.Resolve(type);

            if (control is UserControl)
                return _shellNavigator.ShowView<UserControl>(() => (UserControl)control);
            else
                throw new Exception("Cannot open control, specified type is: " + control.GetType().FullName);
        }

        public UserControl Open()
        {
            var control = _container.Resolve<ReliefBadDebtsView>();
            // The factory returns the instance already resolved above rather than creating another
            // one.
            return _shellNavigator.ShowView<ReliefBadDebtsView>(() => control);
        }
    }
}
