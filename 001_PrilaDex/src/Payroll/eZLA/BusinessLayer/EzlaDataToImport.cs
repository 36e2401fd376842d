/*
 * Joins a collection of eZLA data items to the employee they belong to, and exposes that
 * employee's name, identity number, id and state for display. The constructor creates an EmplData
 * and subscribes to its PropertyChanged event. A later change of the employee's id is then raised
 * again as a change of EmpId to this object's own listeners.
 */
using PrilaDex.Common.Tools;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.eZLA.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace PrilaDex.Payroll.eZLA.BusinessLayer
{
    public class EzlaDataToImport :IEzlaDataToImport, IEzlaDisplayInfo, INotifyPropertyChanged
    {
        public ObservableCollection<IEzlaData> eZLAData { get; set; }
        public IEmplData EzlaEmployeeData { get; set; }

        public string Name
        {
            get { return EzlaEmployeeData?.Name1; }
        }

        public string Surname
        {
            get { return EzlaEmployeeData?.Surname; }
        }

        public string IdNumber
        {
            get { return EzlaEmployeeData?.PeselOrPassportToDisplay; }
        }

        public string State
        {
            // The state text shows only while the employee id is zero or below; a positive id
            // gives an empty string. Unlike Name, this property and EmpId dereference
            // EzlaEmployeeData with no null check, so it has to be set.
            get { return EzlaEmployeeData.id <= 0 ? EzlaEmployeeData.Status.GetDescription() : string.Empty; }
        }

        public int EmpId
        {
            get { return EzlaEmployeeData.id; }           
        }



        public EzlaDataToImport()
        {
            eZLAData = new ObservableCollection<IEzlaData>();
            this.EzlaEmployeeData = new EmplData();
            ((EmplData)EzlaEmployeeData).PropertyChanged += EzlaDataToImport_PropertyChanged;

        }

        private void EzlaDataToImport_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matches 'id' in any letter case and forwards only EmpId; changes to other employee
            // properties are not passed on.
            if(e.PropertyName.Equals("id", System.StringComparison.InvariantCultureIgnoreCase))
            {
                OnPropertyChanged(nameof(EmpId));
            }
        }

        public void CreateEmplData(IEzlaData data)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
