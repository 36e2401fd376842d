using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Parental
{
	/// <summary>
	/// Klasa modelu danych karty zgłoszenia.
	/// </summary>
	public class ApplicationModel
	{
		/// <summary>
		/// Pobiera identyfikator wybranego pracownika.
		/// </summary>
		private int idEmployee;

		/// <summary>
		/// Fabryczna funkcja klasy przechowywania danych magazynu płac.
		/// </summary>
		private Func<int, IHrDataStorage> storageFactory;

		/// <summary>
		/// Interfejs definiujacy mechanizm pracy z biznesowa strona algorytmu obliczenia płac.
		/// </summary>
		private readonly IHRMgr hrMgr;

		/// <summary>
		/// Inicjalizuje nową instancję klasy <see cref="ApplicationModel"/>.
		/// </summary>
		/// <param name="storageFactory">Fabryczna funkcja klasy przechowywania danych magazynu płac.</param>
		/// <param name="hrMgr">Interfejs definiujacy mechanizm pracy z biznesowa strona algorytmu obliczenia płac.</param>
		/// <param name="idEmployee">Identyfikator pracownika.</param>
		public ApplicationModel(Func<int, IHrDataStorage> storageFactory, IHRMgr hrMgr, int idEmployee)
		{
			this.storageFactory 	= storageFactory;
			this.hrMgr 				= hrMgr;
			this.idEmployee 		= idEmployee;
		}

		/// <summary>
		/// Odczytuje dane zgłoszenia.
		/// </summary>
		public ApplicationData ReadApplicationData(DateTime? from, DateTime? to)
		{
			// Zero marks no selected employee, the state Clear leaves behind.
			if (this.idEmployee == 0)
				return null;

			// A missing bound leaves that side open, so two nulls match every stored period.
			DateTime requestedFrom = from.HasValue ? from.Value : DateTime.MinValue;
			DateTime requestedTo = to.HasValue ? to.Value : DateTime.MaxValue;

			var values = this.storageFactory(this.idEmployee)
				.ReadComponent(15551, DateRange.FromMinToMax);
			if (values != null && values.Count() > 0)
			{
				int dictId = 0;
				DateTime maxPeriodStart = DateTime.MinValue;
				DateTime maxPeriodEnd = DateTime.MinValue;
				string name = null;
				string surname = null;
				DateTime? birthdayDate = null;

				foreach (var item in values)
				{
					// When the start or end attribute is missing, the value's own storage range
					// supplies that bound.
					var periodStart = item?.GetAttrOrNull(8325)?.DateValue ?? item.Range.Begin;
					var periodEnd = item?.GetAttrOrNull(8326)?.DateValue ?? item.Range.End;
					// A value is kept only if its period overlaps the requested one (ends on or
					// after its start and begins on or before its end) and ends later than the
					// best so far, so the latest-ending overlapping application wins; on equal
					// ends the first one read stays.
					if (periodEnd >= requestedFrom && periodStart <= requestedTo && periodEnd > maxPeriodEnd)
					{
						maxPeriodStart = periodStart;
						maxPeriodEnd = periodEnd;
						dictId = item?.GetAttrOrNull(15552)?.ElementId ?? default(int);
						name = item?.GetAttrOrNull(8427)?.StringValue;
						surname = item?.GetAttrOrNull(8431)?.StringValue;
						birthdayDate = item?.GetAttrOrNull(16126)?.DateValue;
					}
				}

				// A type id of zero means either nothing overlapped or the winner had no type, and
				// both cases return null.
				if (dictId > 0)
					return new ApplicationData(dictId, maxPeriodStart, maxPeriodEnd, name, surname, birthdayDate);
			}

			return null;
		}

		/// <summary>
		/// Zmienia pracownika.
		/// </summary>
		/// <param name="employeeId">Identyfikator pracownika.</param>
		/// <param name="container">Kontener obiektów <see cref="IUnityContainer"/></param>
		public void ChangeEmp(int employeeId, IUnityContainer container)
		{
			this.idEmployee = employeeId;

			var msgService = new SageMessageBoxServiceBase();
			// The factory is rebuilt so that storage opened from now on uses the container's
			// IHRMgr and reports errors through a message box; the employee id is passed in on
			// each call.
			this.storageFactory = (idEmployee) =>
			{
				return new HrDataStorage(
							idEmployee: idEmployee,
							getHrMgrFunc: () => container.Resolve<IHRMgr>(),
							showErrorMessage: (x) => { msgService.ShowError(x); });
			};
		}

		/// <summary>
		/// Zapisuje zgłoszenie do magazynu płac.
		/// </summary>
		/// <param name="selectedTypeOfApplication">Wybrany słownik typu </param>
		/// <param name="applicationPeriodFrom">Początek okresu zgłoszenia.</param>
		/// <param name="applicationPeriodTo">Koniec okresu zgłoszenia.</param>
		/// <param name="birthdayDate">Data urodzenia.</param>
		/// <param name="name">Imie.</param>
		/// <param name="surname">Nazwisko.</param>
		/// <returns>
		///   <c>true</c>, jeżeli magazyn zapisany pomyślnie; w innym przypadku <c>false</c>.
		/// </returns>
		public bool Save(DictionaryElement selectedTypeOfApplication, DateTime? applicationPeriodFrom, DateTime? applicationPeriodTo, DateTime? birthdayDate, string name, string surname)
		{
			// Both period dates are required because they build the range the value is written
			// under.
			if (this.idEmployee == 0 || applicationPeriodFrom.HasValue == false || applicationPeriodTo.HasValue == false)
				return false;

			var dateRange = new DateRange(applicationPeriodFrom.Value, applicationPeriodTo.Value);
			var componentValue = HrDataComponentValue.CreateForUpdate(15551, dateRange);

			var existingComponentValue = this.storageFactory(this.idEmployee)?.ReadComponent(15551, dateRange)?.FirstOrDefault();

			// Each AddOrUpdateAttribute call returns the value that must be carried forward, so
			// every result is reassigned.
			componentValue = componentValue.AddOrUpdateAttribute(
				attrDefId: 15552,
				valueType: HrValueType.Dictionary,
				value: HrDataValue.From(selectedTypeOfApplication.DictId, selectedTypeOfApplication.ValueId));

			componentValue = componentValue.AddOrUpdateAttribute(
				attrDefId: 8325,
				valueType: HrValueType.Date,
				value: HrDataValue.From(applicationPeriodFrom));

			componentValue = componentValue.AddOrUpdateAttribute(
				attrDefId: 8326,
				valueType: HrValueType.Date,
				value: HrDataValue.From(applicationPeriodTo));

			componentValue = componentValue.AddOrUpdateAttribute(
				attrDefId: 8427,
				valueType: HrValueType.String,
				value: HrDataValue.From(name));

			componentValue = componentValue.AddOrUpdateAttribute(
				attrDefId: 8431,
				valueType: HrValueType.String,
				value: HrDataValue.From(surname));

			componentValue = componentValue.AddOrUpdateAttribute(
				attrDefId: 16126,
				valueType: HrValueType.Date,
				value: HrDataValue.From(birthdayDate));

			// An existing value found for the period is updated in place; otherwise a new value is
			// appended.
			if (existingComponentValue != null)
			{
				// Any result other than true, including a null storage, counts as a failed save.
				if (this.storageFactory(this.idEmployee)?.UpdateComponentValue(componentValue, 0, dateRange) != true)
					return false;
			}
			else
			{
				if (this.storageFactory(this.idEmployee)?.AppendComponentValue(componentValue, DateRange.FromMinToMax, false) != true)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Czyści dane karty.
		/// </summary>
		public void Clear()
		{
			// Afterwards, reads return null and saves return false until ChangeEmp selects an
			// employee.
			this.idEmployee = 0;
		}
	}
}
