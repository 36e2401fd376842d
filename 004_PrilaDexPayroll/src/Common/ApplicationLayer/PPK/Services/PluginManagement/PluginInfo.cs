/*
 * Holds one discovered plugin: the name and GUID passed to ApiPluginInfo, plus the DLL path, the
 * plugin type to instantiate and the bare file name.
 */
using System;
using System.IO;
using PrilaDex.Payroll.Managment.Windows.Plugins;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services.PluginManagement
{
    public class PluginInfo : ApiPluginInfo
    {

        public PluginInfo(string pluginName, Guid pluginId, string assemblyPath, Type apiPluginType) : base(pluginId, pluginName)
        {
            AssemblyPath = assemblyPath;
            ApiPluginType = apiPluginType;
            // Only the last path segment is kept, for example "C:\plugins\a.dll" gives "a.dll".
            FileName = Path.GetFileName(assemblyPath);
        }

        public string AssemblyPath { get; set; }
        public Type ApiPluginType { get; set; }

        public string FileName { get; set; }


    }
}
