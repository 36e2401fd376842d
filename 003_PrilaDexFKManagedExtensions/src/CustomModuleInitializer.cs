/*
 * Replaces Prism's reaction to a module that fails to initialize. The base handler still runs
 * first. Anything it throws is shown to the user in an error message box that gives the module
 * name and the full exception text.
 */
using System;
using System.Windows;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;

namespace PrilaDex.FK.ManagedExtensions
{
    public class CustomModuleInitializer : ModuleInitializer
    {
        public CustomModuleInitializer(IServiceLocator serviceLocator, ILoggerFacade loggerFacade)
            : base(serviceLocator, loggerFacade)
        {
        }

        public override void HandleModuleInitializationError(ModuleInfo moduleInfo, string assemblyName, Exception exception)
        {
            // The catch is what stops an exception raised by the base handler from propagating out
            // of this override.
            try
            {
                base.HandleModuleInitializationError(moduleInfo, assemblyName, exception);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Nie udało się załadować modułu '{moduleInfo.ModuleName}'\n\n{ex.ToString()}", "Błąd ładowania modułu", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
