/*
 * Opens the declaration print-settings dialog and the declaration-status dialog through the shell
 * navigator and returns the user's choices as out parameters. Report retrieval goes straight to
 * the injected report component. Each dialog method creates a view model, wraps it in its control,
 * shows it modally and then reads the choices back from the view model. The report component also
 * feeds the print-settings view model, and the Unity container goes to the status view model's
 * factory.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.PIT.ApplicationLayer.ViewModels;
using PrilaDex.PIT.Interfaces;
using PrilaDex.PIT.Interfaces.Enums;
using PrilaDex.PIT.ViewLayer.Controls;
using Lorvomex.Common.Defs;
using System.Collections.Generic;
using System.Windows.Controls;
using Unity;

namespace PrilaDex.PIT.ViewLayer.Services
{
    public class PITService : IPITService
    {
        protected IUnityContainer container;
        protected IShellNavigator shellNavigator;
        protected IApplicationInfo appInfo;
        protected IReportPIT iReportPIT;

        public PITService(IUnityContainer container, IShellNavigator shellNavigator, IApplicationInfo appInfo, IReportPIT iReportPIT)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.appInfo = appInfo;
            this.iReportPIT = iReportPIT;
        }        

        public void GetREPXReport(IRaportParameters raportParameters, out object listDeclaration)
        {
            iReportPIT.GetREPXReport(raportParameters, out listDeclaration);
        }

        public bool GetRexpDataFromRDF(List<IIdentifier> identifiersList, string footer, bool HSYSenable, out List<IRaportParametersRDF> listDeclaration, out int typeOfShowing, out bool tabbedPreview)
        {
            // footer and identifiersList are set on the view model before the dialog opens, so the
            // dialog can use them while it is shown.
            ShowDeclarationPrintSettingsRDFViewModel model = ShowDeclarationPrintSettingsRDFViewModel.Create(iReportPIT, HSYSenable);
            model.footer = footer;
            model.identifiersList = identifiersList;

            ShowDeclarationPrintSettingsRDF control = new ShowDeclarationPrintSettingsRDF(model);
            bool? success = shellNavigator.ShowDialog(control, (string)null, WindowLayoutType.DialogWindow);

            // The method returns true only when the dialog result is true. A false or null result
            // leaves the model's values unread and sets defaults: an empty list, -1 for the
            // showing type and no tabbed preview.
            if (success == true)
            {
                listDeclaration = model.listDeclaration;
                tabbedPreview = model.TabbedPreview;
                typeOfShowing = model.PrintTypesSelected.Value;

                return true;
            }

            else
            {
                tabbedPreview = false;
                typeOfShowing = -1;
                listDeclaration = new List<IRaportParametersRDF>();
                return false;
            }
        }
        
        /// <summary>
        /// Unlike the print-settings method, this reads the event choice and the apply-to-all flag
        /// whatever the dialog result, so they are set even when the user cancels.
        /// </summary>
        public bool ShowDeclarationStatus(string title, bool isKorekta, bool isSent, out DeclarationEventEnum declarationEventEnum, out bool setForAllDeclaration)
        {
            ShowDeclarationStatusViewModel model = ShowDeclarationStatusViewModel.Create(container, title, isKorekta, isSent);
            ShowDeclarationStatus control = new ShowDeclarationStatus(model);
            bool? success = shellNavigator.ShowDialog(control, "Komunikat dla deklaracji podatkowej", WindowLayoutType.DialogWindow);

            declarationEventEnum = model.DeclarationEventRadioButton;
            setForAllDeclaration = model.SetForAllDeclaration;
            // A dialog closed without a result (null) counts as false.
            if (!success.HasValue) return false;
            return success.Value;
        }
    }
}
