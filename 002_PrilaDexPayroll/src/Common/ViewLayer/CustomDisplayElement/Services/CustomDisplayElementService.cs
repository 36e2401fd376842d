/*
 * Seeds default custom display data for users. One path reacts to a user-changed event for a
 * single added user. The other walks every user for a given type. Both paths create a
 * DefaultDataForCustomDisplay from the service-locator container rather than from the injected
 * one.
 */
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.Services;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Users;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using DResult = Lorvomex.Common.Defs.IResult;

namespace PrilaDex.Payroll.Common.ViewLayer.CustomDisplayElement.Services
{
    public class CustomDisplayElementService : ICustomDisplayElementService
    {
        private IUnityContainer container;

        #region Constructors

        public CustomDisplayElementService(IUnityContainer container)
        {
            this.container = container;
        }
        #endregion

        #region UserAcceptanceStates
        /// <summary>
        /// Acts only when the change is an addition, both the original and the new user are
        /// present, and the new user is not disabled. In that case it seeds defaults with type 0.
        /// In every case it returns the result object it created, untouched.
        /// </summary>
        public static DResult Fuser_Changed(Object sender, UserChangedEventArgs args)
        {
            CResult result = new CResult(nameof(Fuser_Changed));
            if (args.ChangeType == DataChangeType.Added)
            {
                if (args.OriginalUser != null && args.User != null)
                {
                    if (args.User.Disabled == false)
                    {
                        DefaultDataForCustomDisplay defaultDataForCustomDisplay = new DefaultDataForCustomDisplay(FServiceLocator.GetInstance<IUnityContainer>());
                        defaultDataForCustomDisplay.AddDefaultDataForUser(args.UserId.IntId, 0);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Hidden users are skipped, and a null or empty user list still returns true. Any
        /// exception returns false, and users seeded before the failure keep their data, since
        /// nothing here undoes it.
        /// </summary>
        public Boolean AddDefaultViewForAllUseres(Int32 type)
        {
            try
            {
                IList<IUser> userList;
                FUsers.Filter.All(out userList);
                if (userList != null && userList.Count() > 0)
                {
                    foreach (IUser user in userList)
                    {
                        if (user.Hidden == false)
                        {
                            DefaultDataForCustomDisplay defaultDataForCustomDisplay = new DefaultDataForCustomDisplay(FServiceLocator.GetInstance<IUnityContainer>());
                            defaultDataForCustomDisplay.AddDefaultDataForUser((user.Id).IntId, type);
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        #endregion
    }
}
