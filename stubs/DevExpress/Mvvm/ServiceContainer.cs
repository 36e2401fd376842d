// Stands in for DevExpress (DevExpress.Mvvm): written from the callers in this repository.
using System.Collections.Generic;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Services in registration order; a lookup returns the latest match.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly List<KeyValuePair<string, object>> services = new List<KeyValuePair<string, object>>();

        public void RegisterService(object service)
        {
            RegisterService(null, service);
        }

        /// <summary>
        /// A service registered again under the same key replaces the earlier one.
        /// </summary>
        public void RegisterService(string key, object service)
        {
            lock (services)
            {
                services.RemoveAll(x => ReferenceEquals(x.Value, service) || (key != null && x.Key == key));
                services.Add(new KeyValuePair<string, object>(key, service));
            }
        }

        public T GetService<T>() where T : class
        {
            return GetService<T>(null);
        }

        /// <summary>
        /// Without a key any service of type T matches; with a key only the one registered under it.
        /// </summary>
        public T GetService<T>(string key) where T : class
        {
            lock (services)
            {
                for (int i = services.Count - 1; i >= 0; i--)
                {
                    if ((key == null || services[i].Key == key) && services[i].Value is T service)
                    {
                        return service;
                    }
                }
            }
            return null;
        }
    }
}
