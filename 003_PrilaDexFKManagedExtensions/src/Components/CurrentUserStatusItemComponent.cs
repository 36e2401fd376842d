using System;
using PrilaDex.Common.Wpf.ViewModel;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.FK.ManagedExtensions.Components
{
    /// <summary>
    /// Status-bar item with the login of the signed-in user; empty when nobody is signed in.
    /// </summary>
    public class CurrentUserStatusItemComponent : ViewModelBase
    {
        private readonly ILoginService loginService;

        public CurrentUserStatusItemComponent(ILoginService loginService)
        {
            this.loginService = loginService;
            loginService.UserLoggedOn += OnUserChanged;
            loginService.UserLoggedOff += OnUserChanged;
        }

        public string UserName => loginService.CurrentUser?.Login ?? string.Empty;

        private void OnUserChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(UserName));
        }
    }
}
