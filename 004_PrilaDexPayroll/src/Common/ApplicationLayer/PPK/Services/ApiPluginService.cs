/*
 * Finds the PPK API plugins in a folder under the application's base directory, keeps the plugin
 * chosen in settings, and reports whether API communication with the financial institution may be
 * used. The constructor gets the settings store and function activator from the Unity container
 * and asks DynamicPluginLoader for the available plugins. It then selects the plugin whose Guid is
 * stored in settings, if that plugin was found. SelectedPluginGuid and IsApiPluginEnabled both
 * compare the stored Guid with AvailableModules, so that list must be filled before either of them
 * is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Wpf;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services.PluginManagement;
using PrilaDex.Payroll.Interfaces;
using Lorvomex.Common.Defs.Tracing;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    /// <summary>
    /// Pairs a plugin's client Guid with its display name; the lookups in this class match plugins
    /// by ClientId only.
    /// </summary>
    public class ApiPluginInfo
    {
        public ApiPluginInfo(Guid clientId, string clientName)
        {
            this.ClientId = clientId;
            this.ClientName = clientName;
        }

        public Guid ClientId { get; protected set; }

        public string ClientName { get; protected set; }
    }

    public class ApiPluginService
    {
        /// <summary>
        /// Relative folder combined with the base directory in the constructor; the missing-plugin
        /// message also shows this relative form.
        /// </summary>
        private string pluginsPath = @"PPK\API";
        protected DynamicPluginLoader pluginLoader;

        public ApiPluginService(IUnityContainer container)
        {
            AllPlugins = new Dictionary<Guid, PPKApiPlugin>();
            AvailableModules = new List<ApiPluginInfo>();
            settingsSafe = container.Resolve<ISettingsSafe>();
            functionActivator = container.Resolve<IFunctionActivator>();

            // When BaseDirectory ends with a separator, as in "C:\App\", GetDirectoryName gives
            // "C:\App", so plugins are read from "C:\App\PPK\API".
            String fullPluginsPath = Path.Combine(System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), this.pluginsPath);
            pluginLoader = new DynamicPluginLoader(fullPluginsPath, container);
            // AvailableModules must be filled before SelectedPluginGuid is read below, because
            // that getter returns Guid.Empty for any plugin not in this list.
            AvailableModules.AddRange(this.pluginLoader.GetAvailablePlugins());
            if (SelectedPluginGuid != Guid.Empty)
            {
                SelectModule(SelectedPluginGuid);
            }
        }

        private ISettingsSafe settingsSafe;
        private IFunctionActivator functionActivator;

        public bool IsApiPluginEnabled
        {
            get
            {
                // Either of the two PPK functions opens the gate; if neither is active, the
                // property returns false without reading settings.
                if (functionActivator.IsFunctionActive(FunctionActivityType.PPKPlatform) || functionActivator.IsFunctionActive(FunctionActivityType.PPKUploadCore))
                {
                    if (settingsSafe != null)
                    {
                        // Only a stored API status of exactly 2 continues; any other value falls
                        // through to false.
                        if (settingsSafe.GetValue(0, SettingsType.PPKInstitutionApiStatus, 0) == 2)
                        {
                            if (Guid.TryParse(settingsSafe.GetStringData(0, SettingsType.PPKPlugin, true), out Guid pluginId))
                            {
                                // A stored Guid that parses but has no matching plugin throws
                                // FileNotFoundException naming the stored file. An unparsable Guid
                                // skips this check, and SelectedPluginGuid then gives Guid.Empty,
                                // so the result is false.
                                if (!AvailableModules.Exists(x => x.ClientId.Equals(pluginId)))
                                {
                                    string pluginFileName = settingsSafe.GetStringData(0, SettingsType.PPKPluginFileName, true);
                                    string msg = $"Aby przywrócić komunikację programu z API:\r\n" +
                                        $"- wgraj  plik {pluginFileName} do katalogu {this.pluginsPath}\r\n" +
                                        $"-następnie uruchom ponownie program\r\n\r\n" +
                                        $"Aby wysłać składki do instytucji finansowej bez połączenia API:\r\n" +
                                        $"-wygeneruj składki do pliku xml\r\n" +
                                        $"-następnie prześlij je poprzez stronę www instytucji finansowej.";
                                    throw new FileNotFoundException(msg, pluginFileName);
                                }
                            }

                            // At this point a non-empty Guid means the stored plugin exists in
                            // AvailableModules.
                            if (SelectedPluginGuid != Guid.Empty)
                            {
                                try
                                {
                                    // Only an authorized API service returns true. A null plugin
                                    // or a null ApiService makes the comparison false instead of
                                    // throwing.
                                    if (SelectedPlugin?.ApiService?.IsAuthorized() == true)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        // An explicitly disabled plugin returns false. A null
                                        // SelectedPlugin yields null here, which is not equal to
                                        // false, so it goes to the throw.
                                        if (SelectedPlugin?.IsPluginEnabled == false)
                                        {
                                            return false;
                                        }
                                        else
                                        {
                                            // The empty exception is caught by the general handler
                                            // below, which turns it into the communication-error
                                            // message.
                                            throw new Exception();
                                        }
                                    }
                                }
                                catch (FileNotFoundException ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, "IsApiPluginEnabled", ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, "IsApiPluginEnabled", "Brak pliku z pluginem API PPK: " + ex.FileName);
                                    throw;
                                }
                                catch (Exception ex)
                                {
                                    FTrace.TraceEvent(SCTTraceEventType.Error, "IsApiPluginEnabled", ex.StackTrace);
                                    FTrace.TraceEvent(SCTTraceEventType.Error, "IsApiPluginEnabled", ex.Message);
                                    // Messages containing either fragment are replaced with
                                    // instructions to enter the authorization data. Every other
                                    // failure becomes the generic communication error.
                                    if (ex.Message.Contains("Brak Secret CODE") || ex.Message.Contains("Brak numeru"))
                                    {
                                        throw new Exception("Program nie będzie mógł wysłać składek poprzez połączenie API, " +
                                            "ponieważ dane autoryzacyjne połączenia nie zostały uzupełnione.\n" +
                                            "- uzupełnij dane autoryzacyjne: Ustawienia -> Komunikacja -> PPK -> przycisk: Ustaw dane autoryzacyjne\n" +
                                            "- lub wygeneruj składki do pliku xml, a następnie prześlij je poprzez stronę www instytucji finansowej");
                                    }

                                    throw new Exception("Wystąpił błąd komunikacji z instytucją finansową.\n" +
                                        "Skontaktuj się z instytucją finansową, żeby zweryfikować dane autoryzacyjne dla połączenia zewnętrznego przez API.");
                                }
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Reads settings on every access. It returns the stored Guid only when it parses and
        /// matches a plugin found at load time; otherwise it returns Guid.Empty.
        /// </summary>
        private Guid SelectedPluginGuid
        {
            get
            {
                if (settingsSafe != null)
                {
                    if (Guid.TryParse(settingsSafe.GetStringData(0, SettingsType.PPKPlugin, true), out Guid pluginId))
                    {
                        // tylko wtedy aktywujemy ten plugin, jeżeli w naszym folderze istnieje odpowiednia dllka
                        if (AvailableModules.Exists(x => x.ClientId.Equals(pluginId)))
                        {
                            return pluginId;
                        }
                    }
                }

                return Guid.Empty;
            }
        }

        protected Dictionary<Guid, PPKApiPlugin> AllPlugins { get; set; }

        public PPKApiPlugin SelectedPlugin { get; protected set; }

        public List<ApiPluginInfo> AvailableModules { get; protected set; }

        public ApiPluginInfo SelectedModule { get; set; }

        /// <summary>
        /// Replaces both selections with the loader's result. A null tuple clears SelectedPlugin
        /// and SelectedModule, and the method then returns false.
        /// </summary>
        public bool SelectModule(Guid pluginId)
        {
            Tuple<PPKApiPlugin, ApiPluginInfo> t = this.pluginLoader.GetSelectedPlugin(pluginId);
            this.SelectedPlugin = t?.Item1;
            this.SelectedModule = t?.Item2;
            return this.SelectedPlugin != null;
        }

        /// <summary>
        /// Returns null when no plugin is selected.
        /// </summary>
        public System.Windows.Controls.ContentControl GetSettingsControl()
        {
            return this.SelectedPlugin?.GetSettingsControl();
        }

        /// <summary>
        /// Returns null, not an empty list, when no plugin is selected.
        /// </summary>
        public List<IOptionalDataItem> GetOptionalDataItems()
        {
            return this.SelectedPlugin?.GetOptionalDataItems();
        }
    }
}
