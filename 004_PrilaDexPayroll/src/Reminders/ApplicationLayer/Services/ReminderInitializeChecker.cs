/*
 * Decides whether the reminders feature should start, and both public checks return the same
 * answer. A licencing manager must be registered. Then any available functionality among four
 * codes of the "KIP" module licence is enough. Failing that, the answer is yes only when the
 * database holds reminders whose state is not 1. An exception from that query also yields yes,
 * while any other exception yields no.
 */
using Microsoft.Practices.Unity;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Reminders.Interfaces;
using System;
using System.Linq;

namespace PrilaDex.Payroll.Reminders.ApplicationLayer.Services
{
    public class ReminderInitializeChecker : IReminderInitializeChecker
    {
        protected IUnityContainer Container;
        public ReminderInitializeChecker(IUnityContainer container)
        {
            Container = container;
        }
        public bool CanInitializeLoader()
        {
            return CanInitialize();
        }
        public bool CanInitializeUIService()
        {
            return CanInitialize();
        }
        protected bool CanInitialize()
        {
            bool result = false;
            try
            {
                // With no licencing manager registered the result stays false and the database is
                // never queried.
                if (Container.IsRegistered<ILicencingManager>())
                {
                    bool responsibilities = false;
                    var modlicence = Container.Resolve<ILicencingManager>()?.GetModuleLicence("KIP");
                    // A null licence or a null functionality list makes this comparison false, so
                    // control moves on to the database check.
                    if (modlicence?.Functionalities?.Count > 0)
                    {
                        var licCodes = new string[] { "ZadPrzyp","PrzypBadLek","PrzypUoP", "ZadPrzypWdro" };
                        foreach (var fun in modlicence.Functionalities
                            .Where(x => licCodes.Contains(x.Code)))
                        {
                            if (fun.IsAvailable())
                            {
                                responsibilities = true;
                                break;
                            }
                        }
                    }
                    if (!responsibilities)
                    {
                        try
                        {
                            // If no stored-procedure manager is registered, the result stays
                            // false.
                            if (Container.IsRegistered<IStoredProcedureManager>()
                                && Container.Resolve<IStoredProcedureManager>().ExecuteQueryWithSingleResult<int>("select count(*) from kd.Reminder where state <> 1") > 0)
                            {
                                result = true;
                            }
                        }
                        catch
                        {
                            // A failing count query counts as permission to start.
                            result = true;
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
    }
}
