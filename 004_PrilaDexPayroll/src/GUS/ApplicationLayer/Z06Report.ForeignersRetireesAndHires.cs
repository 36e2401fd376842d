/*
 * Computes the D4 and D5 figures of the Z-06 report by calling stored procedures in the [KD]
 * schema, as one part of the partial Z06Report class. Most methods come in pairs: a company-wide
 * total that goes through repCommon.ExecuteCompanyProcedure and is rounded to a whole number away
 * from zero, and a per-employee variant that passes employee ids to
 * repCommon.ExecuteCompanyProcedureForEmployees and returns the ITabResult rows unrounded. The D4
 * methods always move the given date to December 31 of its year, while the D5 methods pass it
 * unchanged. A few D5 methods call procedureManager directly with their own SqlParameter lists,
 * and GetPelnozatrudnieniPrzyjeciWCiaguRokuKobietyDlaPracownikow merges four per-employee sources
 * into one count per employee. The optional cancellation token is forwarded unchanged to every
 * database call.
 */
namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    using PrilaDex.Payroll.GUS.Interfaces;
    using PrilaDex.Payroll.GUS.Interfaces.Enums;
    using PrilaDex.Payroll.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Threading;
    using PrilaDex.Payroll.GUS.BusinessLayer;

    /// <summary>
    /// Generowanie raportu GUS Z-06
    /// </summary>
    public partial class Z06Report : PrilaDex.Payroll.GUS.Interfaces.IZ06Report
    {
        #region D4

        /// <summary>
        /// GetPracownicyNiepelnosprawniKobietyDlaPracownikow
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyNiepelnosprawniKobietyDlaPracownikow(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Queries the year that contains date, fixed at December 31, so a date of 2023-03-10
            // queries 2023-12-31 and any time of day is dropped. Unlike every other method in this
            // class part it uses GUSCalculatePeriod.HalfYear instead of PovereachEmployeeForYear
            // and passes true as an extra sixth positional argument; the other per-employee calls
            // omit that argument. Keep both if the procedure name changes, since the call shape
            // differs from its siblings. The rows come back exactly as the repository returns
            // them, with no rounding.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D4_EmployeeDisabledEmployeeWomen]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.HalfYear,
                empIds,
                method,
                true,
                token: token);
        }

        /// <summary>
        /// GetPracownicyObcy
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetPracownicyObcy(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Company-wide total at December 31 of the year of date, whatever its month or day.
            // The double from the procedure is rounded to a whole number with
            // MidpointRounding.AwayFromZero, so 4.5 becomes 5 and 5.5 becomes 6, whereas the
            // default ToEven rounding would give 4 and 6. Nothing here checks the value first;
            // whatever ExecuteCompanyProcedure returns goes straight into Math.Round.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D4_CompanyForeignerEmployee]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetPracownicyObcyDlaPracownikow
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyObcyDlaPracownikow(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Per-employee counterpart of GetPracownicyObcy: same year-end date and period, but
            // limited to empIds and returned as raw ITabResult rows, so fractional per-employee
            // values stay intact if the caller sums them. Only the token is passed by name; the
            // remaining optional arguments of ExecuteCompanyProcedureForEmployees keep their
            // defaults.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D4_EmployeeForeignerEmployee]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetPracownicyObcyKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetPracownicyObcyKobiety(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Same shape as GetPracownicyObcy but with the women-only procedure; because both snap
            // to the year end, calling with 2024-01-01 or 2024-12-31 queries the same date,
            // 2024-12-31.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D4_CompanyForeignerEmployeeWomen]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetPracownicyObcyDlaPracownikowKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyObcyDlaPracownikowKobiety(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Women-only per-employee rows for the year-end date; empIds is handed on untouched,
            // so duplicates and an empty list are left to the repository and the procedure to
            // handle.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D4_EmployeeForeignerEmployeeWomen]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetEmeryci
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetEmeryci(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Company-wide total rounded away from zero; a procedure result of 0.5 reports 1 while
            // 0.49 reports 0, so small averaged values can show up as a single person.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D4_CompanyRetiredEmployee]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetEmeryciDlaPracownikow
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetEmeryciDlaPracownikow(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Per-employee rows for the year-end date, unrounded; it uses PovereachEmployeeForYear
            // like every D4 method except the half-year query at the top of the region.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D4_EmployeeRetiredEmployee]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetEmeryciKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetEmeryciKobiety(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Women-only company total at December 31 of the year of date, rounded to a whole
            // number; 12.5 reports 13.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D4_CompanyRetiredEmployeeWomen]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetEmeryciDlaPracownikowKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetEmeryciDlaPracownikowKobiety(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Women-only per-employee rows for the year-end date, returned as the repository
            // produces them and without the extra true argument used by the half-year query.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D4_EmployeeRetiredEmployeeWomen]",
                new DateTime(date.Year, 12, 31),
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        #endregion // D4

        #region D5

        /// <summary>
        /// GetPelnozatrudnieniPrzyjeciWCiaguRokuKobietyDlaPracownikow
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected Dictionary<int, double> GetPelnozatrudnieniPrzyjeciWCiaguRokuKobietyDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            // Counts, for each requested employee, how many rows of four hiring sources name that
            // employee. Every id starts at 0, so an employee found in no source is still present
            // in the result with 0 instead of being missing.
            Dictionary<int, double> res = new Dictionary<int, double>();

            // Dictionary.Add throws ArgumentException on a repeated key, so empIds must hold
            // distinct ids. A null list throws NullReferenceException here, before any database
            // call; an empty list gives an empty dictionary, though the four queries below still
            // run.
            foreach (var emp in empIds)
            {
                res.Add(emp, 0d);
            }

            // Only this first source receives the averaging method; the three sources after it are
            // called with date, empIds and the token alone.
            var liczbaZatrudnionychPoRazPierwszyTylkoKobietyDlaPracownikow = this.GetLiczbaZatrudnionychPoRazPierwszyTylkoKobietyDlaPracownikow(date, method, empIds, token);
            // Each row adds exactly 1 whatever value it carries, because only rec.Id is read; an
            // employee listed twice by the same source is counted twice.
            foreach (var rec in liczbaZatrudnionychPoRazPierwszyTylkoKobietyDlaPracownikow)
            {
                // Rows whose Id was not requested are skipped, so the result never gains keys
                // beyond empIds.
                if (res.ContainsKey(rec.Id))
                {
                    // Worked example: empIds {7, 9}; employee 7 appears once here and once in the
                    // GetZatrudnieniPowracajacyZUrlopowWychowawczychKobietyDlaPracownikow rows,
                    // employee 9 in neither, giving {7: 2, 9: 0}.
                    res[rec.Id] = res[rec.Id] + 1;
                }
            }

            // Second source; this one goes through procedureManager instead of repCommon and takes
            // no averaging method, but its rows are tallied the same way.
            var liczbaZatrudnionychPoprzednioPracującychTylkoKobietyDlaPracownikow = this.GetLiczbaZatrudnionychPoprzednioPracującychTylkoKobietyDlaPracownikow(date, empIds, token);
            foreach (var rec in liczbaZatrudnionychPoprzednioPracującychTylkoKobietyDlaPracownikow)
            {
                // Same membership guard as in the first loop; without it the indexer read on the
                // next line would throw KeyNotFoundException for an id outside empIds.
                if (res.ContainsKey(rec.Id))
                {
                    // Adds on top of the count left by the first loop rather than replacing it.
                    res[rec.Id] = res[rec.Id] + 1;
                }
            }

            // Third source, also called without the averaging method; its rows feed the same
            // counters.
            var zatrudnieniPowracajacyZUrlopowWychowawczychKobietyDlaPracownikow = this.GetZatrudnieniPowracajacyZUrlopowWychowawczychKobietyDlaPracownikow(date, empIds, token);
            foreach (var rec in zatrudnieniPowracajacyZUrlopowWychowawczychKobietyDlaPracownikow)
            {
                // Guard repeated so rows for unrequested ids cannot create or break entries.
                if (res.ContainsKey(rec.Id))
                {
                    res[rec.Id] = res[rec.Id] + 1;
                }
            }

            // Fourth and last source, called with date, empIds and the token only.
            var zatrudnieniPowracajacyZUrlopBazplatnyKobietyDlaPracownikow = this.GetZatrudnieniPowracajacyZUrlopBazplatnyKobietyDlaPracownikow(date, empIds, token);
            foreach (var rec in zatrudnieniPowracajacyZUrlopBazplatnyKobietyDlaPracownikow)
            {
                if (res.ContainsKey(rec.Id))
                {
                    // The four loops only add, so their order does not change the totals; an
                    // employee named once by each of the four sources ends at 4.
                    res[rec.Id] = res[rec.Id] + 1;
                }
            }

            // Values are whole-number counts stored as double, not averages, and since duplicates
            // were rejected above the key set equals empIds.
            return res;
        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoRazPierwszyOgolem
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetLiczbaZatrudnionychPoRazPierwszyOgolem(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            // D5 methods pass date as given instead of moving it to December 31, so the caller
            // picks the reporting point; 2023-06-30 queries 2023-06-30. The total is then rounded
            // away from zero like the D4 totals.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployed]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoRazPierwszyOgolemDlaPracownikow
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetLiczbaZatrudnionychPoRazPierwszyOgolemDlaPracownikow(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Per-employee rows for empIds with the date unchanged and no rounding applied.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployed]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoRazPierwszyTylkoKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetLiczbaZatrudnionychPoRazPierwszyTylkoKobiety(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Women-only company total with the pass-through date, rounded to a whole number; 7.5
            // reports 8.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedOnlyWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoRazPierwszyTylkoKobietyDlaPracownikow
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetLiczbaZatrudnionychPoRazPierwszyTylkoKobietyDlaPracownikow(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // These rows feed the first loop of
            // GetPelnozatrudnieniPrzyjeciWCiaguRokuKobietyDlaPracownikow, which reads only each
            // row's Id and ignores its value.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedOnlyWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            // This name is overloaded: the form without empIds returns a rounded company total,
            // while the form taking empIds returns per-employee rows, and passing a list selects
            // the second form at compile time.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedCollege]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszych(
            DateTime date, AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Overload taking empIds; same date and period as the company total, with rows left
            // unrounded.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedCollege]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Women-only company total for the same group, using the pass-through date and
            // away-from-zero rounding.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedCollegeWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetZatrudnieniPoRazPierwszyAbsolwenciSzkolWyzszychKobiety(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Women-only per-employee rows; shares its name with the total above and differs from
            // it only by the empIds parameter and the return type.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedCollegeWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Company total for this group; the date is not moved to the year end, unlike every D4
            // method.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedTechnicalSchool]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnych(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Per-employee overload for the same group, returning the repository rows as they
            // come.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedTechnicalSchool]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Women-only company total for this group, rounded away from zero so 3.5 reports 4.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedTechnicalSchoolWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetZatrudnieniPoRazPierwszyAbsolwenciSzkolPolicealnychKobiety(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Women-only per-employee rows for this group, with the caller's date passed through.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedTechnicalSchoolWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Company total for this group, rounded to a whole number after the procedure returns.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedHighSchool]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacych(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Per-employee overload for this group; empIds is passed through without checks for
            // duplicates or emptiness.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedHighSchool]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Women-only company total for this group, following the same round-away-from-zero
            // rule as every other total here.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedHighSchoolWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetZatrudnieniPoRazPierwszyAbsolwenciLiceowOgolnoksztalcacychKobiety(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Women-only per-employee rows for this group, unrounded.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedHighSchoolWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Company total for this group with the caller's date used as is and
            // PovereachEmployeeForYear as the period.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedPrimarySchool]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczych(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Per-employee overload for this group, returning ITabResult rows from the repository.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedPrimarySchool]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected double GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety(
            DateTime date,
            AverageCalcMethod method,
            CancellationToken? token)
        {
            // Women-only company total for this group, rounded to a whole number; 0.5 reports 1.
            return Math.Round(
                this.repCommon.ExecuteCompanyProcedure(
                "[KD].[kd_GUS_POS_Z06_D5_CompanyFirstTimeEmployedPrimarySchoolWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                method,
                token: token),
                MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <param name="method"></param>
        /// <param name="empIds"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected List<ITabResult> GetZatrudnieniPoRazPierwszyAbsolwenciSzkolZasadniczychKobiety(
            DateTime date,
            AverageCalcMethod method,
            List<int> empIds,
            CancellationToken? token)
        {
            // Women-only per-employee rows for this group, with the same date, period and
            // averaging method as its company total.
            return this.repCommon.ExecuteCompanyProcedureForEmployees(
                "[KD].[kd_GUS_POS_Z06_D5_EmployeesFirstTimeEmployedPrimarySchoolWomen]",
                date,
                GUSCalculatePeriod.PovereachEmployeeForYear,
                empIds,
                method,
                token: token);
        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoprzednioPracującychOgolem
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        protected double GetLiczbaZatrudnionychPoprzednioPracującychOgolem(DateTime date, CancellationToken? token)
        {
            // Builds its own parameter list instead of going through repCommon: only the date, so
            // no period and no averaging method reach this procedure from here.
            List<SqlParameter> sqlParameters = new List<SqlParameter>()
            {
                new SqlParameter("date", date), 
            };

            // The result type is double? so a NULL result can be told apart from a real 0.
            double? result = procedureManager
                .RunProcedureWithSingleResult<double?>("[KD].[kd_GUS_POS_Z06_D5_CompanyEmployedBefore]", sqlParameters.ToArray(), token);

            // A null result returns 0 before reaching result.Value, which would throw
            // InvalidOperationException on an empty nullable.
            if (!result.HasValue)
            {
                return 0d;
            }

            // Non-null results get the same away-from-zero rounding as the repCommon totals; 2.5
            // gives 3.
            return Math.Round(result.Value, MidpointRounding.AwayFromZero);

        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoprzednioPracującychOgolemDlaPracownikow
        /// </summary>
        /// <param name="date"></param>
        /// <param name="empIds"></param>
        /// <returns></returns>
        protected List<ITabResult> GetLiczbaZatrudnionychPoprzednioPracującychOgolemDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            // The employee ids go in as the parameter built by repCommon.GetTableParameter, next
            // to the same date parameter the company variant uses.
            var sqlParameters = new List<SqlParameter>()
            {
                repCommon.GetTableParameter(empIds),
                new SqlParameter("date", date),
            };

            // RunProcedure maps each returned row to the concrete TabResult type.
            var result = procedureManager
                .RunProcedure<TabResult>("[KD].[kd_GUS_POS_Z06_D5_EmployeesEmployedBefore]", sqlParameters.ToArray(), token);

            // A List<TabResult> cannot be returned as List<ITabResult> because List<T> is
            // invariant, so each row is cast and copied into a new list; values are not rounded.
            return result.Select(e => (ITabResult)e).ToList();
        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoprzednioPracującychTylkoKobiety
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        protected double GetLiczbaZatrudnionychPoprzednioPracującychTylkoKobiety(DateTime date, CancellationToken? token)
        {
            // Women-only company total built from a date-only parameter list, like the version
            // above it.
            List<SqlParameter> sqlParameters = new List<SqlParameter>()
            {
                new SqlParameter("date", date), 
            };

            // Asks for double? so a NULL result stays distinguishable from 0.
            double? result = procedureManager
                .RunProcedureWithSingleResult<double?>("[KD].[kd_GUS_POS_Z06_D5_CompanyEmployedBeforeOnlyWomen]", sqlParameters.ToArray(), token);

            // Null maps to 0 rather than reaching result.Value, which would throw.
            if (!result.HasValue)
            {
                return 0d;
            }

            // Rounded away from zero to a whole number; 6.5 reports 7.
            return Math.Round(result.Value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoprzednioPracującychTylkoKobietyDlaPracownikow
        /// </summary>
        /// <param name="date"></param>
        /// <param name="empIds"></param>
        /// <returns></returns>
        protected List<ITabResult> GetLiczbaZatrudnionychPoprzednioPracującychTylkoKobietyDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            // Table parameter from repCommon.GetTableParameter plus the date, the same pair the
            // non-women variant sends.
            var sqlParameters = new List<SqlParameter>()
            {
                repCommon.GetTableParameter(empIds),
                new SqlParameter("date", date),
            };

            // Rows are read as concrete TabResult objects.
            var result = procedureManager
                .RunProcedure<TabResult>("[KD].[kd_GUS_POS_Z06_D5_EmployeesEmployedBeforeOnlyWomen]", sqlParameters.ToArray(), token);

            // Cast and copied into a new list so the return type matches the other per-employee
            // methods.
            return result.Select(e => (ITabResult)e).ToList();
        }

        /// <summary>
        /// GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        protected double GetLiczbaZatrudnionychPoprzednioPracującychZMniejNizMiesiecznaPrzerwaOgolem(DateTime date, CancellationToken? token)
        {
            // Company total with the same date-only parameter list as the other procedureManager
            // totals.
            List<SqlParameter> sqlParameters = new List<SqlParameter>()
            {
                new SqlParameter("date", date), 
            };

            // The result type is double? so a NULL result can be detected before rounding.
            double? result = procedureManager
                .RunProcedureWithSingleResult<double?>("[KD].[kd_GUS_POS_Z06_D5_CompanyEmployedBeforeWithLessThenMonthBreak]", sqlParameters.ToArray(), token);

            // Null becomes 0 instead of throwing on result.Value.
            if (!result.HasValue)
            {
                return 0d;
            }

            // Non-null totals are rounded away from zero; 1.5 reports 2.
            return Math.Round(result.Value, MidpointRounding.AwayFromZero);
        }

        #endregion // D5

    }
}
