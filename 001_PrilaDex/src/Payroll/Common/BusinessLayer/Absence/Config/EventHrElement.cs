/*
 * Describes a bindable link between an HR component, one of its attributes and an HrName, with
 * names and numeric ids for both. Every setter stores the value and raises PropertyChanged only
 * when it differs from the stored one, so bound views refresh only on real changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PrilaDex.Payroll.Common.Interfaces.Absence.Config;

namespace PrilaDex.Payroll.Common.BusinessLayer.Absence.Config
    {
    public class EventHrElement : INotifyPropertyChanged, IEventHrElement
        {

        private string componentName;
        public string ComponentName
            {
            get { return this.componentName; }
            set
                    {
                // String != compares by content, so assigning equal text, or null over null,
                // raises no event.
                if (value != this.componentName)
                    {
                    this.componentName = value;
                    this.OnPropertyChanged();
                    }
                    }
            }

        private string attributeName;
        public string AttributeName
            {
            get { return this.attributeName; }
            set
                    {
                if (value != this.attributeName)
                    {
                    this.attributeName = value;
                    this.OnPropertyChanged();
                    }
                    }
            }

        private long componentId;
        public long ComponentId
            {
            get { return this.componentId; }
            set
                    {
                // Ids start at 0, so setting 0 on a new object raises nothing.
                if (value != this.componentId)
                    {
                    this.componentId = value;
                    this.OnPropertyChanged();
                    }
                    }
            }

        private long attributeId;
        public long AttributeId
            {
            get { return this.attributeId; }
            set
                    {
                if (value != this.attributeId)
                    {
                    this.attributeId = value;
                    this.OnPropertyChanged();
                    }
                    }
            }


        private string hrName;
        public string HrName
            {
            get { return this.hrName; }
            set
                    {
                if (value != this.hrName)
                    {
                    this.hrName = value;
                    this.OnPropertyChanged();
                    }
                    }
            }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling setter's property name, e.g. "ComponentName", so
        /// renaming a property changes the name sent to listeners. With no subscribers the ?. call
        /// does nothing.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));}
        }
    }
