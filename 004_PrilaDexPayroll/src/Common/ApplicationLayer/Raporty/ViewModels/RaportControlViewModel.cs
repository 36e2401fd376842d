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
    /// the report.
    /// </summary>
    public class RaportControlViewModel
    {
        private readonly long idRaportu;
        private readonly IRaportyRepository raportyRepository;
        private readonly IUnityContainer container;

        /// <summary>
        /// The parameters the dialog edits.
        /// </summary>
        public RaportViewModelBase baseViewModel;

        public RaportControlViewModel(IReportViewer reportViewer, long idRaportu, string katalog_repx, DateTime date, IParmetrsReport parmetrs, EnumRepxActions enumRepxActions,
            IEmployeeMgr employeeMgr, IRaportyRepository raportyRepository, IUnityContainer container, IMapRapRepository mapRapRepository, IHRMgr hrMgr, ReportParams eventParams)
        {
            this.idRaportu = idRaportu;
            this.raportyRepository = raportyRepository;
            this.container = container;

            // The caption is the stored report's name, else the name the caller gave.
            var raport = raportyRepository.GetRaport(idRaportu);
            RaportName = raport?.Name ?? parmetrs?.m_strRaportName;
            var templateMgr = container.IsRegistered<ITemplateMgr>() ? container.Resolve<ITemplateMgr>() : null;
            baseViewModel = new RaportViewModelBase(new KipDictionaryDbStorage(templateMgr, null));
        }

        public virtual string RaportName { get; set; }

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
    }
}
