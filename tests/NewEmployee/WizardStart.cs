/*
 * Builds the new-employee wizard view model over a Unity container filled by
 * HostServices.Register, so tests can drive its pages without a view. Dictionary seeds element
 * lists into the FElements.Elements table, keyed by each dictionary's main id, and records each
 * key so Dispose can remove it. Open wires lazily created HR-data storage and event objects around
 * one employee id, shares them between six page view models, the EmpWizardModel and the
 * AddEmployeeViewModel, then applies the employee's stored wizard state before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.POCO;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard;
using PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard.Models;
using PrilaDex.Payroll.Common.Interfaces.NewEmployeeWizard;
using PrilaDex.Payroll.Interfaces.Business;
using Stubs.Host;

namespace PrilaDex.Tests.NewEmployee
{
    /// <summary>
    /// The new-employee wizard opened as AddEmployeeControl_Loaded opens it, over the host
    /// stand-ins; the view, the message boxes and the identification and tax pages (their
    /// address view model holds a WPF type) don't load under Mono and are left out. Dictionaries put in are
    /// dropped on Dispose.
    /// </summary>
    internal sealed class WizardStart : IDisposable
    {
        /// <summary>
        /// Keys this instance added to FElements.Elements, which is reached through the type rather
        /// than through this instance; Dispose removes exactly these keys so seeded elements do not
        /// carry over into other tests.
        /// </summary>
        private readonly List<Guid> dictionaries = new List<Guid>();

        public WizardStart()
        {
            // Registration must happen here, before Hr or Open resolve anything from the
            // container.
            HostServices.Register(Container);
        }

        /// <summary>
        /// The property initializer runs before the constructor body, so Container is already set
        /// when Register receives it.
        /// </summary>
        public IUnityContainer Container { get; } = new UnityContainer();

        /// <summary>
        /// Cast to the concrete HRMgr; it throws InvalidCastException if IHRMgr is registered with
        /// another implementation.
        /// </summary>
        public HRMgr Hr => (HRMgr)Container.Resolve<IHRMgr>();

        /// <summary>
        /// Puts the elements (value, element id, extra attribute) into the dictionary dictId of name.
        /// </summary>
        public void Dictionary(DictionaryName name, int dictId, params Tuple<string, int, string>[] elements)
        {
            // The indexer throws KeyNotFoundException for a name with no entry in NameToGuid.
            var ids = KipDictionaryDbStorage.NameToGuid[name];
            var guid = Guid.Parse(ids.MainId);
            dictionaries.Add(guid);
            // Assignment replaces any list already stored under this key. Calling twice for one
            // name records the key twice, and the second Remove in Dispose simply finds nothing.
            // For each tuple, Item1 becomes the title, Item2 the element id and Item3 the value of
            // the attribute named ids.AttrName; dictId becomes every element's ElementKind.
            FElements.Elements[guid] = elements.Select(x => new CElement
            {
                Title = x.Item1, Id = new CIdentifier(x.Item2), ElementKind = new CIdentifier(dictId), Active = true,
                ExtendedAttributes = { new CExtendedAttribute { Name = ids.AttrName, Value = x.Item3 } }
            }).ToList();
        }

        /// <summary>
        /// Opens the wizard of the employee on the page its stored state names.
        /// </summary>
        public AddEmployeeViewModel Open(int employeeId)
        {
            ISageMessageBoxService messages = null;
            var templateMgr = Container.Resolve<ITemplateMgr>();
            var stateRepo = Container.Resolve<IEmployeeWizardStateRepository>();
            // Created on first Value. IHRMgr is resolved through a delegate each time it is
            // needed, not captured once.
            var hrData = new Lazy<IHrDataStorage>(() => new HrDataStorage(employeeId, () => Container.Resolve<IHRMgr>(), x => messages.ShowError(x)));
            // Wraps the same hrData Lazy, so the wizard model, the validator and
            // AddEmployeeViewModel all work over one HrDataStorage.
            var wizardHrData = new Lazy<IWizardHrDataStorage>(() => new WizardHrDataCachedStorage(new WizardHrDataStorage(hrData)));
            var empEvents = new Lazy<IEmployeeEvents>(() => new EmployeeEvents(employeeId, Container.Resolve<IEventMgr>(), Container.Resolve<IEventDefMgr>(), messages));
            // Created eagerly and passed to the employment, insurance and summary pages and to
            // wizardEvents, so every one of them sees the same hire events.
            var hireEvents = new HireEvents(empEvents, wizardHrData, messages);
            var wizardEvents = new Lazy<IWizardEvents>(() => new EmployeeWizardEvents(employeeId, empEvents, stateRepo, hireEvents));
            // The tax page's templates (TaxDataViewModel.UsedTemp) go with the tax page.
            var empTemplates = new EmployeeTemplates(templateMgr, new int[0]);
            // A no-op handler, so title changes go nowhere.
            TitleEventHandler setTitle = title => { };
            // The array order is the order in which the wizard model and AddEmployeeViewModel
            // receive the pages.
            var pages = new WizardPageViewModel[]
            {
                ViewModelSource.Create(() => new EmploymentViewModel(empTemplates, hireEvents, messages, null, null, null)),
                ViewModelSource.Create(() => new InsuranceDataViewModel(messages, hireEvents, wizardEvents)),
                ViewModelSource.Create(() => new EducationViewModel(messages)),
                ViewModelSource.Create(() => new QualificationsViewModel(messages)),
                ViewModelSource.Create(() => new EmploymentHistoryViewModel(messages)),
                ViewModelSource.Create(() => new SummaryViewModel(empTemplates, hireEvents, wizardEvents, messages))
            };
            var model = new EmpWizardModel(pages, wizardHrData,
                new KipDictionaryCachedStorage(new KipDictionaryDbStorage(templateMgr, Container.Resolve<ITaxOfficeMgr>())),
                empTemplates, wizardEvents, Container.Resolve<IEmployeeMgr>(), Container.Resolve<IPeriodMgr>(), null, messages);
            var wizard = ViewModelSource.Create(() => new AddEmployeeViewModel(pages, model, hrData, new HrDataValidator(wizardHrData, messages),
                Container.Resolve<IReportMgr>(), Container.Resolve<IPeriodMgr>(), templateMgr, messages, setTitle, null, null));
            // The employee's state is read with the page titles configured in WizardConfiguration
            // and written into the wizard, so the returned view model already stands on the stored
            // page.
            new WizardStateDbStorage(stateRepo, WizardConfiguration.PageTitleToCompIds.Keys.ToArray()).ReadState(employeeId).Save(wizard);
            return wizard;
        }

        public void Dispose()
        {
            // Removes only the keys recorded by Dictionary; entries seeded by any other code stay.
            dictionaries.ForEach(x => FElements.Elements.Remove(x));
        }
    }
}
