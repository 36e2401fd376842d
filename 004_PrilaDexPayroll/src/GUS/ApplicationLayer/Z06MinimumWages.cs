/*
 * Decides, for month 12 of the given date's year, which employees count as paid at the minimum
 * wage, and reports either their count or a 0/1 flag per employee. CalculateData loads one row per
 * employee. For rows already marked as candidates, it counts working days from the holiday list,
 * sums worked hours and days over one procedure call per day, and sets czyminimalne to 1 or 0 by
 * comparing pay with the minimum. Results stay in dataEmployess, with DateCalculated as the cache
 * key. procedureManager and repCommon start null and must be assigned before any public method is
 * called.
 */
using PrilaDex.Payroll.GUS.BusinessLayer;
using PrilaDex.Payroll.GUS.Interfaces;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;

namespace PrilaDex.Payroll.GUS.ApplicationLayer
{
    public class Z06MinimumWages
    {
        //Dla każdego dnia miesiąca grudnia robimy wyliczenia

        Dictionary<int, DataForEmployes> dataEmployess;
        DataForFirm daneGlobalne;
        DateTime DateCalculated;
        public IStoredProcedureParallelManager procedureManager;
        public IReportCommon repCommon;

        /// <summary>
        /// Leaves both services null; callers assign the public fields afterwards.
        /// </summary>
        public Z06MinimumWages()
        {
            DateCalculated = DateTime.MinValue;
            dataEmployess = null;
            daneGlobalne = null;

            procedureManager = null;
            repCommon = null;
        }


        /// <summary>
        /// Odpali procedurę z danymi dla listy pracowników, zwraca ile czasu pracowali danego dnia
        /// </summary>
        private List<DayWorkData> WyliczCzasNaDzien(DateTime date, List<int> empId, CancellationToken? token)
        {
            // Called once per day with the whole candidate id list as a table parameter built by
            // repCommon; it returns per-employee rows for that single day.
            return procedureManager.RunProcedure<DayWorkData>("[kd].[kd_GUS_POS_Z06_D1_MinimumWagesTimeAndDayWork]", new SqlParameter[] { new SqlParameter("date", date), repCommon.GetTableParameter(empId) }, token);
        }

        /// <summary>
        /// Rebuilds daneGlobalne and dataEmployess from scratch on every call, and records date in
        /// DateCalculated at the end even when there are no candidates.
        /// </summary>
        private void CalculateData(DateTime date, CancellationToken? token)
        {
            daneGlobalne = new DataForFirm();
            List<SqlParameter> sqlParams = new List<SqlParameter>() { new SqlParameter("date", date) };
            List<MinimalForEmployeeResult> rList = procedureManager.RunProcedure<MinimalForEmployeeResult>("[KD].[kd_GUS_POS_Z06_D1_MinimumWages]", sqlParams.ToArray(), token);

            List<MinimalForEmployeeResult> data = rList.Select(e => e).ToList();

            List<int> empId = new List<int>();
            dataEmployess = new Dictionary<int, DataForEmployes>();
            //Najpierw wszystko co nie jest minimalne i nie kwalifikuje się ma od razu Zero
            foreach (MinimalForEmployeeResult res in data)
            {
                // Employees are keyed by Id, so a duplicate Id in the procedure result makes Add
                // throw. Every row is kept, but only rows with a nonzero czyminimalne go on to the
                // per-day check.
                dataEmployess.Add(res.Id, new DataForEmployes(res));
                if (res.czyminimalne != 0)
                    empId.Add(res.Id);
            }
            if (empId.Count > 0)
            {
                //Potrzebne są dane na temat wolnych dni w pracowników i czasu pracy pracownika

                List<SqlParameter> sqlParamHolidays = new List<SqlParameter>() { new SqlParameter("date", date) };
                List<DayHoliday> rHolidays = procedureManager.RunProcedure<DayHoliday>("[KD].[kd_GUS_Get_Holiday_Days]", sqlParamHolidays.ToArray(), token);
                List<DayHoliday> holidays = rHolidays.Select(e => e).ToList();

                // Fills DayWork and the other day counts that normalTime and the lost-time formula
                // below depend on.
                daneGlobalne.GetDayOfHolidayForFirm(date, holidays);

                // Wyliczamy dla każdego dnia grudnia dane czas pracy pracownika
                DateTime firstDay = new DateTime(date.Year, 12, 1);
                DateTime lastDay = new DateTime(date.Year, 12, 31);
                DateTime ob = firstDay;

                Dictionary<int, DayWorkDataCalulate> dayWorkDataEmpl = new Dictionary<int, DayWorkDataCalulate>();
                foreach (int id in empId)
                {
                    dayWorkDataEmpl.Add(id, new DayWorkDataCalulate());
                }

                // Issues 31 procedure calls, one for each day from the 1st to the 31st of month
                // 12; a null result for a day adds nothing.
                while (ob <= lastDay)
                {
                    List<DayWorkData> res = WyliczCzasNaDzien(ob, empId, token);
                    if (res != null)
                    {
                        foreach (DayWorkData el in res)
                        {
                            // A returned empId that is not in the candidate list throws
                            // KeyNotFoundException here.
                            dayWorkDataEmpl[el.empId].Add(el);
                        }
                    }
                    ob = ob.AddDays(1);
                }


                foreach (int key in empId)
                {
                    DataForEmployes dateForEmpl = dataEmployess[key];
                    DayWorkDataCalulate dayWO = dayWorkDataEmpl[key];

                    if ((dateForEmpl == null) || (dayWO == null))
                    {
                        throw new Exception("Cos poszło nie tak ");
                    }
                    // A zero daily norm clears the flag before normalTime is computed, so no
                    // division by a zero norm follows.
                    if (dateForEmpl.Dobowa == 0)
                    {
                        dateForEmpl.czyminimalne = 0;
                        continue;
                    }

                    //Nominalny czas pracy w grudniu
                    double normalTime = daneGlobalne.DayWork * dateForEmpl.Dobowa;
                    //Czas faktycznie przepracowany
                    double timeAll = dayWO.czas_pracy;
                    //Minimalne w godzinach - wynagrodzenie godzinowe
                    double minimumSalaryHour = Math.Round(dateForEmpl.Minimalne / normalTime, 2, MidpointRounding.AwayFromZero);

                    // Worked example: DayWork 20 and Dobowa 8 give normalTime 160, and Minimalne
                    // 4000 gives minimumSalaryHour 25.00. Value 3600 over timeAll 160 gives
                    // salaryHour 22.50, so the shortfall below is 2.50, and 2.50 × 160 = 400 > 0
                    // sets the flag to 1.
                    double IloscDniPracy = dayWO.dni_pracy;

                    //Ilość czasu jaką trzeba by przepracować aby uzyskać ustaloną kwotę minimalnego wynagrodzenia odniesioną do jednego dnia roboczego

                    double czas_jaki_nalezalo_by_przepracowac = 0;

                    //Obliczenia 

                    if ((minimumSalaryHour == 0) || (timeAll == 0) || (dateForEmpl.Value == 0))
                    {
                        // A zero minimum rate, zero worked hours or zero paid Value leaves the
                        // shortfall at 0. A zero Value still reaches the second check below, where
                        // wyplacone_minimum is then 0.
                        czas_jaki_nalezalo_by_przepracowac = 0;
                    }
                    else
                    {
                        //Wynagrodzenie godzinowe
                        double salaryHour = Math.Round(dateForEmpl.Value / timeAll, 2, MidpointRounding.AwayFromZero);

                        // The variable holds a difference in hourly rates, not hours. It is
                        // positive only when hourly pay is below the minimum rate, and equal rates
                        // give 0.
                        if (salaryHour <= minimumSalaryHour)
                            czas_jaki_nalezalo_by_przepracowac = Math.Round(minimumSalaryHour - salaryHour, 2, MidpointRounding.AwayFromZero);
                        else
                            czas_jaki_nalezalo_by_przepracowac = 0;
                    }
                    //Jeżeli wypłacone wynagrodzenie, jest wyższe niż minimum to nie trzeba nic przepracować
                    if ((minimumSalaryHour == 0) || (timeAll == 0))
                    {
                        // Without a minimum rate or worked hours no comparison is possible, so the
                        // employee is not counted.
                        dateForEmpl.czyminimalne = 0;

                    }
                    else
                    {

                        // Hours short of the scaled norm DayWork × Dobowa × Wymiar, clamped to 0
                        // when the employee worked more than that.
                        double utrata_czasu_pracy_wobec_wymiaru = daneGlobalne.DayWork * dateForEmpl.Dobowa * dateForEmpl.Wymiar - timeAll;
                        if (utrata_czasu_pracy_wobec_wymiaru < 0)
                            utrata_czasu_pracy_wobec_wymiaru = 0;

                        // Minimum pay reduced for days not worked and hours lost. For example,
                        // Wymiar 1, DayWork 20, Dobowa 8, dni_pracy 18 and timeAll 150 give lost
                        // time 10, and 4000 − 25 × ((20 − 18) × 8 + 10) = 3350.
                        double salaryMinimumHourForEmpl = Math.Round(dateForEmpl.Minimalne * dateForEmpl.Wymiar - minimumSalaryHour * ((daneGlobalne.DayWork - IloscDniPracy) * dateForEmpl.Dobowa + utrata_czasu_pracy_wobec_wymiaru), 2, MidpointRounding.AwayFromZero);

                        //Wyplacone minimum, wypłacone za godziny jezeli ile powinien przepracować razy cała ta wypłata jest mniejsza niż to, co powinien mieć jezeli przepracuje to czego brakowało
                        double wyplacone_minimum = Math.Round(czas_jaki_nalezalo_by_przepracowac * timeAll, 2, MidpointRounding.AwayFromZero) + dateForEmpl.Value;


                        // The employee is counted when the hourly rate falls short or the paid
                        // amount does not exceed the reduced minimum. Continuing the example,
                        // Value 4000 gives salaryHour 26.67, no shortfall, and 4000 > 3350, so the
                        // flag becomes 0.
                        if ((czas_jaki_nalezalo_by_przepracowac * timeAll > 0) || (wyplacone_minimum <= salaryMinimumHourForEmpl))
                        {
                            dateForEmpl.czyminimalne = 1;
                        }
                        else
                        {
                            dateForEmpl.czyminimalne = 0;
                        }
                    }
                }
            }
            DateCalculated = date;
        }

        /// <summary>
        /// Always recalculates, even for an already cached date, and returns the number of
        /// employees flagged 1 as a double.
        /// </summary>
        public double GetDatMinimumWagesForCompany(DateTime date, CancellationToken? token)
        {
            CalculateData(date, token);

            double minimumWagesCount = 0;
            if (dataEmployess != null)
            {
                foreach (DataForEmployes dataEmpl in dataEmployess.Values)
                {
                    if (dataEmpl.czyminimalne == 1)
                        minimumWagesCount++;
                }
            }
            return minimumWagesCount;
        }

        public List<ITabResult> GetDatMinimumWagesForEmployess(DateTime date, List<int> empIds, CancellationToken? token)
        {
            // Uses the cache when it was built for the same date, so calling the company method
            // first keeps both results from the same calculation.
            if ((dataEmployess == null) || (DateCalculated != date))
            {
                CalculateData(date, token);
            }

            List<ITabResult> res = new List<ITabResult>();
            // Ids missing from the calculated data get 0 instead of an error, and the result
            // follows the order of empIds, duplicates included.
            foreach (int key in empIds)
            {
                TabResult result = new TabResult();
                result.Id = key;
                if ((dataEmployess.ContainsKey(key) == true) && (dataEmployess[key].czyminimalne == 1))
                {
                    result.Value = 1;
                }
                else
                {
                    result.Value = 0;
                }
                res.Add(result);
            }
            return res;
        }

        /// <summary>
        /// Holiday row read from the "Day" column of the holiday procedure.
        /// </summary>
        public class DayHoliday
        {
            [StoredProcedureNameAttribute("Day")]
            public DateTime Day { get; set; }
        }

        public class DayWorkData
        {
            public DayWorkData()
            {
                empId = 0;
                czas = 0;
                dni = 0;
            }

            [StoredProcedureNameAttribute("empId")]
            public int empId { get; set; }
            [StoredProcedureNameAttribute("czas")]
            public double czas { get; set; }
            [StoredProcedureNameAttribute("dni")]
            public double dni { get; set; }
        }

        /// <summary>
        /// Accumulates one candidate's worked time and days across the daily calls.
        /// </summary>
        public class DayWorkDataCalulate
        {
            public DayWorkDataCalulate()
            {
                czas_pracy = 0;
                dni_pracy = 0;
                godziny_nieobecnosci_godzinowej = 0;
            }

            public void Add(DayWorkData dat)
            {
                // czas is divided by 60 as it is summed, so 480 on a day adds 8 to czas_pracy; dni
                // is added unchanged.
                this.czas_pracy += dat.czas / 60;
                this.dni_pracy += dat.dni;
            }

            public double czas_pracy { get; set; }
            public double dni_pracy { get; set; }
            public double godziny_nieobecnosci_godzinowej { get; set; }
        }

        public class MinimalForEmployeeResult
        {
            [StoredProcedureNameAttribute("Id")]
            public int Id { get; set; }

            /// <summary>
            /// The attribute sits on the private field, while the public Value getter rounds to two
            /// decimals on every read, so 1234.567 is read as 1234.57.
            /// </summary>
            [StoredProcedureNameAttribute("Value")]
            double val;
            public double Value
            {
                get { return Math.Round(val, 2, MidpointRounding.AwayFromZero); }
                set { val = value; }
            }
            [StoredProcedureNameAttribute("czyminimalne")]
            public double czyminimalne { get; set; }
            [StoredProcedureNameAttribute("Wymiar")]
            public double Wymiar { get; set; }

            [StoredProcedureNameAttribute("Dobowa")]
            public double Dobowa { get; set; }

            [StoredProcedureNameAttribute("Minimalne")]
            public double Minimalne { get; set; }

        }

        /// <summary>
        /// Copy of a procedure row that CalculateData can update. Value is copied through the
        /// rounding getter, so the copy stores the already rounded amount.
        /// </summary>
        private class DataForEmployes : MinimalForEmployeeResult
        {
            public DataForEmployes(MinimalForEmployeeResult val)
            {
                czyminimalne = val.czyminimalne;
                Dobowa = val.Dobowa;
                Id = val.Id;
                Value = val.Value;
                Wymiar = val.Wymiar;
                Minimalne = val.Minimalne;
            }
        }

        /// <summary>
        /// Day counts for month 12, shared by the whole firm and filled by GetDayOfHolidayForFirm.
        /// </summary>
        private class DataForFirm
        {
            public Dictionary<DateTime, DayHoliday> DayofHoliday = null;
            public int DayHoliday;
            public int DayWork;
            public int DayFree;
            public int DayHolidaySaturday;
            public int daySunday;
            public DataForFirm()
            {
                DayofHoliday = null;
            }
            public void GetDayOfHolidayForFirm(DateTime date, List<DayHoliday> swiateczne)
            {
                DayofHoliday = new Dictionary<DateTime, DayHoliday>();
                foreach (DayHoliday sw in swiateczne)
                {
                    // A repeated holiday date keeps its first row and skips the rest.
                    if (!DayofHoliday.ContainsKey(sw.Day))
                        this.DayofHoliday.Add(sw.Day, sw);
                }

                DateTime firstDay = new DateTime(date.Year, 12, 1);
                DateTime lastDay = new DateTime(date.Year, 12, 31);


                DayFree = 0;
                DayHoliday = 0;
                DayWork = 0;
                DayHolidaySaturday = 0;
                daySunday = 0;
                DateTime ob = firstDay;

                // Walks every day of month 12. Sundays are only counted, non-holiday Saturdays add
                // to DayFree, weekday holidays add to DayHoliday, and other weekdays add to
                // DayWork.
                while (ob <= lastDay)
                {
                    if (ob.DayOfWeek == DayOfWeek.Sunday)
                    {
                        daySunday++;
                    }
                    else
                    {
                        if (ob.DayOfWeek == DayOfWeek.Saturday)
                        {
                            if (DayofHoliday.Keys.Contains(ob))
                            {
                                DayHolidaySaturday++;
                                DayHoliday++;
                                // A holiday on a Saturday subtracts one working day, so 21
                                // weekdays with two weekday holidays and one Saturday holiday give
                                // DayWork 21 − 2 − 1 = 18.
                                DayWork--;
                            }
                            else
                                DayFree++;
                        }
                        else
                        {
                            if (DayofHoliday.Keys.Contains(ob))
                            {
                                DayHoliday++;
                            }
                            else
                                DayWork++;
                        }
                    }
                    ob = ob.AddDays(1);
                }
            }
        }
    }
}
