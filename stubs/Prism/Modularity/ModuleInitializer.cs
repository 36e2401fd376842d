// Stands in for Prism's module loading (Microsoft.Practices.Prism.Modularity).
using System;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Logging;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// Creates a module through the service locator and initializes it.
    /// </summary>
    public class ModuleInitializer
    {
        private readonly IServiceLocator serviceLocator;
        private readonly ILoggerFacade loggerFacade;

        public ModuleInitializer(IServiceLocator serviceLocator, ILoggerFacade loggerFacade)
        {
            this.serviceLocator = serviceLocator ?? throw new ArgumentNullException(nameof(serviceLocator));
            this.loggerFacade = loggerFacade ?? throw new ArgumentNullException(nameof(loggerFacade));
        }

        /// <summary>
        /// A failure to create or initialize the module goes to HandleModuleInitializationError.
        /// </summary>
        public void Initialize(ModuleInfo moduleInfo)
        {
            Type moduleType = null;
            try
            {
                moduleType = Type.GetType(moduleInfo.ModuleType, true);
                var module = (IModule)serviceLocator.GetInstance(moduleType);
                module.Initialize();
            }
            catch (Exception ex)
            {
                HandleModuleInitializationError(moduleInfo, moduleType?.Assembly.FullName, ex);
            }
        }

        /// <summary>
        /// Logs the failure and throws it again, wrapped with the module's name.
        /// </summary>
        public virtual void HandleModuleInitializationError(ModuleInfo moduleInfo, string assemblyName, Exception exception)
        {
            var message = assemblyName == null
                ? $"Module '{moduleInfo.ModuleName}' failed to initialize."
                : $"Module '{moduleInfo.ModuleName}' from assembly '{assemblyName}' failed to initialize.";
            loggerFacade.Log(message + " " + exception, Category.Exception, Priority.High);
            throw new InvalidOperationException(message, exception);
        }
    }
}
