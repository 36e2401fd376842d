/*
 * Code-behind for a small group editing dialog. The four-argument constructor stores the container
 * and application info and resolves the document groups service from the container. It passes
 * them, with the group and the existing group names, to a generated GroupEditViewModel.
 * ControlParams supplies the product name as title and a fixed 300 by 130 size.
 */
using DevExpress.Mvvm.POCO;
using PersonalFilesApi.BusinessModel;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.ViewLayer.Implementation;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.ViewModels;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using PrilaDex.Payroll.ViewLayer.Implementation;
using System.Collections.Generic;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.Payroll.PersonalFiles.ViewLayer.Controls
{
    /// <summary>
    /// Interaction logic for GroupEditControl.xaml
    /// </summary>
    public partial class GroupEditControl : UserControl, IHasControlParams
    {
        #region Privates

        private IUnityContainer Container;
        private IDocumentGroups documentGroups;
        private IApplicationInfo applicationInfo;
        #endregion

        #region Constructor

        public GroupEditControl()
        {
            InitializeComponent();

        }

        public ControlParams ControlParams
        {
            get
            {
                // applicationInfo is set only by the four-argument constructor, so that
                // constructor must be used before this property is read.
                return new ControlParams(this.applicationInfo.ProductName, new System.Windows.Size(300, 130));
            }
        }

        public GroupEditControl(IUnityContainer container, IApplicationInfo appInfo, Group group, List<string> listGroupsNames) : this()
        {
            #region Properties
            Container = container;
            applicationInfo = appInfo;
            documentGroups = container.Resolve<IDocumentGroups>();
			#endregion

            // Any exception from building the view model is discarded, leaving the control without
            // a DataContext of its own.
            try
            {
                this.DataContext = ViewModelSource.Create(() => new GroupEditViewModel(group, this.applicationInfo, this.documentGroups, listGroupsNames));
				
            }
            catch
            {
            }
        }

        #endregion 
    }
}
