/*
 * Holds one employee's yearly holiday balances and normalises them. The double properties turn
 * negative input into zero, round the value, and store it in the lowercase float fields.
 * Newtonsoft serialises those public fields: every property except UserIdentifier is JsonIgnore,
 * and so are overdueUsed, workingTime and isTemporaryRemoteWork. Validate then edits the fields in
 * place. It fills default allowances where nothing is recorded, trims the four overdue buckets to
 * what remains unused, adjusts vacationHoliday, and caps onDemandHoliday. Run Validate after the
 * setters, because it reads what they store.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer.Attributes;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;
using System;
using System.Linq;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    [JsonPropertyName("holidays")]
    public class EvlaRixEmployeeDimension : IHRsysEmployeeDimension
    {
        [StoredProcedureName("Identifier")]
        public string UserIdentifier { get; set; }

        /// <summary>
        /// Public fields, not properties, so Newtonsoft writes them under these lowercase names.
        /// </summary>
        public int year;
        public float limit;
        public float overdue4;
        public float overdue3;
        public float overdue2;
        public float overdue1;
        /// <summary>
        /// Excluded from JSON. Only Validate reads it, subtracting it from the sum of the overdue
        /// buckets.
        /// </summary>
        [JsonIgnore]
        public float overdueUsed;
        public float vacationHoliday;
        public float onDemandHoliday;
        public float childcareHoliday;

        public float usedVacationHoliday;
        public float usedOnDemandHoliday;
        public float usedChildcareHoliday;

        public float usedTemporaryRemoteWork;
        public float temporaryRemoteWork;
        public float forceMajeureDaysHoliday;
        public float usedForceMajeureDaysHoliday;
        public float forceMajeureHoursHoliday;
        public float usedForceMajeureHoursHoliday;
        public float carerLeaveHoliday;
        public float usedCarerLeaveHoliday;
        /// <summary>
        /// Excluded from JSON. Validate uses it to size the force majeure hours and skips those
        /// defaults when it is zero or less.
        /// </summary>
        [JsonIgnore]
        public float workingTime;
        /// <summary>
        /// Excluded from JSON. A value of 0 here is one condition for Validate to fill the remote
        /// work default.
        /// </summary>
        [JsonIgnore]
        public int isTemporaryRemoteWork;


        [JsonIgnore]
        [StoredProcedureName("Year")]
        public int Year { get => year; set => year = value; }
        [JsonIgnore]
        [StoredProcedureName("Limit")]
        public double Limit { get => limit; set => limit = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("Overdue4")]
        public double Overdue4 { get => overdue4; set => overdue4 = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("Overdue3")]
        public double Overdue3 { get => overdue3; set => overdue3 = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("Overdue2")]
        public double Overdue2 { get => overdue2; set => overdue2 = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("Overdue1")]
        public double Overdue1 { get => overdue1; set => overdue1 = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("OverdueUsed")]
        public double OverdueUsed { set => overdueUsed = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("VacationHoliday")]
        public double VacationHoliday { get => vacationHoliday; set => vacationHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("OnDemandHoliday")]
        public double OnDemandHoliday { get => onDemandHoliday; set => onDemandHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("ChildcareHoliday")]
        public double ChildcareHoliday { get => childcareHoliday; set => childcareHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 3, MidpointRounding.AwayFromZero))); }


        [JsonIgnore]
        [StoredProcedureName("UsedVacationHoliday")]
        public double UsedVacationHoliday { get => usedVacationHoliday; set => usedVacationHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("UsedOnDemandHoliday")]
        public double UsedOnDemandHoliday { get => usedOnDemandHoliday; set => usedOnDemandHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("UsedChildcareHoliday")]
        public double UsedChildcareHoliday { get => usedChildcareHoliday; set => usedChildcareHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 4, MidpointRounding.AwayFromZero))); }

        [JsonIgnore]
        [StoredProcedureName("TemporaryRemoteWork")]
        public double TemporaryRemoteWork { get => temporaryRemoteWork; set => temporaryRemoteWork = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("UsedTemporaryRemoteWork")]
        public double UsedTemporaryRemoteWork { get => usedTemporaryRemoteWork; set => usedTemporaryRemoteWork = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("ForceMajeureDaysHoliday")]
        public double ForceMajeureDaysHoliday { get => forceMajeureDaysHoliday; set => forceMajeureDaysHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("UsedForceMajeureDaysHoliday")]
        public double UsedForceMajeureDaysHoliday { get => usedForceMajeureDaysHoliday; set => usedForceMajeureDaysHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("ForceMajeureHoursHoliday")]
        public double ForceMajeureHoursHoliday { get => forceMajeureHoursHoliday; set => forceMajeureHoursHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("UsedForceMajeureHoursHoliday")]
        public double UsedForceMajeureHoursHoliday { get => usedForceMajeureHoursHoliday; set => usedForceMajeureHoursHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("CarerLeaveHoliday")]
        public double CarerLeaveHoliday { get => carerLeaveHoliday; set => carerLeaveHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("UsedCarerLeaveHoliday")]
        public double UsedCarerLeaveHoliday { get => usedCarerLeaveHoliday; set => usedCarerLeaveHoliday = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("WorkingTime")]
        public double WorkingTime { get => workingTime; set => workingTime = (float)(value < 0 ? 0 : Convert.ToSingle(Math.Round(value, 2, MidpointRounding.AwayFromZero))); }
        [JsonIgnore]
        [StoredProcedureName("IsTemporaryRemoteWork")]
        public int IsTemporaryRemoteWork { get => isTemporaryRemoteWork; set => isTemporaryRemoteWork = value; }


        /// <summary>
        /// Writes the fields directly, so the setters' clamping and rounding do not apply here, and
        /// vacationHoliday can end below zero. An early return inside the overdue walk skips the
        /// onDemandHoliday cap at the end.
        /// </summary>
        public void Validate()
        {
            // Remote work defaults to 24 only when the flag field is 0 and both the allowance and
            // the used amount are zero.
            if (isTemporaryRemoteWork == 0 && usedTemporaryRemoteWork == 0 && temporaryRemoteWork == 0)
            {
                temporaryRemoteWork = 24;
            }
            // Carer leave defaults to 5 when both the allowance and the used amount are zero.
            if (carerLeaveHoliday == 0 && usedCarerLeaveHoliday == 0)
            {
                carerLeaveHoliday = 5;
            }
            // Day count shared by both force majeure defaults. Hours are derived as workingTime ×
            // 2 × 8: workingTime 0.5 gives 8, and 0.8 gives 12.8, which rounds to 13.
            float forceMajeureDays = 2;
            // When nothing is recorded at all, both the day and the hour allowances are filled.
            if (forceMajeureDaysHoliday == 0 && usedForceMajeureDaysHoliday == 0
                && forceMajeureHoursHoliday == 0 && usedForceMajeureHoursHoliday == 0
                && this.workingTime > 0)
            {
                forceMajeureDaysHoliday = forceMajeureDays;
                forceMajeureHoursHoliday = Convert.ToSingle(Math.Round(this.workingTime * forceMajeureDays * 8, MidpointRounding.AwayFromZero));
            }
            else if(this.workingTime > 0)
            {
                // Only days were used, so the day allowance is restored and the hour allowance
                // stays at zero.
                if (forceMajeureDaysHoliday == 0 && usedForceMajeureDaysHoliday > 0
                    && forceMajeureHoursHoliday == 0 && usedForceMajeureHoursHoliday == 0)
                {
                    forceMajeureDaysHoliday = forceMajeureDays;
                    forceMajeureHoursHoliday = 0;
                }
                else if (forceMajeureHoursHoliday == 0 && usedForceMajeureHoursHoliday > 0 
                    && forceMajeureDaysHoliday == 0 && usedForceMajeureDaysHoliday == 0)
                {
                    forceMajeureDaysHoliday = 0;
                    forceMajeureHoursHoliday = Convert.ToSingle(Math.Round(this.workingTime * forceMajeureDays * 8, MidpointRounding.AwayFromZero));
                }
            }
            // Overdue buckets matter only when their sum is positive; otherwise all four are
            // cleared.
            if (overdue1 + overdue2 + overdue3 + overdue4 > 0)
            {
                // Remainder is the bucket sum minus what was used. For example, buckets 3, 4, 0, 0
                // with 2 used leave 5.
                float overdueToInclude = overdue1 + overdue2 + overdue3 + overdue4 - overdueUsed;

                if (overdueToInclude > 0)
                {
                    // The remainder is taken out of vacationHoliday before the buckets are trimmed
                    // to hold exactly that remainder.
                    vacationHoliday -= overdueToInclude;

                    // Buckets are walked from 1 to 4. A bucket smaller than what is left keeps its
                    // full value and is deducted; the first bucket that covers the rest is set to
                    // it, and later buckets are zeroed. With buckets 3 and 4: a remainder of 5
                    // leaves overdue1 at 3 and sets overdue2 to 2, while a remainder of 1 sets
                    // overdue1 to 1 and the rest to 0.
                    if (overdue1 > 0)
                    {
                        if (overdue1 >= overdueToInclude)
                        {
                            // Math.Round without a MidpointRounding argument rounds to even here,
                            // unlike the setters. The return ends Validate and skips the
                            // onDemandHoliday cap.
                            overdue1 = Convert.ToSingle(Math.Round(overdueToInclude, 2));
                            overdue2 = overdue3 = overdue4 = 0;
                            return;
                        }
                        else
                        {
                            overdueToInclude -= overdue1;
                        }
                    }
                    if (overdue2 > 0 && overdueToInclude > 0)
                    {
                        if (overdue2 >= overdueToInclude)
                        {
                            overdue2 = Convert.ToSingle(Math.Round(overdueToInclude, 2));
                            overdue3 = overdue4 = 0;
                            return;
                        }
                        else
                        {
                            overdueToInclude -= overdue2;
                        }
                    }
                    if (overdue3 > 0 && overdueToInclude > 0)
                    {
                        if (overdue3 >= overdueToInclude)
                        {
                            overdue3 = Convert.ToSingle(Math.Round(overdueToInclude, 2));
                            overdue4 = 0;
                            return;
                        }
                        else
                        {
                            overdueToInclude -= overdue3;
                        }
                    }
                    // Reached when no earlier bucket covered the rest. overdue4 takes what is
                    // left, and control falls through to the cap.
                    if (overdue4 > 0 && overdueToInclude > 0)
                    {
                        overdue4 = Convert.ToSingle(Math.Round(overdueToInclude, 2));
                    }
                }
                else if(overdueToInclude < 0)
                {
                    vacationHoliday += overdueToInclude;
                    overdue1 = overdue2 = overdue3 = overdue4 = 0;
                }
                else
                {
                    overdue1 = overdue2 = overdue3 = overdue4 = 0;
                }
            }
            else
            {
                overdue1 = overdue2 = overdue3 = overdue4 = 0;
            }

            // When vacation is below the on-demand allowance, on-demand is capped at vacation plus
            // on-demand already used. For example, vacation 2, on-demand 4 and used 1 give 3.
            if(vacationHoliday < onDemandHoliday) // temporary correction #MI-975
            {
                onDemandHoliday = Math.Min(onDemandHoliday, vacationHoliday + usedOnDemandHoliday);
            }
        }
    }
}
