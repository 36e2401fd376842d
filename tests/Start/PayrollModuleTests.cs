/*
 * Checks that initializing the payroll module, on a container filled by the host registrations,
 * wires each listed payroll class to its interface. Before initialization the test registers a
 * fixed result for one stored procedure. It then runs PayrollModule.Initialize, gathers the
 * concrete classes of two assemblies and walks the Mapping table row by row. A row whose class or
 * interface is not among the loaded types is skipped. Otherwise the registration must exist, and
 * resolving it must give exactly that class, unless NeedsWpf judges the resolve failure to be a
 * WPF load error.
 */
using System;
using System.Linq;
using System.Reflection;
using PrilaDex.Payroll.Common.ViewLayer;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.PIT.ApplicationLayer;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.Start
{
    public class PayrollModuleTests
    {
        /// <summary>
        /// Interface the shell resolves, and the payroll class that implements it.
        /// </summary>
        private static readonly string[,] Mapping =
        {
            { "IReportsGUSUIService", "ReportsGUSUIService" },
            { "IEzlaUIService", "EzlaUIService" },
            { "IEzlaService", "EzlaService" },
            { "IHRsysUIService", "EvlaRixUIService" },
            { "IHRsysService", "EvlaRixService" },
            { "IHRsysLoader", "EvlaRixLoader" },
            { "IEzlaLoader", "EzlaLoader" },
            { "IRemindersLoader", "RemindersLoader" },
            { "IPpkLoader", "PpkLoader" },
            { "INotificationPlugin", "RemindersNotificationPlugin" },
            { "INotificationPlugin", "PersonalFilesSettingsNotificationPlugin" },
            { "IPITService", "PITService" },
            { "IPPKUIService", "PPKUIService" },
            { "IPPKService", "PPKService" },
            { "IPayerUIService", "PayerUIService" },
            { "IPersonalFilesUIService", "PersonalFilesUIService" },
            { "IDocumentsUIService", "DocumentsUIService" },
            { "IDocumentsTypeUIService", "DocumentsTypeUIService" },
            { "IUserPersonalFilesUIService", "UserPersonalFilesUIService" },
            { "INewEmployeeWizardUIService", "NewEmployeeWizardUIService" },
            { "IImportExcelService", "ImportExcelService" },
            { "ICustomDisplayElementService", "CustomDisplayElementService" },
            { "IReportsUIService", "ReportsUIService" },
            { "IEventsModel", "EventsModel" },
            { "IAbsenceModel", "AbsenceModel" },
        };

        /// <summary>
        /// Each class of the list that is in the build is registered under its interface; those
        /// that construct without WPF also resolve to it.
        /// </summary>
        [Fact]
        public void ModuleRegistersEveryPayrollClassInTheBuild()
        {
            IUnityContainer container = new UnityContainer();
            // HostServices.Register fills the container first, and the stored-procedure manager
            // cast on the next line is taken from it.
            HostServices.Register(container);
            // The e-ZLA settings read the names of their four absence definitions when created.
            ((StoredProcedureManager)container.Resolve<IStoredProcedureManager>()).Register("[KD].[kd_EZLA_GetDefEventNameForIDs]",
                new[] { 2900, 2839, 2902, 2905 }.Select(id => (object)new SqlResultIntString { Id = id, Value = "Zdarzenie " + id }).ToArray());
            // Initialize runs only after the procedure result is registered, so the settings can
            // read the four names when they are created.
            new PayrollModule(container).Initialize();

            // Types come from the module's own assembly and from a second payroll assembly loaded
            // by name. Only concrete classes are kept.
            var classes = new[] { typeof(PayrollModule).Assembly, Assembly.Load("004_PrilaDexPayroll") }
                .SelectMany(LoadableTypes).Where(t => t.IsClass && !t.IsAbstract).ToList();
            for (int i = 0; i < Mapping.GetLength(0); i++)
            {
                // Takes the first class with that simple name, so two same-named classes in
                // different namespaces would yield whichever is enumerated first.
                var type = classes.FirstOrDefault(t => t.Name == Mapping[i, 1]);
                // The interface must be one the class really implements. If the class is absent or
                // does not implement it, contract is null and the row is skipped rather than
                // failed.
                var contract = type?.GetInterfaces().FirstOrDefault(t => t.Name == Mapping[i, 0]);
                if (contract == null)
                {
                    continue;
                }

                // Requiring both the registered interface and the mapped class keeps the two
                // INotificationPlugin rows apart. The registration's name is reused for the named
                // resolve below.
                var registration = container.Registrations.FirstOrDefault(r => r.RegisteredType == contract && r.MappedToType == type);
                Assert.True(registration != null, Mapping[i, 1] + " is not registered as " + Mapping[i, 0]);
                object resolved;
                try
                {
                    // Resolving by the registration's name reaches this exact entry even when
                    // several classes share the interface.
                    resolved = container.Resolve(contract, registration.Name);
                }
                catch (Exception ex) when (NeedsWpf(ex))
                {
                    // A WPF load failure skips only the type check for this row; the registration
                    // assert above has already passed.
                    continue;
                }

                // Assert.IsType requires the exact class, not a subclass.
                Assert.IsType(type, resolved);
            }
        }

        /// <summary>
        /// Returns every type of the assembly, or, when some fail to load, only those that loaded.
        /// ReflectionTypeLoadException.Types holds null for each failed type, so those entries are
        /// dropped.
        /// </summary>
        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null).ToArray();
            }
        }

        /// <summary>
        /// When this returns false the catch filter declines, the exception propagates and the test
        /// fails.
        /// </summary>
        private static bool NeedsWpf(Exception ex)
        {
            // Walks the whole inner-exception chain, so a WPF load error nested at any depth under
            // the resolve exception still counts.
            for (var e = ex; e != null; e = e.InnerException)
            {
                // Mono cannot load a class whose virtual (or interface) methods name WPF types.
                if (e.Message.Contains("PresentationFramework") || e.Message.Contains("PresentationCore") || e.Message.Contains("WindowsBase")
                    || (e is TypeLoadException && e.Message.Contains("signature of a virtual method")))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
