/*
 * Supplies the figures for the Z06 report's leavers and working-time-change rows by calling [KD]
 * stored procedures and shaping their results. Most figures come in pairs: a company-level method
 * returns one number rounded to a whole value, and a per-employee method returns the ITabResult
 * rows for given employee ids. Each per-employee method calls the procedure whose name has
 * Employees where the company one has Company. The termination and leave figures go through
 * repCommon with the OneYearBefore period and the caller's averaging method. The working-time
 * changes call procedureManager directly with only the date, so any time window for them is set
 * inside the procedures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.GUS.Interfaces.Enums;
using System.Threading;
using System.Data.SqlClient;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public partial class Z06Report : IZ06Report
    {
        /// <summary>
        /// Passes the employee ids, the OneYearBefore period and the averaging method to repCommon
        /// and returns its list unchanged, so row order and an empty result depend on the procedure
        /// and repCommon.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuPorozumienieStronDlaPracownika(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {

            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractDueToAgreement]", date, GUSCalculatePeriod.OneYearBefore, empIds, method, true, null, token);
        }

        /// <summary>
        /// Math.Round with AwayFromZero turns a fractional result such as 2.5 into 3 and 3.5 into
        /// 4, where the default banker's rounding would give 2 and 4.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuPorozumienieStronKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(repCommon.ExecuteCompanyProcedure(
                                            "[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractDueToAgreementWomen]",
                                            date,
                                            GUSCalculatePeriod.OneYearBefore,
                                            method,
                                            true,
                                            null,
                                            token
                                        ), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Uses the same period, method and fixed true/null arguments as the Women company call,
        /// differing only by the employee list; keep the two calls matched when either changes.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuPorozumienieStronKobietyDlaPracownika(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {

            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractDueToAgreementWomen]", date, GUSCalculatePeriod.OneYearBefore, empIds, method, true, null, token);
        }

        /// <summary>
        /// Unlike the working-time methods below, this code maps no null result to 0, so how an
        /// empty outcome is handled rests with repCommon.ExecuteCompanyProcedure.
        /// </summary>
        protected double GetRozpoczecieUrlopuWychowawczegoWCiaguRoku(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(repCommon.ExecuteCompanyProcedure(
                                           "[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractWhoReceivedParentalLeave]",
                                           date,
                                           GUSCalculatePeriod.OneYearBefore,
                                           method,
                                           true,
                                           null,
                                           token
                                       ), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Per-employee rows for the parental-leave termination procedure, built from the same
        /// arguments as the company call plus the id list.
        /// </summary>
        protected List<ITabResult> GetRozpoczecieUrlopuWychowawczegoWCiaguRokuDlaPracownika(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {

            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractWhoReceivedParentalLeave]", date, GUSCalculatePeriod.OneYearBefore, empIds, method, true, null, token);
        }

        /// <summary>
        /// Women variant of the parental-leave company figure, rounded half away from zero like the
        /// others.
        /// </summary>
        protected double GetRozpoczecieUrlopuWychowawczegoWCiaguRokuKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(repCommon.ExecuteCompanyProcedure(
                                           "[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractWhoReceivedParentalLeaveWomen]",
                                           date,
                                           GUSCalculatePeriod.OneYearBefore,
                                           method,
                                           true,
                                           null,
                                           token
                                    ), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Rows for the listed employees from the Women parental-leave procedure; rows for ids the
        /// procedure does not match are decided by the procedure, not here.
        /// </summary>
        protected List<ITabResult> GetRozpoczecieUrlopuWychowawczegoWCiaguRokuKobietyDlaPracownika(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {

            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractWhoReceivedParentalLeaveWomen]", date, GUSCalculatePeriod.OneYearBefore, empIds, method, true, null, token);
        }
        /// <summary>
        /// Company figure for terminations by contract expiry, with the same period and fixed
        /// arguments as the other repCommon calls in this file.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuKoniecUmowy(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(repCommon.ExecuteCompanyProcedure(
                                            "[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractDueToExpiration]",
                                            date,
                                            GUSCalculatePeriod.OneYearBefore,
                                            method,
                                            true,
                                            null,
                                            token
                                        ), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Employee-level breakdown matching the expiry company figure above.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuKoniecUmowyDlaPracownika(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {

            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractDueToExpiration]", date, GUSCalculatePeriod.OneYearBefore, empIds, method, true, null, token);
        }

        /// <summary>
        /// Women variant of the expiry figure; 0.5 rounds to 1 here, not 0.
        /// </summary>
        protected double GetZwolnieniWCiaguRokuKoniecUmowyKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(repCommon.ExecuteCompanyProcedure(
                                            "[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractDueToExpirationWomen]",
                                            date,
                                            GUSCalculatePeriod.OneYearBefore,
                                            method,
                                            true,
                                            null,
                                            token
                                        ), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Per-employee rows for the Women expiry procedure.
        /// </summary>
        protected List<ITabResult> GetZwolnieniWCiaguRokuKoniecUmowyKobietyDlaPracownika(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {

            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractDueToExpirationWomen]", date, GUSCalculatePeriod.OneYearBefore, empIds, method, true, null, token);
        }

        /// <summary>
        /// Company figure from the unpaid-holiday termination procedure, rounded half away from
        /// zero.
        /// </summary>
        protected double GetZwolnieniUrlopuBezplatnyWCiaguRoku(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(repCommon.ExecuteCompanyProcedure(
                                            "[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractWhoReceivedUnpaidHoliday]",
                                            date,
                                            GUSCalculatePeriod.OneYearBefore,
                                            method, true,
                                            null,
                                            token
                                        ), MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Employee rows for the unpaid-holiday procedure, using the same arguments as its company
        /// call.
        /// </summary>
        protected List<ITabResult> GetZwolnieniUrlopuBezplatnyWCiaguRokuDlaPracownika(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {

            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractWhoReceivedUnpaidHoliday]", date, GUSCalculatePeriod.OneYearBefore, empIds, method, true, null, token);
        }

        /// <summary>
        /// Women variant of the unpaid-holiday company figure.
        /// </summary>
        protected double GetZwolnieniUrlopuBezplatnyWCiaguRokuKobiety(DateTime date, AverageCalcMethod method, CancellationToken? token)
        {
            return Math.Round(repCommon.ExecuteCompanyProcedure(
                                            "[KD].[kd_GUS_POS_Z06_D5_CompanyTerminationContractWhoReceivedUnpaidHolidayWomen]",
                                            date,
                                            GUSCalculatePeriod.OneYearBefore,
                                            method, true,
                                            null,
                                            token
                                        ), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Per-employee rows for the Women unpaid-holiday procedure, the last of the
        /// repCommon-based pairs.
        /// </summary>
        protected List<ITabResult> GetZwolnieniUrlopuBezplatnyWCiaguRokuKobietyDlaPracownika(DateTime date, AverageCalcMethod method, List<int> empIds, CancellationToken? token)
        {

            return repCommon.ExecuteCompanyProcedureForEmployees("[KD].[kd_GUS_POS_Z06_D5_EmployeesTerminationContractWhoReceivedUnpaidHolidayWomen]", date, GUSCalculatePeriod.OneYearBefore, empIds, method, true, null, token);
        }

        /// <summary>
        /// Takes no averaging method and passes no period; the procedure receives only a parameter
        /// named date, so whatever window applies is chosen inside it.
        /// </summary>
        protected double GetZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelny(DateTime date, CancellationToken? token)
        {
            var temp = procedureManager.RunProcedureWithSingleResult<double?>("[KD].[kd_GUS_POS_Z06_D5_CompanyEmployedOnFull]",
                  new List<SqlParameter>() {
                        new SqlParameter("date",date)
                   }.ToArray(),
                   token
               );

            // A missing value (HasValue false) becomes 0, so the caller gets a number instead of
            // the InvalidOperationException that reading Value would throw.
            if (!temp.HasValue) return 0;


            // Rounded half away from zero, so 4.5 gives 5 rather than the 4 of default rounding.
            return Math.Round(temp.Value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Per-employee rows for the part-time to full-time change procedure, fetched straight
        /// through procedureManager.
        /// </summary>
        protected List<ITabResult> GetZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyDlaPracownika(DateTime date, List<int> empIds, CancellationToken? token)
        {
            // The ids go in as one table parameter built by repCommon.GetTableParameter, followed
            // by the date; the company versions send only the date.
            var temp = procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_Z06_D5_EmployeesEmployedOnFull]",
                  new List<SqlParameter>() {
                        repCommon.GetTableParameter(empIds),
                        new SqlParameter("date",date)
                   }.ToArray(),
                   token
               );

            // List<TabResult> cannot be returned as List<ITabResult> because List<T> is not
            // covariant, so each element is cast and a new list built; an empty result gives an
            // empty list.
            return temp.Select(e => { return (ITabResult)e; }).ToList();
        }

        /// <summary>
        /// OnlyWomen variant of the full-time change count, with the same single date parameter.
        /// </summary>
        protected double GetZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobiety(DateTime date, CancellationToken? token)
        {
            var temp = procedureManager.RunProcedureWithSingleResult<double?>("[KD].[kd_GUS_POS_Z06_D5_CompanyEmployedOnFullOnlyWomen]",
                  new List<SqlParameter>() {
                        new SqlParameter("date",date)
                   }.ToArray(),
                   token
               );

            // A null scalar maps to 0 here as in the other working-time methods.
            if (!temp.HasValue) return 0;


            return Math.Round(temp.Value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Per-employee rows for the OnlyWomen full-time procedure; the id table parameter comes
        /// first, as in the other employee-level calls.
        /// </summary>
        protected List<ITabResult> GetZatrudnieniZmieniliWCiaguRokuEtatNiepelnyNaPelnyKobietyDlaPracownika(DateTime date, List<int> empIds, CancellationToken? token)
        {
            var temp = procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_Z06_D5_EmployeesEmployedOnFullOnlyWomen]",
                  new List<SqlParameter>() {
                        repCommon.GetTableParameter(empIds),
                        new SqlParameter("date",date)
                   }.ToArray(),
                   token
               );

            return temp.Select(e => { return (ITabResult)e; }).ToList();
        }

        /// <summary>
        /// Company count for the full-time to part-time change, using the same null-to-zero and
        /// rounding steps as the part-time to full-time method.
        /// </summary>
        protected double GetZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelny(DateTime date, CancellationToken? token)
        {
            var temp = procedureManager.RunProcedureWithSingleResult<double?>("[KD].[kd_GUS_POS_Z06_D5_CompanyEmployedOnHalf]",
                  new List<SqlParameter>() {
                        new SqlParameter("date",date)
                   }.ToArray(),
                   token
               );

            if (!temp.HasValue) return 0;


            return Math.Round(temp.Value, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Per-employee rows for the part-time change procedure, with the id table parameter
        /// followed by the date.
        /// </summary>
        protected List<ITabResult> GetZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyDlaPracownika(DateTime date, List<int> empIds, CancellationToken? token)
        {
            var temp = procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_Z06_D5_EmployeesEmployedOnHalf]",
                  new List<SqlParameter>() {
                        repCommon.GetTableParameter(empIds),
                        new SqlParameter("date",date)
                   }.ToArray(),
                   token
               );

            return temp.Select(e => { return (ITabResult)e; }).ToList();
        }

        /// <summary>
        /// OnlyWomen variant of the part-time change count; a missing value yields 0.
        /// </summary>
        protected double GetZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobiety(DateTime date, CancellationToken? token)
        {
            var temp = procedureManager.RunProcedureWithSingleResult<double?>("[KD].[kd_GUS_POS_Z06_D5_CompanyEmployedOnHalfOnlyWomen]",
                  new List<SqlParameter>() {
                        new SqlParameter("date",date)
                   }.ToArray(),
                   token
               );

            if (!temp.HasValue) return 0;


            return Math.Round(temp.Value, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Per-employee rows for the OnlyWomen part-time change procedure.
        /// </summary>
        protected List<ITabResult> GetZatrudnieniZmieniliWCiaguRokuEtatPelnyNaNiepelnyKobietyDlaPracownika(DateTime date, List<int> empIds, CancellationToken? token)
        {
            var temp = procedureManager.RunProcedure<TabResult>("[KD].[kd_GUS_POS_Z06_D5_EmployeesEmployedOnHalfOnlyWomen]",
                  new List<SqlParameter>() {
                        repCommon.GetTableParameter(empIds),
                        new SqlParameter("date",date)
                   }.ToArray(),
                   token
               );

            // Each TabResult is cast to ITabResult so the return type matches the other
            // per-employee methods.
            return temp.Select(e => { return (ITabResult)e; }).ToList();
        }
    }
}
