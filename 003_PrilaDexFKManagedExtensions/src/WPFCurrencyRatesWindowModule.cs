/*
 * Prism module for the currency-rate screen. It binds handlers for the CurrencyRateCommands routed
 * commands through the shell navigator, registers the NBP rate service and the view navigator as
 * container singletons, and registers named command plugins that carry each command's key gesture
 * and toolbar text, tooltip and icon. Handlers that act on existing rates find their target by
 * taking the CurrencyRates view that raised the command and reading its DataContext as a
 * CurrencyRatesViewModel. The add, import and settings dialogs are instead resolved from the
 * container and shown through the shell navigator.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.App.Interfaces.Extensions;
using PrilaDex.Common.Application;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Controls.Views;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.ManagedExtensions.Interfaces;
using PrilaDex.FK.ManagedExtensions.Services;
using PrilaDex.FK.ManagedExtensions.Views;

namespace PrilaDex.FK.ManagedExtensions
{
	[Module(ModuleName = "WPFCurrencyRatesWindowModule", OnDemand = false)]
	[ModuleDependency("NavigationModule")]
	[ModuleDependency("WPFNavigationModule")]
	public class WPFCurrencyRatesWindowModule : IModule
	{
		private readonly IUnityContainer _container;
		private readonly IShellNavigator _shellNavigator;

		public WPFCurrencyRatesWindowModule(
			IUnityContainer container,
			IShellNavigator shellNavigator)
		{
			_container = container;
			_shellNavigator = shellNavigator;
		}

		public void Initialize()
		{
			using (new ModuleInitializeScope(this))
			{
				RegisterCommands();

				// ContainerControlledLifetimeManager makes this a singleton: every resolve from
				// this container returns the same service instance.
				_container
					.RegisterType<INbpCurrencyRateService, NbpCurrencyRateService>(new ContainerControlledLifetimeManager());

				// Mapping IEnumerable<T> to T[] lets a constructor ask for
				// IEnumerable<ICommandPlugin<T>>. Unity fills such an array with all named
				// registrations of T, so each plugin below is included because it is registered
				// under a name.
				_container
					.RegisterType<IEnumerable<ICommandPlugin<CurrencyRate>>, ICommandPlugin<CurrencyRate>[]>();
				_container
					.RegisterType<IEnumerable<ICommandPlugin<CurrencyRateUse>>, ICommandPlugin<CurrencyRateUse>[]>();

				// The InjectionConstructor arguments select the plugin's four-parameter
				// constructor: command, two Func<bool> values and a key gesture. The
				// InjectionProperty names are matched to the plugin's properties by string at
				// resolve time, so they must keep their exact spelling, including
				// CommandParameterProperyName.
				_container
					.RegisterType<ICommandPlugin<CurrencyRateUse>, GesturedCommandWrapperPlugin<CurrencyRateUse>>("UseCurrentCurrencyRate",
						new InjectionConstructor(CurrencyRateCommands.UseCurrent, new Func<bool>(() => true),
							new Func<bool>(() => false), new KeyGesture(Key.U, ModifierKeys.Alt)),
						new InjectionProperty("ToolbarTipContent", "Użyj (Alt + U)"),
						new InjectionProperty("HeaderInfo", "Użyj"),
						new InjectionProperty("ImageSourceName", "SuccessIconSuccessBrush"),
						new InjectionProperty("CommandParameterProperyName", "SelectedItemsId"));

				// Two-argument form: only the command and its Alt+P gesture, with the toolbar
				// text, tooltip and icon set as properties.
				_container
					.RegisterType<ICommandPlugin<CurrencyRate>, GesturedCommandWrapperPlugin<CurrencyRate>>("DownloadCurrencyRatesFromNBP",
						new InjectionConstructor(CurrencyRateCommands.DownloadFromNBP, new KeyGesture(Key.P, ModifierKeys.Alt)),
						new InjectionProperty("ToolbarTipContent", "Pobierz z NBP (Alt + P)"),
						new InjectionProperty("HeaderInfo", "Pobierz z NBP"),
						new InjectionProperty("ImageSourceName", "DownloadIcon"));

				_container
					.RegisterType<ICommandPlugin<CurrencyRate>, GesturedCommandWrapperPlugin<CurrencyRate>>("AddNewCurrencyRate",
						new InjectionConstructor(CurrencyRateCommands.AddNew, new KeyGesture(Key.D, ModifierKeys.Alt)),
						new InjectionProperty("ToolbarTipContent", "Dodaj kurs (Alt + D)"),
						new InjectionProperty("HeaderInfo", "Dodaj kurs"),
						new InjectionProperty("ImageSourceName", "AddIcon2"));

				_container
					.RegisterType<ICommandPlugin<CurrencyRate>, GesturedCommandWrapperPlugin<CurrencyRate>>("EditCurrencyRate",
						new InjectionConstructor(CurrencyRateCommands.Edit, new KeyGesture(Key.Enter)),
						new InjectionProperty("ToolbarTipContent", "Edytuj"),
						new InjectionProperty("HeaderInfo", "Edytuj"),
						new InjectionProperty("ImageSourceName", "EditIcon"),
						new InjectionProperty("CommandParameterProperyName", "SelectedItemsId"));

				// Second registration for Edit with the same Enter gesture, using the
				// four-parameter constructor with both functions returning false and no toolbar
				// properties set.
				_container
					.RegisterType<ICommandPlugin<CurrencyRate>, GesturedCommandWrapperPlugin<CurrencyRate>>("EditCurrencyRateGesturedWithEnter",
						new InjectionConstructor(CurrencyRateCommands.Edit,
							new Func<bool>(() => false),
							new Func<bool>(() => false),
							new KeyGesture(Key.Enter)));

				_container
					.RegisterType<ICommandPlugin<CurrencyRate>, GesturedCommandWrapperPlugin<CurrencyRate>>("DeleteCurrencyRate",
						new InjectionConstructor(CurrencyRateCommands.Delete, new KeyGesture(Key.S, ModifierKeys.Alt)),
						new InjectionProperty("ToolbarTipContent", "Usuń kurs (Alt + S)"),
						new InjectionProperty("HeaderInfo", "Usuń kurs"),
						new InjectionProperty("ImageSourceName", "TrashIcon2"));

				_container
					.RegisterType<ICommandPlugin<CurrencyRate>, GesturedCommandWrapperPlugin<CurrencyRate>>("PrintCurrencyRates",
						new InjectionConstructor(CurrencyRateCommands.Print,
							new Func<bool>(() => false),
							new Func<bool>(() => false),
							new KeyGesture(Key.W, ModifierKeys.Alt)),
						new InjectionProperty("ToolbarTipContent", "Wydruk (Alt + W)"),
						new InjectionProperty("HeaderInfo", "Wydruk"),
						new InjectionProperty("ImageSourceName", "PrintIcon"));

				// Same Print command as above, bound here to Ctrl+P with no toolbar properties.
				_container
					.RegisterType<ICommandPlugin<CurrencyRate>, GesturedCommandWrapperPlugin<CurrencyRate>>("PrintCurrencyRates2",
						new InjectionConstructor(CurrencyRateCommands.Print,
							new Func<bool>(() => false),
							new Func<bool>(() => false),
							new KeyGesture(Key.P, ModifierKeys.Control)));

				// A different plugin type built from the command alone; no key gesture is given.
				_container.RegisterType<ICommandPlugin<CurrencyRate>, DgcSelectedItemsWrapperCommandPlugin<CurrencyRate>>("ExcelCurrencyRates",
					new InjectionConstructor(CurrencyRateCommands.Excel),
					new InjectionProperty("ToolbarTipContent", "Eksportuj do excela"),
					new InjectionProperty("HeaderInfo", "Excel"),
					new InjectionProperty("ImageSourceName", "ExcelIcon"));

				_container.RegisterType<ICommandPlugin<CurrencyRate>, DgcSelectedItemsWrapperCommandPlugin<CurrencyRate>>("CurrencyRateSettings",
					new InjectionConstructor(CurrencyRateCommands.Settings),
					new InjectionProperty("ToolbarTipContent", "Ustawienia"),
					new InjectionProperty("HeaderInfo", "Ustawienia"),
					new InjectionProperty("ImageSourceName", "SettingIcon"));

				_container
					.RegisterType<IViewNavigator, ViewNavigator>(new ContainerControlledLifetimeManager());
			}
		}

		/// <summary>
		/// The view is resolved once, and the lambda returns that same instance; newWindow: false
		/// asks the navigator not to open a new window for it.
		/// </summary>
		private void OnHistoriaZmian()
		{
			var historyCardViewControl = _container.Resolve<UserOperationsHistoryCardIndexView>();
			_shellNavigator.ShowView(() => historyCardViewControl, newWindow: false);
		}

		private void OnKursyWalut()
		{
			var control = _container.Resolve<CurrencyRates>();

			_shellNavigator.ShowView(() => control, newWindow: false);
		}

		/// <summary>
		/// Casts without checks, so it relies on CanExecuteUseCurrentExchangeRate: when the sender
		/// is not a CurrencyRates view with that view model, CanExecute stays at its default false,
		/// which keeps buttons and gestures from invoking it.
		/// </summary>
		private void UseCurrentExchangeRateExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			((sender as CurrencyRates).DataContext as CurrencyRatesViewModel).Use();
		}

		private void RegisterCommands()
		{
			// Each call passes the command, its Executed handler and its CanExecute handler, in
			// that order.
			_shellNavigator.RegisterCommand(CurrencyRateCommands.UseCurrent, UseCurrentExchangeRateExecuted, CanExecuteUseCurrentExchangeRate);
			_shellNavigator.RegisterCommand(CurrencyRateCommands.AddNew, OnAddNewCurrencyRateExecuted, CanExecuteAddNewCurrencyRate);
			_shellNavigator.RegisterCommand(CurrencyRateCommands.Edit, OnEditCurrencyRateExecuted, CanEditCurrencyRate);
			_shellNavigator.RegisterCommand(CurrencyRateCommands.Delete, OnDeleteCurrencyRateExecuted, CanDeleteCurrencyRate);
			_shellNavigator.RegisterCommand(CurrencyRateCommands.DownloadFromNBP, OnDownloadFromNBPExecuted, CanDownloadFromNBP);

			// Excel and Settings are always enabled, with no view-model check at this point.
			_shellNavigator.RegisterCommand(CurrencyRateCommands.Excel, OnExcelExecuted,
				(sender, e) => { e.CanExecute = true; });

			_shellNavigator.RegisterCommand(CurrencyRateCommands.Settings, OnSettings,
				(sender, e) => { e.CanExecute = true; });
		}

		private void CanDownloadFromNBP(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// Shows the import view as a dialog with the 700x650 layout. Any exception from resolving
		/// or showing it is caught and dropped, so no error reaches WPF.
		/// </summary>
		private void OnDownloadFromNBPExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				var importCurrencyRateView = _container.Resolve<ImportCurrencyRateView>();
				_shellNavigator.ShowDialog(importCurrencyRateView, null, PrilaDex.App.Interfaces.Enums.WindowLayoutType.s700x650);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Returning before the assignment leaves CanExecute at false, so Delete is disabled
		/// whenever the sender is not a CurrencyRates view with a CurrencyRatesViewModel.
		/// </summary>
		private void CanDeleteCurrencyRate(object sender, CanExecuteRoutedEventArgs e)
		{
			var viewModel = GetCurrencyRatesViewModelFromEventSender(sender);
			if (viewModel == null)
				return;

			e.CanExecute = viewModel.CanDeleteCurrencyRates;
		}

		private void OnDeleteCurrencyRateExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var viewModel = GetCurrencyRatesViewModelFromEventSender(sender);
			if (viewModel == null)
				return;

			viewModel.DeleteSelectedCurrencyRates();
		}

		/// <summary>
		/// The as casts and ?. make this return null instead of throwing when the sender is another
		/// element or the DataContext is another type; every caller checks for that null.
		/// </summary>
		CurrencyRatesViewModel GetCurrencyRatesViewModelFromEventSender(object sender)
		{
			return (sender as CurrencyRates)?.DataContext as CurrencyRatesViewModel;
		}

		private void CanEditCurrencyRate(object sender, CanExecuteRoutedEventArgs e)
		{
			var viewModel = GetCurrencyRatesViewModelFromEventSender(sender);
			if (viewModel == null)
				return;

			e.CanExecute = viewModel.CanEditCurrencyRate();
		}

		private void OnEditCurrencyRateExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var viewModel = GetCurrencyRatesViewModelFromEventSender(sender);
			if (viewModel == null)
				return;

			viewModel.EditCurrencyRate();
		}

		private void CanExecuteAddNewCurrencyRate(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// Add depends on no view model: it resolves AddCurrencyRateView from the container and
		/// opens it as a 700x650 dialog, with no exception handling around it.
		/// </summary>
		private void OnAddNewCurrencyRateExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var control = _container.Resolve<AddCurrencyRateView>();

			_shellNavigator.ShowDialog(control, null, PrilaDex.App.Interfaces.Enums.WindowLayoutType.s700x650);
		}

		private void CanExecuteUseCurrentExchangeRate(object sender, CanExecuteRoutedEventArgs e)
		{
			var viewModel = GetCurrencyRatesViewModelFromEventSender(sender);
			if (viewModel == null)
				return;

			e.CanExecute = viewModel.CanUseCurrencyRate();
		}



		/// <summary>
		/// Always enabled by the lambda in RegisterCommands, yet it does nothing when the sender
		/// yields no view model.
		/// </summary>
		private void OnExcelExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var viewModel = GetCurrencyRatesViewModelFromEventSender(sender);
			if (viewModel == null)
				return;

			viewModel.ExportToExcel();
		}

		/// <summary>
		/// Shows the settings view as a dialog; exceptions are caught and dropped, as in
		/// OnDownloadFromNBPExecuted.
		/// </summary>
		private void OnSettings(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				var CurrencyRatesSettingsView = _container.Resolve<CurrencyRatesSettingsView>();

				_shellNavigator.ShowDialog(CurrencyRatesSettingsView);
			}
			catch (Exception)
			{
			}
		}
	}
}
