using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.Raporty.Entities;
using PrilaDex.Payroll.Common.Interfaces.Raporty;
using PrilaDex.Payroll.Common.Interfaces.Raporty.MapRap;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Reports.Interfaces;
using PrilaDex.Reports.ReportManager;
using PrilaDex.Users.Interfaces.Services;
using Unity;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Raporty.ViewModels
{
    /// <summary>
    /// The report-parameters dialog ("Dane do raportu"): it offers the values the user last gave
    /// the report and runs the report when the dialog is confirmed.
    /// </summary>
    public class RaportControlViewModel
    {
        private readonly IReportViewer reportViewer;
        private readonly long idRaportu;
        private readonly string katalog_repx;
        private readonly IParmetrsReport parmetrs;
        private readonly EnumRepxActions enumRepxActions;
        private readonly IRaportyRepository raportyRepository;
        private readonly IUnityContainer container;
        private readonly IRaportyEntity raport;

        /// <summary>
        /// The parameters the dialog edits.
        /// </summary>
        public RaportViewModelBase baseViewModel;

        public RaportControlViewModel(IReportViewer reportViewer, long idRaportu, string katalog_repx, DateTime date, IParmetrsReport parmetrs, EnumRepxActions enumRepxActions,
            IEmployeeMgr employeeMgr, IRaportyRepository raportyRepository, IUnityContainer container, IMapRapRepository mapRapRepository, IHRMgr hrMgr, ReportParams eventParams)
        {
            this.reportViewer = reportViewer;
            this.idRaportu = idRaportu;
            this.katalog_repx = katalog_repx;
            this.parmetrs = parmetrs;
            this.enumRepxActions = enumRepxActions;
            this.raportyRepository = raportyRepository;
            this.container = container;

            // The caption is the stored report's name, else the name the caller gave.
            raport = raportyRepository.GetRaport(idRaportu);
            RaportName = raport?.Name ?? parmetrs?.m_strRaportName;
            var templateMgr = container.IsRegistered<ITemplateMgr>() ? container.Resolve<ITemplateMgr>() : null;
            baseViewModel = new RaportViewModelBase(new KipDictionaryDbStorage(templateMgr, null));
        }

        public virtual string RaportName { get; set; }

        public virtual bool? DialogResult { get; set; }

        private int UserId => container.Resolve<ILoginService>().CurrentUser?.Id ?? 0;

        /// <summary>
        /// Fills the parameters with the values the user last gave this report.
        /// </summary>
        public void UserControlLoaded(object sender)
        {
            foreach (var setting in raportyRepository.GetUserSettings((int)idRaportu, UserId).Where(x => x.LastUsed))
            {
                baseViewModel.Values[setting.SettingName] = setting.Value;
            }
        }

        /// <summary>
        /// The dialog's confirmation: hands the report to the viewer with the values as its data,
        /// the stored report's layout from the layout folder (else the caller's) and the action as
        /// the viewer's mode, then keeps the values as the user's last ones; the employees are
        /// those the caller gave.
        /// </summary>
        public void CloseWindow()
        {
            parmetrs.daneraportu = new Dictionary<string, string>(baseViewModel.Values);
            if (raport != null)
                parmetrs.ReportPath = Path.Combine(katalog_repx, raport.Shortcut + ".repx");
            parmetrs.Mode = (int)enumRepxActions;
            reportViewer.ShowForms(parmetrs);
            int userId = UserId;
            raportyRepository.SaveUserSettings((int)idRaportu, userId, baseViewModel.Values
                .Select(x => (IRaportyUserSettingsEntity)new RaportyUserSettingsEntity { RaportId = (int)idRaportu, UserId = userId, SettingName = x.Key, Value = x.Value, LastUsed = true })
                .ToList());
            DialogResult = true;
        }
    }
}
