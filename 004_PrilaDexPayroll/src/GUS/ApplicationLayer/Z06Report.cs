using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using Microsoft.Practices.Unity;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces;


namespace PrilaDex.Payroll.GUS.ApplicationLayer
{    
    public partial class Z06Report : IZ06Report
    {
        private IUnityContainer container;
        private IStoredProcedureParallelManager procedureManager;
        private IReportCommon repCommon;


        private Z06MinimumWages minimalnewynagrodzenie;



        /// <summary>
        /// Dependencies are resolved once at construction, so registrations made in the container
        /// afterwards are not picked up by this instance.
        /// </summary>
        public Z06Report(IUnityContainer container)
        {

            this.container = container;
            this.procedureManager = container.Resolve<IStoredProcedureParallelManager>();
            this.repCommon = container.Resolve<IReportCommon>();



            // The minimum-wage helper is given this report's procedure manager and shared report
            // helper, so both use the same resolved instances.
            this.minimalnewynagrodzenie = new Z06MinimumWages();
            this.minimalnewynagrodzenie.procedureManager = procedureManager;
            this.minimalnewynagrodzenie.repCommon = repCommon;

        }

        /*DZIAŁ 1 Z-06*/

        /// <summary>
        /// U-04
        /// Średnioroczna liczba pracowników w locie
        /// </summary>
        public double GetPrzecietnaLiczbaZatrudnionychOgolem(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.GetCompanyYearAverageEmployment(date, method, token), 1, MidpointRounding.AwayFromZero);
        public List<ITabResult> GetPrzecietnaLiczbaZatrudnionychOgolemDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token) => repCommon.GetEmployeesYearAverageEmployment(date, method, empIds, token);

        /// <summary>
        /// c.d.
        /// Płace brutto wypłacone w okresie styczeń - grudzień.
        /// </summary>
        public double GetWynagrodzenieBruttoOgolem(DateTime date, CancellationToken? token) => Math.Round(repCommon.GetGrossWagesFromYearBeginningForCompany(date, token), 1, MidpointRounding.AwayFromZero);
        public List<ITabResult> GetWynagrodzenieBruttoOgolemDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token) => repCommon.GetGrossWagesFromYearBeginningForEmployees(date, empIds, token);

        /// <summary>
        /// a.
        /// Osoby uczące się u pracodawcy na podstawie umów o pracę zamieszkałe na stałe na terenie Polski
        /// </summary>
        protected double GetOsobyUczaceSie(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            // The "arithmetic" parameter is 1 only for the sumy averaging method and 0 for every
            // other method, so a newly added AverageCalcMethod value is treated like the non-sumy
            // branch. The method is also passed through, and the count is rounded to one decimal,
            // for example 12.45 becomes 12.5 with AwayFromZero.
            return Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D1_CompanyLearningWorkers]", date, GUSCalculatePeriod.Year, method, false, new List<SqlParameter> {
                new SqlParameter("arithmetic",method==AverageCalcMethod.sumy?1:0)
            }, token), 1, MidpointRounding.AwayFromZero);
        }

        protected List<ITabResult> GetOsobyUczaceSieDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            // The per-employee values are returned unrounded, so summing them can differ slightly
            // from the company figure, which is rounded once to one decimal.
            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D1_LearningWorkers]", date, GUSCalculatePeriod.Year, empIds, method, false, new List<SqlParameter> {
                new SqlParameter("arithmetic",method==AverageCalcMethod.sumy?1:0)
            }, token);
        }

        /// <summary>
        /// b.
        /// Wynagrodzenie osobowe i przychody pozapłacowe
        /// </summary>
        public double GetOsobyUczaceSieWynagrodzenie(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D1_CompanyLearningWorkersSalary]", date, GUSCalculatePeriod.Month, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        public List<ITabResult> GetOsobyUczaceSieWynagrodzenieDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            // Money is divided by 1000 here to match the company figure's scale, for example
            // 15,250.00 becomes 15.25. Unlike the company method, the per-employee values are not
            // rounded.
            var retVal = repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D1_LearningWorkersSalary]", date, GUSCalculatePeriod.Month, empIds, token: token);
            // The loop changes the list's items in place, so any other holder of the same item
            // objects also sees the scaled values.
            retVal.ForEach(t => t.Value = t.Value / 1000D);
            return retVal;
        }

        /// <summary>
        /// c.d.
        /// Składki na ubezpieczenie emerytalne, rentowe i chorobowe w pełnej wysokości przypadające na podmiot (bez względu na to, czy podmiot obowiązane do składek podlega ubezpieczeniom w pełnym zakresie, czy też w ograniczonym zakresie lub w ogóle nie podlega ubezpieczeniu zdrowotnemu) oraz ubezpieczonego (bez względu na to, czy podlega ubezpieczeniu zdrowotnemu) zapłacone w okresie styczeń - grudzień.
        /// </summary>
        public double GetSkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe(DateTime date, CancellationToken? token)
        {
            // A null result means the procedure returned nothing for the year; it is reported as 0
            // rather than raised, so a missing figure is indistinguishable from a true zero.
            var result = repCommon.GetGrossWagesForFeesFromYearBeginningForCompany(date, token);
            if (!result.HasValue)
                return 0;

            return Math.Round(result.Value, 1, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// The per-employee contributions come back as the helper returns them; a null company
        /// result does not guard this list.
        /// </summary>
        public List<ITabResult> GetSkladkiNaUbezpieczeniaEmerytalneRentoweChoroboweDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token) => repCommon.GetGrossWagesForFeesFromYearBeginningForEmployees(date, empIds, token);
        /// <summary>
        /// C.1
        /// Liczba pracowników, którzy nie uzyskali wynagrodzenia za pracę w pełnym wymiarze czasu pracy wynikającym z przepisów o minimalnym wynagrodzeniu za pracę, łącznie z liczbą pracowników uczących się.
        /// </summary>
        protected int GetLiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRoku(DateTime date, CancellationToken? token)
        {
            // The fractional part of the company value is truncated, not rounded, by this cast,
            // for example 4.9 becomes 4.
            return (int)minimalnewynagrodzenie.GetDatMinimumWagesForCompany(date, token);
        }

        protected List<ITabResult> GetLiczbaPracownikowPonizejMinimalnegoWynagrodzeniaNaKoniecRokuDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token)
        {
            // Per-employee results are passed back as the helper returns them, without any cast or
            // rounding.
            return minimalnewynagrodzenie.GetDatMinimumWagesForEmployess(date, empIds, token);
        }

        /*DZIAŁ 2 Z-06*/

        /// <summary>
        /// a.
        /// Wynagrodzenie osobowe i przychody pozapłacowe
        /// </summary>
        protected double GetWynagrodzenieOsobowe(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D2_CompanySalary]", date, GUSCalculatePeriod.Month, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        /// <summary>
        /// No division by 1000 is applied here, although the company figure for the same section is
        /// divided, so these per-employee values are on a different scale from the company total.
        /// The same holds for the other per-employee salary, overtime pay, additional wage,
        /// contract and fee methods below.
        /// </summary>
        protected List<ITabResult> GetWynagrodzenieOsoboweDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token) => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D2_EmployeeSalary]", date, GUSCalculatePeriod.Month, empIds, token: token);

        /// <summary>
        /// Suma wierszy wykazu wynagrodzeń wypłaconych w miesiącu raportowanym oraz zaliczek na nie, w poz. 01 "Wynagrodzenie za nadgodziny (bez narzutów)".
        /// </summary>
        protected double GetWynagrodzenieOsoboweZaNadgodziny(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D2_CompanySalaryOvertime]", date, GUSCalculatePeriod.Month, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        protected List<ITabResult> GetWynagrodzenieOsoboweZaNadgodzinyDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token) => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D2_EmployeesSalaryOvertime]", date, GUSCalculatePeriod.Month, empIds, token: token);

        /// <summary>
        /// Do poz. a) 02 "Wynagrodzenie osobowe bez poz. 01 oraz innych przychodów do wynagrodzeń i zaliczkę na poczet tych przychodów" zaliczono wynagrodzenie pracowników, z którymi umowa o pracę została rozwiązana, jeżeli wypłata (nawet w kolejnych miesiącach) nastąpi z tego samego źródła wydatków co dotychczas w podmiocie.
        /// </summary>
        protected double GetWynagrodzenieOsobowePracownikObcy(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D2_CompanySalaryRealesedEmployees]", date, GUSCalculatePeriod.Month, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        protected List<ITabResult> GetWynagrodzenieOsobowePracownikObcyDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token) => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D2_EmployeeSalaryRealesedEmployees]", date, GUSCalculatePeriod.Month, empIds, token: token);

        /// <summary>
        /// b.
        /// Wynagrodzenie roczne dodatkowe w budżetówce
        /// </summary>
        public double GetWynagrodzenieRoczneDodatkoweWBudzetowce(DateTime date, CancellationToken? token) => Math.Round(repCommon.GetGrossWagesAdditionalFromYearBeginningForCompany(date, token), 1, MidpointRounding.AwayFromZero);
        public List<ITabResult> GetWynagrodzenieRoczneDodatkoweWBudzetowceDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token) => repCommon.GetGrossWagesAdditionalFromYearBeginningForEmployees(date, empIds, token);

        /// <summary>
        /// Do poz. b) 02 "Wynagrodzenie roczne dodatkowe" zaliczono rocznie wypłacone "trzynastki" i nagrody roczne albo ich zaliczki wypłacane w przypadkach uzasadnionych ich charakterem. 
        /// </summary>
        public double GetWynagrodzenieRoczneDodatkoweWBudzetowceObcy(DateTime date, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D2_GrossWagesAdditionalPerMonthForCompanyEnemy]", date, GUSCalculatePeriod.Month, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        public List<ITabResult> GetWynagrodzenieRoczneDodatkoweWBudzetowceObcyDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token) => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D2_GrossWagesAdditionalPerMonthForEmployeesEnemy]", date, GUSCalculatePeriod.Month, empIds, token: token);

        /// <summary>
        ///  c.c.d.
        /// Wynagrodzenia wypłacone z umów cywilnoprawnych (tzw. umowy zlecenia lub o dzieło) podlegających
        /// obowiązkowo ubezpieczeniom emerytalnemu, rentowemu i chorobowemu.
        /// </summary>
        protected double GetWynagrodzenieZUmowyZleceniaLubUmowyODzielo(DateTime date, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D2_CompanyContractWorkSalary]", date, GUSCalculatePeriod.Month, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        protected List<ITabResult> GetWynagrodzenieZUmowyZleceniaLubUmowyODzieloDlaPracownikow(DateTime date, List<int> empIds, CancellationToken? token) => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D2_EmployeesContractWorkSalary]", date, GUSCalculatePeriod.Month, empIds, token: token);

        /// <summary>
        /// c.c.d.
        /// Honoraria.
        /// </summary>
        protected double GetHonoraria(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D2_CompanyHonorariaSalary]", date, GUSCalculatePeriod.Month, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        /// <summary>
        /// This is the only per-employee fee method that passes the averaging method to the
        /// procedure; the company figure does not.
        /// </summary>
        protected List<ITabResult> GetHonorariaDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token) => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D2_EmployeesHonorariaSalary]", date, GUSCalculatePeriod.Month, empIds, method, token: token);

        /// <summary>
        /// c.c.d.w.
        /// Wynikające z umowy o pracę.
        /// </summary>
        protected double GetHonorariaWynikajaceZUmowyOPrace(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D2_CompanyHonorariaEmploymentSalary]", date, GUSCalculatePeriod.Month, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        protected List<ITabResult> GetHonorariaWynikajaceZUmowyOPraceDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token) => repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D2_EmployeesHonorariaEmploymentSalary]", date, GUSCalculatePeriod.Month, empIds, token: token);

        /*DZIAŁ 3 Z-06*/

        /// <summary>
        /// a.
        /// Czas faktycznie przepracowany
        /// </summary>
        protected double GetCzasFaktyczniePrzepracowanyOgolem(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            var retVal= repCommon.GetCompanyTimeActuallyWorked(date, method, token);
            // A null result is reported as 0 hours rather than an error, so an empty year shows as
            // zero time worked.
            if (!retVal.HasValue)
                return 0;

            return Math.Round(retVal.Value, 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Per-employee time worked is returned unrounded and without the null-to-zero handling of
        /// the company figure.
        /// </summary>
        protected List<ITabResult> GetCzasFaktyczniePrzepracowanyOgolemDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token) => repCommon.GetEmployeesTimeActuallyWorked(date, method, empIds, token);

        /// <summary>
        /// Z tego liczba przepracowanych godzin nadliczbowych
        /// </summary>
        protected double GetCzasFaktyczniePrzepracowanyGodzinyNadliczbowe(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D3_CompanyTimeActuallyWorkedOvertime]", date, GUSCalculatePeriod.Month, method, token: token) / 1000D, 1, MidpointRounding.AwayFromZero);
        protected List<ITabResult> GetCzasFaktyczniePrzepracowanyGodzinyNadliczboweDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            var retVal = repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D3_EmployeesTimeActuallyWorkedOvertime]", date, GUSCalculatePeriod.Month, empIds, method, token: token);
            retVal.ForEach(t => t.Value = t.Value / 1000D);

            return retVal;
        }

        /// <summary>
        /// b.
        /// Czas nieprzepracowany ogółem
        /// Do czasu nieprzepracowanego zaliczono rzeczywiste godziny faktycznie nieprzepracowane w ramach wszystkich przerw w realizacji zadań zawodowych określonych odrębnymi przepisami lub zwyczajowo przyjętych w podmiecie, które zostały opłacone pełnym wynagrodzeniem lub wynagrodzeniem obniżonym bądź określonym dniówką.
        /// Nie objęto natomiast dniówki pracowników wykonujących pracę sezonową, dorywczą i inną, z którymi zawarto umowy cywilnoprawne, oraz wynagrodzenia członków rodzin pracujących w podmiotach nieobjętych statystyką pracy.
        /// </summary>
        protected double GetCzasNieprzepracowanyOgolem(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D3_CompanyTimeNotWorked]", date, GUSCalculatePeriod.FromYearBeginning, null, false, new List<SqlParameter> {
                new SqlParameter("arithmetic",method==AverageCalcMethod.sumy?1:0)
            }, token) / 1000D, 1, MidpointRounding.AwayFromZero);
        protected List<ITabResult> GetCzasNieprzepracowanyOgolemDlaPracownikow(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {
            // The period and flag handling matches the company figure, and the result is scaled by
            // 1000 without rounding.
            var retVal= repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D3_EmployeesTimeNotWorked]", date, GUSCalculatePeriod.FromYearBeginning, empIds, null, false, new List<SqlParameter> {
                new SqlParameter("arithmetic",method==AverageCalcMethod.sumy?1:0)
            }, token);
            retVal.ForEach(t => t.Value = t.Value / 1000D);
            return retVal;
        }

        /// <summary>
        /// Z tego czas godzin nieprzepracowanych oplcacony tylko przez firme
        /// Do czasu nieprzepracowanego zaliczono rzeczywiste godziny faktycznie nieprzepracowane w ramach wszystkich przerw w realizacji zadań zawodowych określonych odrębnymi przepisami lub zwyczajowo przyjętych w podmiecie, które zostały opłacone pełnym wynagrodzeniem lub wynagrodzeniem obniżonym bądź określonym dniówką.
        /// Nie objęto natomiast dniówki pracowników wykonujących pracę sezonową, dorywczą i inną, z którymi zawarto umowy cywilnoprawne, oraz wynagrodzenia członków rodzin pracujących w podmiotach nieobjętych statystyką pracy.
        /// </summary>
        protected double GetCzasNieprzepracowanyOplacanyTylkoPrzezZakladPracy(DateTime date, AverageCalcMethod method, CancellationToken? token) => Math.Round(repCommon.ExecuteCompanyProcedure("[KD].[kd_GUS_POS_Z06_D3_CompanyPayedTimeNotWorked]", date, GUSCalculatePeriod.FromYearBeginning, null, false, new List<SqlParameter> {
                new SqlParameter("arithmetic",method==AverageCalcMethod.sumy?1:0)
            }, token) / 1000D, 1, MidpointRounding.AwayFromZero);
    }
}
