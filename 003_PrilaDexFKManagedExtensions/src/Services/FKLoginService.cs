/*
 * Turns the static FLoginService and FCommonServer login notifications into the instance events of
 * the Users login service interface, and exposes the logged-on user as a User object. The
 * constructor listens for company state changes and for FCommonServer.SessionOpened; when a
 * session opens whose id equals the run parameters' SessionId, handlers are attached to the five
 * FLoginService events, and Dispose detaches them under the same session check. The logging-on and
 * logging-off handlers call subscribers one at a time and turn the first cancel into a failed
 * result, while the logged-on and logged-off handlers only raise notifications. The cached user is
 * cleared on logoff, when the company goes away and in Dispose, and CurrentUser rebuilds it under
 * a lock on the next read.
 */
using PrilaDex.CMNLibs.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.FK.ManagedExtensions.Interfaces;
using PrilaDex.Users.Interfaces;
using PrilaDex.Users.Interfaces.DTO;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Users;
using System;
using System.ComponentModel;
using UserLoginService = PrilaDex.Users.Interfaces.Services.ILoginService;

namespace PrilaDex.FK.ManagedExtensions.Services
{
    public class FKLoginService : UserLoginService, IDisposable
    {
        /// <summary>
        /// Lock object taken by both CurrentUser accessors.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Cached logged-on user; null means it is not loaded yet or was cleared, and CurrentUser
        /// loads it again on the next read.
        /// </summary>
        private User currentUser;
        /// <summary>
        /// Its SessionId is compared with FCommonServer.CurrentSession to decide whether
        /// FLoginService events belong to this service's session.
        /// </summary>
        private ICMNLibsRunParams cmnLibsRunParams;
        private readonly ICompanyStateProvider companyStateProvider;

        /// <summary>
        /// Subscribers to UserLoggingOn and UserLoggingOff can veto by setting Cancel; the other
        /// three events are notifications only.
        /// </summary>
        public event EventHandler<LoggingCancelEventArgs> UserLoggingOn;
        public event EventHandler<CancelEventArgs> UserLoggingOff;
        public event EventHandler<EventArgs> UserLoggedOn;
        public event EventHandler<EventArgs> UserLoggedOff;
        public event EventHandler<EventArgs> LoginRequired;

        /// <summary>
        /// GT 24002 Logowanie / login service
        /// </summary>
        /// <param name="cmnLibsRunParams">CMNLIBS.dll run parameters. Dependency injection to avoid creating it every time.</param>
        public FKLoginService(ICMNLibsRunParams cmnLibsRunParams, ICompanyStateProvider companyStateProvider)
        {
            this.cmnLibsRunParams = cmnLibsRunParams;
            this.companyStateProvider = companyStateProvider;
            this.companyStateProvider.CompanyStateChanged += CompanyStateProvider_CompanyStateChanged;

            // Handlers on FLoginService are attached in FCommonServer_SessionOpened, once a
            // matching session exists, not here.
            FCommonServer.SessionOpened += FCommonServer_SessionOpened;
        }

        /// <summary>
        /// Forwards LoginRequiredInt with the original sender and arguments.
        /// </summary>
        private void FLoginService_LoginRequiredInt(object sender, EventArgs e)
        {
            if (LoginRequired != null)
            {
                LoginRequired(sender, e);
            }
        }

        private void FCommonServer_SessionOpened(object obj, Lorvomex.Common.Defs.SessionArgs args)
        {
            // A session with a different id attaches nothing, so events from other sessions never
            // reach this service.
            if (cmnLibsRunParams.SessionId == FCommonServer.CurrentSession.SessionId)
            {
                FLoginService.UserLoggingOn += FLoginService_UserLoggingOn;
                FLoginService.UserLoggingOff += FLoginService_UserLoggingOff;
                FLoginService.UserLoggedOn += FLoginService_UserLoggedOn;
                FLoginService.UserLoggedOff += FLoginService_UserLoggedOff;
                FLoginService.LoginRequiredInt += FLoginService_LoginRequiredInt;
            }
        }

        public void Dispose()
        {
            // CurrentSessionOpened is checked before CurrentSession is read, and the id must
            // match, so handlers are removed only in the case where FCommonServer_SessionOpened
            // attached them.
            if (FCommonServer.CurrentSessionOpened
                && cmnLibsRunParams.SessionId == FCommonServer.CurrentSession.SessionId)
            {
                currentUser = null;
                FLoginService.UserLoggingOn -= FLoginService_UserLoggingOn;
                FLoginService.UserLoggingOff -= FLoginService_UserLoggingOff;
                FLoginService.UserLoggedOn -= FLoginService_UserLoggedOn;
                FLoginService.UserLoggedOff -= FLoginService_UserLoggedOff;
                FLoginService.LoginRequiredInt -= FLoginService_LoginRequiredInt;
            }
        }

        /// <summary>
        /// Losing the company drops the cached user, so the next CurrentUser read loads it again;
        /// sqlServerType is not used.
        /// </summary>
        private void CompanyStateProvider_CompanyStateChanged(bool hasCompany, SqlServerType sqlServerType)
        {
            if (!hasCompany)
            {
                currentUser = null;
            }
        }

        /// <summary>
        /// GT 24002 Logowanie / wywołanie event handlera CMNLibs.UserLoggingOn i zwrócenie wyniku
        /// </summary>
        private IResult FLoginService_UserLoggingOn(object obj, EventArgs args)
        {
            // If no subscriber cancels, this result is returned without any added exception.
            CResult cResult = new CResult("LoginService.FLoginService_UserLoggingOn");

            if (UserLoggingOn != null)
            {
                // Each subscriber gets its own args, so its Cancel is checked before the next one
                // runs. With three subscribers where the second cancels, the third is never called
                // and the result carries the blocked-login exception.
                foreach (var d in UserLoggingOn.GetInvocationList())
                {
                    EventHandler<LoggingCancelEventArgs> e = (EventHandler<LoggingCancelEventArgs>)d;

                    //Ważne abyśmy przekazali zawsze aktualnego użytkownika (zmieniają się w trakcie logowania)
                    LoggingCancelEventArgs eventArgs = new LoggingCancelEventArgs(CurrentUser);

                    e(this, eventArgs);
                    if (eventArgs.Cancel)
                    {
                        // The exception added here is how the veto reaches FLoginService through
                        // the returned IResult.
                        return cResult.Add(new Exception("Logowanie użytkownika zostało zablokowane"));
                    }
                }
            }

            return cResult;
        }

        /// <summary>
        /// GT 24002 Logowanie / wywołanie event handlera CMNLibs.UserLoggingOff i zwrócenie wyniku
        /// </summary>
        private IResult FLoginService_UserLoggingOff(object obj, EventArgs args)
        {
            CResult cResult = new CResult("LoginService.FLoginService_UserLoggingOff");

            if (UserLoggingOff != null)
            {
                // Same one-by-one veto loop as for logging on, but with plain CancelEventArgs and
                // no user attached.
                foreach (var d in UserLoggingOff.GetInvocationList())
                {
                    EventHandler<CancelEventArgs> e = (EventHandler<CancelEventArgs>)d;

                    CancelEventArgs eventArgs = new CancelEventArgs();

                    e(this, eventArgs);
                    if (eventArgs.Cancel)
                    {
                        return cResult.Add(new Exception("Wylogowanie użytkownika zostało zablokowane"));
                    }
                }
            }

            return cResult;
        }

        /// <summary>
        /// GT 24002 Logowanie / wywołanie event handlera CMNLibs.UserLoggedOn i zwrócenie wyniku
        /// </summary>
        private IResult FLoginService_UserLoggedOn(object sender, EventArgs args)
        {
            CResult cResult = new CResult("LoginService.FLoginService_UserLoggedOn");
            if (UserLoggedOn != null)
            {
                // Raised with this service as sender; the returned result never holds an error.
                UserLoggedOn(this, new EventArgs());
            }

            return cResult;
        }

        /// <summary>
        /// GT 24002 Logowanie / wywołanie event handlera CMNLibs.UserLoggedOff i zwrócenie wyniku
        /// </summary>
        private IResult FLoginService_UserLoggedOff(object obj, EventArgs args)
        {
            CResult cResult = new CResult("LoginService.FLoginService_UserLoggedOff");

            // Cleared through the private setter, under the lock, before UserLoggedOff is raised,
            // so subscribers reading CurrentUser get a fresh load instead of the previous cached
            // user.
            CurrentUser = null;
            if (UserLoggedOff != null)
            {
                UserLoggedOff(this, new EventArgs());
            }

            return cResult;
        }

        public void AuthenticateUser()
        {
        }

        public void AuthenticateUser(string login, bool integrated, string password)
        {
        }

        /// <summary>
        /// Uzyskuje zalogowanego użytkownika
        /// </summary>
        public User CurrentUser
        {
            get
            {
                // The whole getter runs under the lock, so the check-and-load of currentUser
                // cannot be interleaved with the private setter.
                lock (lockObj)
                {
                    // Without an open session, or while the application is not mounted, null is
                    // returned and the cache is left as it is.
                    if (!FCommonServer.CurrentSessionOpened)
                    {
                        return null;
                    }

                    if (Lorvomex.Common.Application.FApplication.State != Lorvomex.Common.Application.ApplicationState.Mounted)
                    {
                        return null;
                    }

                    // The cache is filled only here; once set, later reads skip the lookups until
                    // something clears it.
                    if (currentUser == null)
                    {
                        IIdentifier userId;
                        SCTUtility.Verify(FLoginService.GetCurrentUserIdWithoutLogon(out userId));

                        // An empty id means null is returned and nothing is cached, so the next
                        // read asks FLoginService again.
                        if (CIdentifier.IsNullOrEmpty(userId))
                        {
                            return null;
                        }

                        IUser user = null;

                        SCTUtility.Verify(Lorvomex.Common.Users.FUsers.GetUser(userId, out user));
                        if (user == null)
                        {
                            return null;
                        }

                        // Integrated authentication maps to Integrated and every other mode to
                        // Standard; the three name parts are set to empty strings and Id takes the
                        // identifier's IntId.
                        currentUser = new User()
                        {
                            ActiveFrom = user.ActiveFrom,
                            ActiveTo = user.ActiveTo,
                            Authentication = user.Authentication == UserAuthenticationMode.Integrated ? AuthenticationMode.Integrated : AuthenticationMode.Standard,
                            Description = user.Description,
                            FirstName = string.Empty,
                            Hidden = user.Hidden,
                            Id = user.Id.IntId,
                            Login = user.LoginName,
                            Password = user.Password,
                            SecondName = string.Empty,
                            Surname = string.Empty,
                            UserType = user.UserType,
                        };

                        // Both return paths build new User(currentUser) rather than handing out
                        // the cached instance.
                        return new User(currentUser);
                    }

                    return new User(currentUser);
                }
            }

            // Used by the logoff handler; the same lock as the getter keeps the assignment from
            // interleaving with a load.
            private set
            {
                lock (lockObj)
                {
                    currentUser = value;
                }
            }
        }

        public bool IsIntegratedLoginPossible { get; set; }

        public void ResetAuthenticatedUser()
        {

        }
    }
}
