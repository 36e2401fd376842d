using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public partial class Z06Report : IZ06Report
    {
        /// <summary>
        /// Uzyskuje czas nieprzepracowany, oplacany tylko przez zaklad pracy dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetCzasNieprzepracowanyOplacanyTylkoPrzezZakladPracyDlaPracownikow(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
        {
            // Unlike the other per-employee methods in this class, this call passes the caller's
            // date unchanged rather than moving it to 31 December of that year, and it asks for the
            // sum from the year's beginning (GUSCalculatePeriod.FromYearBeginning), as the company
            // figure does, rather than a half-year one. A change to
            // either the date or the period changes which days the procedure covers, so the two
            // must stay consistent with each other. The averaging method does not go through the
            // shared method argument here. It is turned into the extra "arithmetic" SQL parameter
            // instead: 1 only when method is AverageCalcMethod.Ari, and 0 for every other enum
            // value. A new averaging method added to the enum will therefore be sent as 0 unless
            // this mapping is extended. The token is passed on as given, and it may be null.
            var ret = repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D3_EmployeesPayedTimeNotWorked]", date, GUSCalculatePeriod.FromYearBeginning, empIds, token: token,
                extraParam: new List<SqlParameter> { new SqlParameter("arithmetic", method == AverageCalcMethod.Ari ? 1 : 0) });

            // Every row's Value is divided by 1000 in place on the list returned by the procedure
            // call, so the scaling happens exactly once, here, before the list leaves this method.
            // For example, a row with Value 125000 becomes 125, and a row with Value 1500 becomes
            // 1.5 if Value holds fractions. An empty list passes through unchanged with no error.
            // Values of zero stay zero. Because the division changes the existing row objects
            // rather than building copies, any other holder of the same rows sees the scaled
            // values too. Do not apply this division again further along the chain, or the figures
            // will come out 1000 times too small.
            ret.ForEach(t => t.Value /= 1000);

            // The list returned here is the same instance that was scaled above, and it is not a
            // new collection. Callers receive values already divided by 1000, one entry per row
            // the procedure produced for the given employee ids.
            return ret;
        }
        /// <summary>
        /// Uzyskuje liczbe pracujacych ogolem.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetLiczbaPracujacyOgolem(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyTotalEmployment]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje liczbe pracujacych ogolem dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetLiczbaPracujacyOgolemDlaPracownikow(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeesTotalEmployment]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje liczbe pracujacych ogolem tylko kobiet
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetLiczbaPracujacyOgolemTylkoKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyTotalEmploymentOnlyWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);
        /// <summary>
        /// Uzyskuje liczbe pracujacych ogolem dla pracownikow tylko kobiet
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetLiczbaPracujacyOgolemTylkoKobietyDlaPracownikow(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeesTotalEmploymentOnlyWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje liczbe pracujacych dla ktorych sprawozdawca jest glownym miejscem pracy
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy(DateTime date, CancellationToken? token)
            => Math.Round(repCommon.GetCompanyMainWorkplace(new DateTime(date.Year, 12, 31), token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy pracujacych dla ktorych sprawozdawca jest glownym miejscem pracy dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyDlaPracownikow(DateTime date, List<Int32> empIds, CancellationToken? token)
            => repCommon.GetEmployeesMainWorkplace(new DateTime(date.Year, 12, 31), empIds, token);

        /// <summary>
        /// Uzyskuje liczbe kobiet dla ktorych spraozdawca jest glownym miejscem pracy.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyKobiety(DateTime date, CancellationToken? token)
            => procedureManager.RunProcedureWithSingleResult<Int32>("[KD].[kd_GUS_POS_DG1_Z03_Z06_CompanyMainWorkplaceWomen]", new[] { new SqlParameter("date", new DateTime(date.Year, 12, 31)) }, token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy kobiet dla ktorych spraozdawca jest glownym miejscem pracy.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracyDlaPracownikowKobiety(DateTime date, List<Int32> empIds, CancellationToken? token)
            => procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_DG1_Z03_Z06_EmployeesMainWorkplaceWomen]",
                new[] { repCommon.GetTableParameter(empIds), new SqlParameter("date", new DateTime(date.Year, 12, 31)) }, token).Select(e => (ITabResult)e).ToList();

        /// <summary>
        /// Uzyskuje liczbe pracownikow pelnozatrudnionych.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracownicyPelnozatrudnieni(DateTime date, CancellationToken? token)
            => procedureManager.RunProcedureWithSingleResult<Int32>("[KD].[kd_GUS_POS_Z06_D4_CompanyTotalEmploymentFullTemporary]",
                new[] { new SqlParameter("date", new DateTime(date.Year, 12, 31)) }, token);

        /// <summary>
        /// Uzyskuje liczbe pracownikow pelnozatrudnionych dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyPelnozatrudnieniDlaPracownikow(DateTime date, List<Int32> empIds, CancellationToken? token)
            => procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_Z06_D4_EmployeesTotalEmploymentFullTemporary]",
                new[] { repCommon.GetTableParameter(empIds), new SqlParameter("date", new DateTime(date.Year, 12, 31)) }, token).Select(e => (ITabResult)e).ToList();

        /// <summary>
        /// Uzyskuje liczble kobiet pelnozatrudnionych.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracownicyPelnozatrudnieniKobiety(DateTime date, CancellationToken? token)
            => procedureManager.RunProcedureWithSingleResult<Int32>("[KD].[kd_GUS_POS_Z06_D4_CompanyTotalEmploymentFullTemporaryWomen]",
                new[] { new SqlParameter("date", new DateTime(date.Year, 12, 31)) }, token);

        /// <summary>
        /// Uzyskuje liczbe kobiet pelnozatrudnionych kobiet dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyPelnozatrudnieniKobietyDlaPracownikow(DateTime date, List<Int32> empIds, CancellationToken? token)
            => procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_Z06_D4_EmployeesTotalEmploymentFullTemporaryWomen]",
                new[] { repCommon.GetTableParameter(empIds), new SqlParameter("date", new DateTime(date.Year, 12, 31)) }, token).Select(e => (ITabResult)e).ToList();

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych pracownikow pelnoetatowych zatrudnionych w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracownicyPelnozatrudnieniNaOkresowej(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyFullTemporaryEmployee]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);
        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych pracownikow pelnoetatowych zatrudnionych w sprawozdaniu na okres dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyPelnozatrudnieniDlaPracownikowNaOkresowej(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeeFullTemporaryEmployee]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych kobiety pelnoetatowe zatrudnione w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracownicyPelnozatrudnieniNaOkresowejKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyFullTemporaryEmployeeWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych kobiety pelnoetatowe zatrudnione w sprawozdaniu na okres dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyPelnozatrudnieniNaOkresowejKobietyDlaPracownikow(DateTime date, AverageCalcMethod method, List<Int32> empIds,
            CancellationToken? token) => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeeFullTemporaryEmployeeWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych osoby niepelnoetatowe zatrudnione w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracownicyNiepelnozatrudnieni(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyNotFullTemporaryEmployeePeriod]",
                    new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych osoby niepelnoetatowe zatrudnione w sprawozdaniu na okres dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyNiepelnozatrudnieniDlaPracownikow(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeeNotFullTemporaryEmployeePeriod]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych kobiety niepelnoetatowe zatrudnione w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracownicyNiepelnozatrudnieniKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyNotFullTemporaryEmployeePeriodWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych kobiety niepelnoetatowe zatrudnione w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyNiepelnozatrudnieniKobietyDlaPracownikow(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeeNotFullTemporaryEmployeeWomenPeriod]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych osoby niepelnoetatowe zatrudnione w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracownicyNiepelnozatrudnieniNaOkres(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyNotFullTemporaryEmployee]",
                    new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych osoby niepelnoetatowe zatrudnione w sprawozdaniu na okres dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyNiepelnozatrudnieniDlaPracownikowNaokres(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeeNotFullTemporaryEmployee]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych kobiety niepelnoetatowe zatrudnione w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracownicyNiepelnozatrudnieniKobietyNaOkres(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyNotFullTemporaryEmployeeWomen]",
                    new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych kobiety niepelnoetatowe zatrudnione w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyNiepelnozatrudnieniKobietyDlaPracownikowNaOkres(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeeNotFullTemporaryEmployeeWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych wlascicieli lub wspolwlascicieli sprawozdawcy zatrudnionych w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetWlascicieleWspolwlasciciele(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyOwners]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych wlascicieli lub wspolwlascicieli sprawozdawcy zatrudnionych w sprawozdaniu na okres dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetWlascicieleWspolwlasciciele(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeesOwners]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych wlascicieli lub wspolwlascicieli sprawozdawcy zatrudnionych w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetWlascicieleWspolwlascicieleKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyOwnersWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy uwzgledniajacych wlascicieli lub wspolwlascicieli sprawozdawcy zatrudnionych w sprawozdaniu na okres.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetWlascicieleWspolwlascicieleKobiety(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeesOwnersWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Dla osob dla ktorych sprawozdawca jest glownym miejscem pracy - pracowanie w porze nocnej
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracujacyWPorzeNocnej(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyMainWorkplaceWorkAtNight]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje pracujacych w porze nocnej dla pracownikow
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracujacyWPorzeNocnejForEmployees(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeesMainWorkplaceWorkAtNight]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Uzyskuje wartosci wazone czasem trwania pracy kobiet dla ktorych sprawozdawca jest glownym miejscem pracy - pracowanie w porze nocnej
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected double GetPracujacyWPorzeNocnejKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyMainWorkplaceWorkAtNightWoman]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Uzyskuje kobiety pracujace w porze nocnej dla pracownikow.
        /// </summary>
        /// <param name="date">Dzien na ktory nalezy wyliczyc wartosc</param>
        /// <param name="method">Metoda obliczania sredniej</param>
        /// <param name="empIds">Lista Id pracownikow</param>
        /// <param name="token">Identyfikator tokena do zakonczenia pracy zapytania</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracujacyWPorzeNocnejKobietyForEmployees(DateTime date, AverageCalcMethod method, List<Int32> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeesMainWorkplaceWorkAtNightWoman]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);

        /// <summary>
        /// Wartosci wazone czasem trwania pracy uwzgledniajacych pracownikow spelniajacych czynnosci inwalidzkie
        /// </summary>
        /// <param name="date">Data, na ktora nalezy wyliczyc raport</param>
        /// <param name="method">Metoda liczenia</param>
        /// <param name="token">token</param>
        /// <returns></returns>
        protected double GetPracownicyNiepelnosprawni(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyDisabledEmployee]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);

        /// <summary>
        /// Wartosci wazone czasem trwania pracy uwzgledniajacych pracownikow spelniajacych czynnosci inwalidzkie dla pracownikow.
        /// </summary>
        /// <param name="date">Data, na ktora nalezy wyliczyc raport</param>
        /// <param name="method">Metoda liczenia</param>
        /// <param name="empIds">Identyfikator pracownika</param>
        /// <param name="token">token</param>
        /// <returns></returns>
        protected List<ITabResult> GetPracownicyNiepelnosprawniDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
            => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D4_EmployeeDisabledEmployee]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, empIds, method, true, token: token);


        /// <summary>
        /// Wartosci wazone czasem trwania pracy uwzgledniajacych pracownice spelniajace czynnosci inwalidzkie
        /// </summary>
        /// <param name="date">Data, na ktora nalezy wyliczyc raport</param>
        /// <param name="method">Metoda liczenia</param>
        /// <param name="token">token</param>
        /// <returns></returns>
        protected double GetPracownicyNiepelnosprawniKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
            => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D4_CompanyDisabledEmployeeWomen]",
                new DateTime(date.Year, 12, 31), GUSCalculatePeriod.HalfYear, method, true, token: token), MidpointRounding.AwayFromZero);
    }
}
