/*
 * Ties the HR-system service to the application's main-frame lifecycle: the constructor subscribes
 * to the administration state manager's show and hide events. On show, outside administration mode
 * and only when an HRC module licence exists, the service is initialized. If pulling is enabled
 * and the company instance is active, the licence and its functionalities are then sent to the
 * service whenever their computed end date differs from the one stored in settings. On hide,
 * outside administration mode, the resolved service is disposed. Every service is resolved from
 * the Unity container at the moment it is needed.
 */
using Microsoft.Practices.Unity;
using PrilaDex.Administration.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.Payroll.Common.BusinessLayer.EvlaRix.EvlaRixObject;
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces;
using Lorvomex.Common.Users;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services
{
    public class EvlaRixLoader : IHRsysLoader
    {
        protected IUnityContainer Container;
        protected ILicencingManager LicencingManager;
        protected ISettingsSafe settings;

        public EvlaRixLoader(IUnityContainer container, ILicencingManager licencingManager, ISettingsSafe settings)
        {
            Container = container;
            // Subscribes before the licencing manager and settings are assigned; the handlers use
            // them only once the events fire.
            AddServiceToInitialize(true);
            LicencingManager = licencingManager;
            this.settings = settings;
        }

        /// <summary>
        /// Passing false removes the same two handlers, so later show or hide events no longer
        /// touch the service.
        /// </summary>
        public void AddServiceToInitialize(bool addService)
        {
            IAdministrationStateManager administrationStateManager = Container.Resolve<IAdministrationStateManager>();

            if (addService)
            {
                administrationStateManager.ShowMainFrame += LoginService_UserLoggedOn;
                administrationStateManager.HideMainFrame += LoginService_UserLoggedOff;
            }
            else
            {
                administrationStateManager.ShowMainFrame -= LoginService_UserLoggedOn;
                administrationStateManager.HideMainFrame -= LoginService_UserLoggedOff;
            }
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            // Skipped in administration mode, matching the check in the logon handler.
            if (!(AllowRunAdministrationMode.IsActive))
            {
                ((IDisposable)Container.Resolve<IHRsysService>()).Dispose();
            }
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            if (!AllowRunAdministrationMode.IsActive)
            {
                ILicence module = LicencingManager.GetModuleLicence("HRC");
                if (module != null)
                {
                    Container.Resolve<IHRsysService>().Initialize();
                    // If the module licence is not a Licence instance, the cast gives null and
                    // UpdateHRCLicence does nothing.
                    UpdateHRCLicence(module as Licence, Container.Resolve<IHRsysService>());
                }
            }
        }

        private void UpdateHRCLicence(Licence licence, IHRsysService evlaRixService)
        {
            if (licence != null)
            {
                // Nothing is sent unless the pull flag setting is non-zero and the stored instance
                // status equals the company-active resource text. A missing status counts as empty
                // and so does not match.
                if (settings.GetValue(0, SettingsType.EvlaRixPullFlag, 0) != 0)
                {
                    if ((settings.GetStringData(0, SettingsType.EvlaRixInstanceStatus) ?? string.Empty).Equals(PrilaDex.Payroll.Common.ApplicationLayer.Properties.EvlaRixResources.CompanyActive))
                    {
                        DateTime proposedLicenceValidUntil = DateTime.Now.Date.AddDays(licence.ValidPeriod);

                        // The end date is the earliest of every functionality's ValidTo and of
                        // today plus ValidPeriod days. With ValidPeriod 30 and functionalities
                        // ending at today+10 and today+60, today+10 wins.
                        List<DateTime> functionalitiesValidDate = licence.Functionalities.Select(x => x.ValidTo).ToList();
                        functionalitiesValidDate.Add(proposedLicenceValidUntil);
                        DateTime newLicenceValidUntil = functionalitiesValidDate.Min();
                        // If the stored value is missing or cannot be parsed, TryParse leaves
                        // DateTime.MinValue, so the computed date differs and the licence is sent.
                        DateTime.TryParse(settings.GetStringData(0, SettingsType.EvlaRixValidLicence), out DateTime assignedLicenceValidUntil);

                        // Only a change from the stored end date leads to a send.
                        if (!newLicenceValidUntil.Equals(assignedLicenceValidUntil))
                        {
                            List<IHRsysLicenceFunctionalities> licenceFunctionalities = new List<IHRsysLicenceFunctionalities>();

                            // Copies each licence functionality into the HR-system shape, with
                            // ValidTo becoming ValidToDate. An empty list yields an empty array.
                            if (licence.Functionalities.Count > 0)
                            {
                                foreach (Functionality licenceItem in licence.Functionalities)
                                {
                                    IHRsysLicenceFunctionalities licenceDataItem = new EvlaRixLicenceFunctionalities()
                                    {
                                        Code = licenceItem.Code,
                                        Enabled = licenceItem.Enabled,
                                        Name = licenceItem.Name,
                                        UseLimit = licenceItem.UseLimit,
                                        UserInfo = licenceItem.UserInfo,
                                        ValidToDate = licenceItem.ValidTo
                                    };

                                    licenceFunctionalities.Add(licenceDataItem);
                                }
                            }

                            IHRsysLicence data = new EvlaRixLicence()
                            {
                                Licence = new EvlaRixLicenceInfo()
                                {
                                    Kind = licence.Kind,
                                    LicenceName = licence.LicenceName,
                                    LicenceNumber = licence.LicenceNumber,
                                    Module = licence.Module,
                                    MultiCompany = licence.MultiCompany,
                                    VersionMin = licence.VersionMin,
                                    VersionMax = licence.VersionMax
                                },
                                Functionalities = licenceFunctionalities.ToArray()
                            };

                            if (evlaRixService != null)
                            {
                                evlaRixService.SendHRCLicenceAsync(data);
                            }
                        }
                    }
                }
            }
        }
    }
}
