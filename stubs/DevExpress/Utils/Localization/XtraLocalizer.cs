// Stands in for DevExpress (DevExpress.Utils.Localization.XtraLocalizer<T>): a table of display strings by id;
// subclasses fill it in PopulateStringTable and replace entries with AddString.
using System.Collections.Generic;

namespace DevExpress.Utils.Localization
{
    public abstract class XtraLocalizer<T>
    {
        private Dictionary<T, string> _strings;

        /// <summary>The localizer in use for this string id type.</summary>
        public static XtraLocalizer<T> Active { get; set; }

        public virtual string Language => "English";

        public virtual string GetLocalizedString(T id)
        {
            if (_strings == null)
            {
                _strings = new Dictionary<T, string>();
                PopulateStringTable();
            }
            return _strings.TryGetValue(id, out var text) ? text : id.ToString();
        }

        protected virtual void PopulateStringTable()
        {
        }

        protected void AddString(T id, string text)
        {
            _strings = _strings ?? new Dictionary<T, string>();
            _strings[id] = text;
        }
    }
}
