/*
 * Code-behind for a WPF user control whose only logic is storing a Unity container passed to its
 * constructor. It declares title and close events and close hooks, but its close hook does nothing
 * and it never blocks closing.
 */
using System;
using System.Windows.Controls;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Config.ViewModels;
using Unity;

namespace PrilaDex.Payroll.Common.ViewLayer.AbsenceRegistration.Controls
{
    /// <summary>
    /// Interaction logic for AbsenceConfigControl.xaml
    /// </summary>
    public partial class AbsenceConfigControl : UserControl
    {
        protected Unity.IUnityContainer container;
        AbsenceConfigViewModel absenceConfigViewModel;

        public AbsenceConfigControl()
        {
            InitializeComponent();
        }

        public AbsenceConfigControl(Unity.IUnityContainer container)
            : this()
        {
            this.container = container;
        }

        public event TitleEventHandler SetTitle;
        public event EventHandler Closed;

        public void OnCloseWindow()
        {

        }
        /// <summary>
        /// Returns true every time, so a host asking before closing is never stopped by this
        /// control.
        /// </summary>
        public bool CanCloseWindow()
        {
            return true;
        }
    }
}
