/*
 * Tests DynamicPluginLoader and ApiPluginService against a container filled by
 * HostServices.Register. Each plugin test copies this test assembly, which holds TestPpkPlugin,
 * into a new temp folder. It switches on one PPK function through the FunctionActivator's Active
 * list, then checks which plugins the loader offers and how it builds them. The last two tests
 * read API-mode settings through ApiPluginService.
 */
using System;
using System.IO;
using System.Linq;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services.PluginManagement;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Interfaces;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.PPK
{
    public class PpkPluginTests
    {
        private readonly IUnityContainer container = new UnityContainer();
        private readonly FunctionActivator functions;
        private readonly SettingsSafe settings;

        public PpkPluginTests()
        {
            HostServices.Register(container);
            // The concrete types are taken from the container so tests can switch functions on and
            // compare the settings instance by reference.
            functions = (FunctionActivator)container.Resolve<IFunctionActivator>();
            settings = (SettingsSafe)container.Resolve<ISettingsSafe>();
        }

        private static string PluginFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ppk-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The fixed file name lets the tests check FileName exactly.
            File.Copy(typeof(TestPpkPlugin).Assembly.Location, Path.Combine(folder, "TestPlugin.dll"));
            return folder;
        }

        [Fact]
        public void LoaderFindsThePluginOfTheFolderAndCreatesItWithTheContainersServices()
        {
            functions.Active.Add(FunctionActivityType.PPKSAGE);
            var loader = new DynamicPluginLoader(PluginFolder(), container);

            var info = (PluginInfo)loader.GetAvailablePlugins().Single();
            // Item1 of the returned tuple is the plugin instance.
            var plugin = loader.GetSelectedPlugin(new Guid(TestPpkPlugin.Id));

            Assert.Equal("Instytucja testowa", info.ClientName);
            Assert.Equal("TestPlugin.dll", info.FileName);
            // Reflection reads the properties of TestPpkPlugin from the instance, whatever type
            // the tuple declares for it.
            Func<string, object> created = name => plugin.Item1.GetType().GetProperty(name).GetValue(plugin.Item1);
            Assert.Same(container, created("Container"));
            Assert.Same(settings, created("SettingsSafe"));
            // IHRsysSettings is not registered in the container, yet the plugin is still built,
            // with null for that parameter.
            Assert.Null(created("NotRegistered"));
        }

        [Fact]
        public void FileInThePluginFolderThatIsNoAssemblyLeavesTheOtherPluginsAvailable()
        {
            functions.Active.Add(FunctionActivityType.PPKSAGE);
            var folder = PluginFolder();
            // This is a text file with a .dll name; the loader has to skip it and still list the
            // real plugin.
            File.WriteAllText(Path.Combine(folder, "Notatki.dll"), "to nie jest biblioteka");

            var loader = new DynamicPluginLoader(folder, container);

            Assert.Equal("TestPlugin.dll", ((PluginInfo)loader.GetAvailablePlugins().Single()).FileName);
        }

        [Fact]
        public void PluginSignedLikeTheProgramIsLeftOutWhenOnlyOtherMakersPluginsAreSwitchedOn()
        {
            // Only PPKINFO is active here, so the loader lists nothing and gives null for the
            // plugin's own id.
            functions.Active.Add(FunctionActivityType.PPKINFO);

            var loader = new DynamicPluginLoader(PluginFolder(), container);

            Assert.Empty(loader.GetAvailablePlugins());
            Assert.Null(loader.GetSelectedPlugin(new Guid(TestPpkPlugin.Id)));
        }

        /// <summary>
        /// The settings written as the PPK settings view saves API mode (PPKSettingsViewModel.Save;
        /// the view model itself names a WPF control type, so it does not load here).
        /// </summary>
        [Fact]
        public void ApiModeSavedInTheSettingsWithThePluginFileGoneTellsWhichFileToRestore()
        {
            functions.Active.Add(FunctionActivityType.PPKPlatform);
            // These three settings switch on API mode and name a plugin file, Instytucja.dll, that
            // is not in any folder.
            settings.PutValue(0, SettingsType.PPK_Enabled, (int)PPKProviderType.ProviderAPI);
            settings.SetStringData(0, SettingsType.PPK_Enabled_Api_PlugginGuid, new Guid(TestPpkPlugin.Id).ToString(), true);
            settings.SetStringData(0, SettingsType.PPK_Enabled_Api_PlugginName, "Instytucja.dll", true);
            var service = new ApiPluginService(container);

            // Only reading the property is enough to raise the exception.
            var ex = Assert.Throws<FileNotFoundException>(() => service.IsApiPluginEnabled);

            Assert.Equal("Instytucja.dll", ex.FileName);
            // The expected text contains two spaces before "plik", so the match is exact.
            Assert.Contains("wgraj  plik Instytucja.dll", ex.Message);
        }

        [Fact]
        public void ApiModeIsOffWithoutAnyPpkFunction()
        {
            // The status and plugin id are set, but no PPK function is active, so API mode reads
            // as off.
            settings.SetValue(0, SettingsType.PPKInstitutionApiStatus, 2);
            settings.SetStringData(0, SettingsType.PPKPlugin, TestPpkPlugin.Id, true);

            Assert.False(new ApiPluginService(container).IsApiPluginEnabled);
        }
    }
}
