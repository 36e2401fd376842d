// Stands in for DevExpress (DevExpress.XtraScheduler.CustomFieldCollection): an appointment's extra values by
// name; a name never set reads as null.
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class CustomFieldCollection
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public object this[string name]
        {
            get => _values.TryGetValue(name, out var value) ? value : null;
            set => _values[name] = value;
        }

        internal void CopyTo(CustomFieldCollection target)
        {
            foreach (var pair in _values)
                target._values[pair.Key] = pair.Value;
        }
    }
}
