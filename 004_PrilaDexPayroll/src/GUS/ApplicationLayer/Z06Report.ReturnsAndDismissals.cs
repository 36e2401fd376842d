/*
 * Supplies Z06Report with the figures for one group of report rows, each read from a stored
 * procedure in the KD schema for a given reporting date. Most figures come in pairs: a
 * company-wide total returned as a double rounded to a whole number, and a per-employee breakdown
 * returned as a list of ITabResult rows for the employee ids passed in. Some list methods call
 * procedureManager.RunProcedure directly with a table-valued id parameter and the date. The others
 * delegate to repCommon.ExecuteCompanyProcedureForEmployees, which also receives a monthly
 * calculation period and an averaging method. Every method uses the procedureManager and repCommon
 * fields of the class and passes the optional cancellation token straight through, and none of
 * them writes to a field.
 */
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Users.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public partial class Z06Report : IZ06Report
    {
        /// <summary>
        /// Per-employee list for the EmployeesEmployedBeforeWithLessThenMonthBreak procedure.
        /// repCommon.GetTableParameter wraps all of empIds in one table-valued parameter, so the
        /// database filters by the whole set in a single call instead of one call per id. Unlike
        /// the repCommon-based list methods further down, no averaging method or calculation period
        /// is sent; the procedure receives only the ids and the date.
        /// </summary>
        protected List<ITabResult> GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolemDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            // RunProcedure maps the result set onto TabResult objects; the parameter list is
            // turned into an array with ToArray because that is the type the call takes.
            var dataTable = this.procedureManager.RunProcedure<TabResult>
               ("[KD].[kd_GUS_POS_Z06_D5_EmployeesEmployedBeforeWithLessThenMonthBreak]", new List<SqlParameter>()
                   {
                       this.repCommon.GetTableParameter(empIds),
                        new SqlParameter("date", date)
                   }.ToArray(), token);

            // List<T> is invariant, so a List<TabResult> cannot be returned as List<ITabResult>;
            // this projection builds a new interface-typed list. The as-cast gives null for any
            // element that does not implement ITabResult, and an empty dataTable gives an empty
            // list.
            return dataTable.Select(e=> e as ITabResult).ToList();
        }


        /// <summary>
        /// Reads the company-wide figure straight from a single-value procedure instead of going
        /// through repCommon.ExecuteCompanyProcedure, so no calculation period or averaging method
        /// is applied; the procedure receives only the date.
        /// </summary>
        protected double GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobiety(DateTime date, CancellationToken? token)
        {
            var result = this.procedureManager.RunProcedureWithSingleResult<double?>
                ("[KD].[kd_GUS_POS_Z06_D5_CompanyEmployedBeforeOnlyWomenWithLessThenMonthBreak]", new List<SqlParameter>()
                   {
                        new SqlParameter("date", date)
                   }.ToArray(), token);
            // The procedure can yield no value, which comes back as null for double?; that case
            // reports 0 instead of throwing on result.Value.
            if (result == null) return 0;

            // Rounds to a whole number, with midpoints moving away from zero. 4.5 becomes 5 and
            // 5.5 becomes 6, whereas the default banker's rounding would give 4 and 6.
            return Math.Round(result.Value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Same shape as the list method above, but bound to the OnlyWomen employee procedure.
        /// empIds still carries every requested id, and the procedure decides which rows come back.
        /// </summary>
        protected List<ITabResult> GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaTylkoKobietyDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            var dataTable = this.procedureManager.RunProcedure<TabResult>
              ("[KD].[kd_GUS_POS_Z06_D5_EmployeesEmployedBeforeOnlyWomenWithLessThenMonthBreak]", new List<SqlParameter>()
               {
                       this.repCommon.GetTableParameter(empIds),
                        new SqlParameter("date", date)
               }.ToArray(), token);

            return dataTable.Select(e => e as ITabResult).ToList();
        }


        #region Zatrudnieni powracający z urlopów wychowawczych - Z06 D5 linia 03

        /// <summary>
        /// Company-wide figure from repCommon.ExecuteCompanyProcedure over a monthly period, using
        /// the averaging method the caller chose. Every repCommon call in this file passes the same
        /// trailing true and null arguments, so changing them here would make this row differ from
        /// all the others.
        /// </summary>
        protected double GetZatrudnieniPowracajacyZUrlopowWychowawczych(DateTime date,
            GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            // The rounding happens here on the value repCommon returns. An averaged 7.5 is
            // reported as 8, and 7.49 as 7.
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyReturnsFromParentalLeave]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// The matching company method takes an averaging method but this one does not. The list
        /// goes straight to the employee procedure with only the ids and the date, so this code
        /// applies no averaging to the per-employee rows.
        /// </summary>
        protected List<ITabResult> GetZatrudnieniPowracajacyZUrlopowWychowawczychDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            var dataTable = this.procedureManager.RunProcedure<TabResult>
               ("[KD].[kd_GUS_POS_Z06_D5_EmployeesReturnsFromParentalLeave]", new List<SqlParameter>()
                   {
                          this.repCommon.GetTableParameter(empIds),
                        new SqlParameter("date", date)
                   }.ToArray(), token);

            return dataTable.Select(e => e as ITabResult).ToList();
        }

        /// <summary>
        /// Women-only version of the company figure. It uses the same monthly period, averaging
        /// method and rounding as the total, so the two are computed under identical settings.
        /// </summary>
        protected double GetZatrudnieniPowracajacyZUrlopowWychowawczychKobiety(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyReturnsFromParentalLeaveOnlyWomen]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Women-only employee rows, fetched with the same table-valued ids and date parameters as
        /// the other direct RunProcedure list methods.
        /// </summary>
        protected List<ITabResult> GetZatrudnieniPowracajacyZUrlopowWychowawczychKobietyDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            var dataTable = this.procedureManager.RunProcedure<TabResult>
              ("[KD].[kd_GUS_POS_Z06_D5_EmployeesReturnsFromParentalLeaveOnlyWomen]", new List<SqlParameter>()
               {
                       this.repCommon.GetTableParameter(empIds),
                        new SqlParameter("date", date)

               }.ToArray(), token);

            return dataTable.Select(e => e as ITabResult).ToList();
        }
        #endregion
  
        #region Zatrudnieni powracający z urlopu bezpłatnego - Z06 D5 linia 06

        /// <summary>
        /// Company-wide figure for the ReturnUnpaidHoliday procedure, produced the same way as the
        /// parental-leave figures: monthly period, the caller's averaging method, and midpoints
        /// rounded away from zero, so 0.5 becomes 1 and not 0.
        /// </summary>
        protected double GetZatrudnieniPowracajacyZUrlopBazplatny(DateTime date,
            GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyReturnUnpaidHoliday]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Returns the procedure's rows unchanged apart from the interface projection. No sorting,
        /// de-duplication or rounding is applied to the per-employee values, unlike the rounded
        /// company totals.
        /// </summary>
        protected List<ITabResult> GetZatrudnieniPowracajacyZUrlopBazplatnyDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            var dataTable = this.procedureManager.RunProcedure<TabResult>
               ("[KD].[kd_GUS_POS_Z06_D5_EmployeesReturnUnpaidHoliday]", new List<SqlParameter>()
                   {
                          this.repCommon.GetTableParameter(empIds),
                        new SqlParameter("date", date)
                   }.ToArray(), token);

            return dataTable.Select(e => e as ITabResult).ToList();
        }

        /// <summary>
        /// Women-only counterpart of the unpaid-leave company figure, with the same period,
        /// averaging and rounding as the total.
        /// </summary>
        protected double GetZatrudnieniPowracajacyZUrlopBazplatnyKobiety(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyReturnUnpaidHolidayOnlyWomen]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Last method in this file that calls procedureManager directly; every later list method
        /// delegates to repCommon.ExecuteCompanyProcedureForEmployees instead.
        /// </summary>
        protected List<ITabResult> GetZatrudnieniPowracajacyZUrlopBazplatnyKobietyDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            var dataTable = this.procedureManager.RunProcedure<TabResult>
              ("[KD].[kd_GUS_POS_Z06_D5_EmployeesReturnUnpaidHolidayOnlyWomen]", new List<SqlParameter>()
               {
                       this.repCommon.GetTableParameter(empIds),
                        new SqlParameter("date", date)
               }.ToArray(), token);

            return dataTable.Select(e => e as ITabResult).ToList();
        }
        #endregion
       
        #region Zwolnienia z pracy - Z06 D5 linia 09, 10 i 15


        /// <summary>
        /// Company-wide termination figure. It shares its name with the following list method, and
        /// the two are told apart only by the extra empIds parameter, because return type plays no
        /// part in overload resolution. A call without empIds binds here.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractByEmployer]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Per-employee version that goes through repCommon.ExecuteCompanyProcedureForEmployees
        /// with the monthly period and the caller's averaging method, the same settings its company
        /// figure uses. The returned list is passed back as is, without rounding.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawce(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractByEmployer]", date,
                GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Women-only company figure for employer terminations, rounded like the others, so a value
        /// of 2.5 is reported as 3.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractByEmployerWomen]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Same overload pairing as above: passing empIds selects this list-returning version over
        /// the rounded company figure.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawceKobiety(DateTime date,
            GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractByEmployerWomen]", date,
                GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Company figure for the procedure whose name ends in NotRelatedEmpl. Apart from the
        /// procedure name, it matches the other termination totals in period, averaging and
        /// rounding.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezne(DateTime date,
            GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractByEmployerNotRelatedEmpl]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Although its name ends in DlaPracownika, it takes a list of ids and returns one row set
        /// covering all of them.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneDlaPracownika(DateTime date,
            GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractByEmployerNotRelatedEmpl]", date,
                GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Women-only NotRelatedEmpl total; the rounding means a fractional average such as 1.5 is
        /// reported as 2.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobiety(DateTime date,
            GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractByEmployerNotRelatedEmplWomen]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Per-employee rows for the women-only NotRelatedEmpl procedure, computed under the same
        /// monthly period and averaging method as the total above.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracodawcePrzyczynyNiezalezneKobietyDlaPracownika(DateTime date,
            GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractByEmployerNotRelatedEmplWomen]", date,
                GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Company figure for the TerminationContractByEmployee procedure, computed under the same
        /// monthly period and rounding as the employer-side figures.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracownika(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractByEmployee]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Rows for the same procedure family limited to empIds. These values stay unrounded, so
        /// they can hold fractions that the rounded company total does not.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaDlaPracownika(DateTime date,
          GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractByEmployee]", date,
                GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Women-only employee-side termination total, rounded away from zero like every company
        /// figure in this file.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobiety(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractByEmployeeWomen]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Women-only employee-side termination rows, produced by repCommon with the same arguments
        /// as the company figure except for the added ids.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuWypowiedzeniePrzezPracownikaKobietyDlaPracownika(DateTime date,
          GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractByEmployeeWomen]", date,
                GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Company figure for the DueToInabilityToWork procedure. Changing the period here would
        /// make it differ from its per-employee partner below, which also passes
        /// GUSCalculatePeriod.Month.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracy(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractDueToInabilityToWork]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Per-employee rows for the same procedure; the period, averaging method and trailing
        /// arguments mirror the company call exactly.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyDlaPracownika(DateTime date,
          GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractDueToInabilityToWork]", date,
                GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Women-only DueToInabilityToWork total, for example 6.5 becomes 7.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobiety(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractDueToInabilityToWorkWomen]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Women-only per-employee rows for the DueToInabilityToWork procedure, unrounded.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuZPowoduNiezdolnosciDoPracyKobietyDlaPracownika(DateTime date,
          GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractDueToInabilityToWorkWomen]", date,
                 GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Company figure for the DueToRetirement procedure, following the same monthly, averaged
        /// and rounded pattern.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuEmerytura(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractDueToRetirement]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Per-employee retirement rows; the cancellation token passed here is the one repCommon
        /// receives, so cancelling the caller's token is the only way to stop this call from here.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuEmeryturaDlaPracownika(DateTime date,
         GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractDueToRetirement]", date,
                 GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Women-only retirement total, rounded to a whole number.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuEmeryturaKobiety(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractDueToRetirementWomen]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Women-only retirement rows for the given ids, returned without rounding.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuEmeryturaKobietyDlaPracownika(DateTime date,
          GUS.Interfaces.Enums.AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            return this.repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractDueToRetirementWomen]", date,
                GUSCalculatePeriod.Month, empIds, method, true, null, token);
        }

        /// <summary>
        /// Company figure for the DueToAgreement procedure, built with the same pattern: monthly
        /// period, the caller's averaging method and away-from-zero rounding, so 3.5 becomes 4.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuPorozumienieStron(DateTime date,
           GUS.Interfaces.Enums.AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(this.repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractDueToAgreement]", date,
                GUSCalculatePeriod.Month, method, true, null, token), MidpointRounding.AwayFromZero);
        }
        #endregion
    }
}
