/*
 * Reads every DLL in a folder once, at construction, and records each assembly whose first type
 * that derives from PPKApiPlugin and carries PPKPluginAttribute passes a licence-style gate. The
 * gate compares the assembly's public key token with the running assembly's: a matching token
 * needs PPKSAGE to be active, a different token needs PPKINFO, and both flags come from the
 * IFunctionActivator in the Unity container. Accepted plugins are kept by the attribute's GUID;
 * GetSelectedPlugin later builds an instance of the recorded type, filling constructor arguments
 * from the same container. Exceptions caught while loading, scanning or constructing are traced
 * and swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Managment.Windows.Attributes;
using PrilaDex.Payroll.Managment.Windows.Plugins;
using PrilaDex.Payroll.Managment.Windows.Services;
using PrilaDex.Payroll.Managment.Windows.Services.PluginManagement;
using Lorvomex.Common.Defs.Tracing;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services.PluginManagement
{
    public class DynamicPluginLoader
    {
        

        public string ModulePath { get; set; }
        protected SynchronizationContext synchronizationContext;
        /// <summary>
        /// Keyed by PPKPluginAttribute.APIClientGuidId; a second DLL with the same GUID makes
        /// Dictionary.Add throw, which the catch around the scan traces, so the first file in
        /// GetFiles order keeps the key.
        /// </summary>
        protected Dictionary<Guid, PluginInfo> assemblies;
        /// <summary>
        /// Filled once, at the end of LoadModulesInfo, with the same PluginInfo objects that are
        /// held in assemblies.
        /// </summary>
        protected List<ApiPluginInfo> availablePlugins;
        protected IUnityContainer container;
 

        /// <summary>
        /// Scanning runs inside the constructor, so IFunctionActivator must already be registered
        /// in the container and both collections are complete when the constructor returns.
        /// </summary>
        public DynamicPluginLoader(string modulePath, IUnityContainer container)
        {
            synchronizationContext = SynchronizationContext.Current;
            ModulePath = modulePath;
            assemblies = new Dictionary<Guid, PluginInfo>();
            availablePlugins = new List<ApiPluginInfo>();
            this.container = container;
            LoadModulesInfo(modulePath);
        }

        private void LoadModulesInfo(string path)
        {
            // An empty, null or missing folder leaves both collections empty instead of throwing.
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return;
            }

            string[] existingAPi = Directory.GetFiles(path, "*.dll");

            Type desiredType = typeof(PPKApiPlugin);

            IFunctionActivator fa = container.Resolve<IFunctionActivator>();

            bool SAGE = fa.IsFunctionActive(PrilaDex.Payroll.Interfaces.FunctionActivityType.PPKSAGE);
            bool INFO = fa.IsFunctionActive(PrilaDex.Payroll.Interfaces.FunctionActivityType.PPKINFO);
            byte[] controlKey = Assembly.GetExecutingAssembly().GetName()?.GetPublicKeyToken();

            foreach (string api in existingAPi)
            {
                // A file that is not a loadable assembly is traced and skipped.
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(api);
                }
                catch (Exception e)
                {
                    FTrace.TraceEvent(SCTTraceEventType.Error, "LoadModulesInfo", e.StackTrace);
                    FTrace.TraceEvent(SCTTraceEventType.Error, "LoadModulesInfo", e.Message);
                    continue;
                }

                Type[] availableTypes = null;
                // The two tokens are compared byte by byte; the result picks which function flag
                // below decides acceptance.
                bool keyMach = controlKey.SequenceEqual(assembly.GetName()?.GetPublicKeyToken());
                
                try
                {
                    availableTypes = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // ex.Types holds null where a type failed to load; IsAssignableFrom(null) is
                    // false, so the scan still covers the types that did load.
                    availableTypes = ex.Types;
                }

                try
                {
                    // Only the first matching type per assembly is recorded; any further plugin
                    // types in the same DLL are ignored.
                    Type PPKPluginType = availableTypes?.Where(x => desiredType.IsAssignableFrom(x) && x.GetCustomAttributes(typeof(PPKPluginAttribute), true).Length > 0).FirstOrDefault();
                    if (PPKPluginType != null)
                    {
                        // Example: a DLL signed with the host's key is accepted only while PPKSAGE
                        // is active; a DLL with any other token, including an unsigned one, needs
                        // PPKINFO instead.
                        if ((keyMach && SAGE) ||
                            (!keyMach && INFO))
                        {
                            PPKPluginAttribute attribute = PPKPluginType.GetCustomAttributes(typeof(PPKPluginAttribute), true)[0] as PPKPluginAttribute;
                            assemblies.Add(attribute.APIClientGuidId, new PluginInfo(attribute.APIClientName, attribute.APIClientGuidId, api, PPKPluginType));
                        }
                    }
                }
                catch (Exception e)
                {
                    FTrace.TraceEvent(SCTTraceEventType.Error, "LoadModulesInfo", e.StackTrace);
                    FTrace.TraceEvent(SCTTraceEventType.Error, "LoadModulesInfo", e.Message);
                }
                

            }
            availablePlugins.AddRange(assemblies.Values);
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by a caller show up in later calls.
        /// </summary>
        public List<ApiPluginInfo> GetAvailablePlugins()
        {
            return availablePlugins;
        }

        /// <summary>
        /// Returns null for an unknown id and also when creating the instance throws, after tracing
        /// the error.
        /// </summary>
        public Tuple<PPKApiPlugin, ApiPluginInfo> GetSelectedPlugin(Guid pluginId)
        {
            if (assemblies.ContainsKey(pluginId))
            {
                try
                {
                    var plugin = assemblies[pluginId];
                    Assembly assembly = Assembly.LoadFrom(plugin.AssemblyPath);
                    ConstructorInfo[] ci = plugin.ApiPluginType.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
                    if (ci != null)
                    {
                        // The public constructor with the most parameters wins; for example, given
                        // ctor() and ctor(IUnityContainer, IFoo), the two-parameter one is used.
                        ConstructorInfo constructor = ci.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                        var cParam = constructor.GetParameters();

                        object[] prm = new object[cParam.Length];
                        // Each parameter of type IUnityContainer receives this loader's container,
                        // registered types are resolved from it, and any other parameter is passed
                        // as null, so plugin constructors must tolerate null arguments.
                        for (int n = 0; n < cParam.Length; n++)
                        {
                            Type prmType = cParam[n].ParameterType;
                            if (prmType == typeof(IUnityContainer))
                            {
                                prm[n] = container;
                            }
                            else if (container.IsRegistered(prmType))
                            {
                                object o = container.Resolve(prmType);
                                prm[n] = o;
                            }
                            else
                            {
                                prm[n] = null;
                            }

                        }
                        return new Tuple<PPKApiPlugin, ApiPluginInfo>(constructor.Invoke(prm) as PPKApiPlugin, plugin);
                    }
                    else
                        return new Tuple<PPKApiPlugin, ApiPluginInfo>((PPKApiPlugin)Activator.CreateInstance(plugin.ApiPluginType), plugin);
                }
                catch(Exception e)
                {
                    FTrace.TraceEvent(SCTTraceEventType.Error, "GetSelectedPlugin", e.StackTrace);
                    FTrace.TraceEvent(SCTTraceEventType.Error, "GetSelectedPlugin", e.Message);
                }
                
            }
            return null;
        }
    }
}
