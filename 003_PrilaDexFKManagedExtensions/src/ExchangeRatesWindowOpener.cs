/*
 * Opens the currency-rates view in the shell and keeps at most one instance of it alive. Each call
 * to Open disposes the previous control, resolves a fresh one from the Unity container and passes
 * it to the shell navigator. When the user logs off, the current control is disposed and cleared.
 */
using System;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.ManagedExtensions.Views;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.FK.ManagedExtensions
{
    public class ExchangeRatesWindowOpener
    {
        private readonly IUnityContainer _container;
        private readonly IShellNavigator _shellNavigator;
        private ILoginService _loginService;

        public CurrencyRates ControlToOpen { get; set; }

        public ExchangeRatesWindowOpener(IUnityContainer container, IShellNavigator shellNavigator, ILoginService loginService)
        {
            _container = container;
            _shellNavigator = shellNavigator;
            _loginService = loginService;
            // Logoff handling depends on this subscription, which is made once for each opener
            // instance.
            _loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            // The null-conditional makes a logoff a no-op when no view has been opened.
            ControlToOpen?.Dispose();
            ControlToOpen = null;
        }

        public CurrencyRates Open()
        {
            ControlToOpen?.Dispose();
            ControlToOpen = _container.Resolve<CurrencyRates>();
            // The factory reads the property at the moment ShowView invokes it, which yields the
            // control resolved on the previous line.
            return _shellNavigator.ShowView<CurrencyRates>(() => ControlToOpen);
        }
    }
}
