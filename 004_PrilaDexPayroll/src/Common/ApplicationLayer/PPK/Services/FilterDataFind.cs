/*
 * Assembles lists of ParticipantInfo rows for PPK participant views, and each public method starts
 * from a different set of employee ids: changed personal data, employees with contributions in a
 * month, denials, terminations, every employee, open or sent contribution corrections, and pending
 * transfer payments. Ids are resolved either to names and PESEL through the employee manager or to
 * ready participant records through ActualDataFromSQL. The rows are then enriched with the IDPPK
 * number, the PPK join date and money amounts. The private CompleteContribution helper is shared
 * by the month-based views and sums that month's successfully sent contributions, reading extra
 * amounts from each contribution's stored XML. The class keeps no mutable state beyond its
 * injected collaborators, so methods need no call order, but several read DateTime.Now and so vary
 * with the clock.
 */
using PrilaDex.Payroll.Common.BusinessLayer.PPK;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
using PrilaDex.Payroll.Interfaces.Business;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Defs.Tracing;
using Lorvomex.Common.Users;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    public class FilterDataFind
    {
        /// <summary>
        /// Supplies participant records, IDPPK numbers and join dates keyed by employee id;
        /// join-date rows match on ID_KIP, while participant and IDPPK rows carry ID_KADRY.
        /// </summary>
        private readonly ActualDataFromSQL actualData;
        /// <summary>
        /// Provides the id sets that drive the views: changed-data employees, employees with a
        /// contribution in a month, employees hired again, and the denied and registered lists
        /// returned through out parameters.
        /// </summary>
        private readonly IPrepareDateToSend prepareDataToSend;
        private readonly IPPKParticipantDateRepository ppkParticipantDateRepository;
        private readonly IPpkContributionRepository ppkContributionRepository;
        /// <summary>
        /// Source of contribution corrections, read either as still unaccounted with a remaining
        /// value or as sent on a given date.
        /// </summary>
        private readonly IPpkContributionCorrectionRepository ppkContributionCorrectionRepository;
        private readonly IEmployeeMgr employeeMgr;

        /// <summary>
        /// Dependencies are stored as given with no null checks, so a missing collaborator only
        /// fails when a method first uses it.
        /// </summary>
        public FilterDataFind(
            ActualDataFromSQL actualData,
            IPrepareDateToSend prepareDataToSend,
            IPPKParticipantDateRepository ppkParticipantDateRepository,
            IPpkContributionRepository ppkContributionRepository,
            IPpkContributionCorrectionRepository ppkContributionCorrectionRepository,
            IEmployeeMgr employeeMgr)
        {
            this.actualData = actualData;
            this.prepareDataToSend = prepareDataToSend;
            this.ppkParticipantDateRepository = ppkParticipantDateRepository;
            this.ppkContributionRepository = ppkContributionRepository;
            this.ppkContributionCorrectionRepository = ppkContributionCorrectionRepository;
            this.employeeMgr = employeeMgr;
        }



        /// <summary>
        /// Returns participant records for employees whose data changed, with PPK join dates
        /// attached; apiMode is passed straight to the change query.
        /// </summary>
        public List<ParticipantInfo> GetParticipantDataActualization(bool apiMode)
        {
            var employeIds = prepareDataToSend.GetChangedDataPerson(apiMode);
            if (employeIds == null || employeIds.Count == 0)
            {
                // Null rather than an empty list signals that nothing changed, so callers must
                // test for null.
                return null;
            }

            // Join dates are queried once for the distinct ids and matched per participant in
            // memory, avoiding one query per row; the participant query itself receives the ids as
            // returned, duplicates included.
            var dateJoined = actualData.GetDateJoinToPPK(employeIds.Distinct().ToList());
            var participants = actualData.GetParticipantInfo(employeIds, DateTime.Now);
            if (participants?.Count > 0)
            {
                foreach (var item in participants)
                {
                    // A participant with no join-date row keeps whatever DateOfJoinToPPK
                    // GetParticipantInfo gave it, while a row whose DateOfJoin is null overwrites
                    // it with null.
                    var date = dateJoined != null ? dateJoined.FirstOrDefault(x => x.ID_KIP == item.ID_KADRY) : null;
                    if (date != null)
                    {
                        item.DateOfJoinToPPK = date.DateOfJoin;
                    }
                }
            }


            return participants;
        }

        /// <summary>
        /// Lists employees that have a contribution in selectedMonth, completed with that month's
        /// SentOk contributions; the IDPPK lookup uses the current date, not selectedMonth, so an
        /// identifier shows its present value.
        /// </summary>
        public List<ParticipantInfo> GetActiveParticipant(DateTime selectedMonth)
        {
            var participants = new List<ParticipantInfo>();
            // The HashSet drops duplicate ids before the employee, IDPPK and join-date queries, so
            // each employee yields at most one row.
            var ids = new HashSet<int>();
            ids.UnionWith(prepareDataToSend.GetEmployeesWithContribution(selectedMonth));
            var employees = employeeMgr.GetEmployess(ids.ToList());
            // Only contributions with status SentOk for the month's year and month are summed into
            // the rows; other statuses leave the amounts at their defaults.
            var ppkContributions = ppkContributionRepository.GetPpkContributionsByDateAndStatus(selectedMonth.Year, selectedMonth.Month, ContributionStatusType.SentOk);
            var participantsIDPPK = actualData.GetIDPPKs(ids.ToList(), DateTime.Now);
            var dateJoined = actualData.GetDateJoinToPPK(ids.ToList());

            foreach (var empl in employees)
            {
                var participant = new ParticipantInfo();
                participant.ID_KADRY = empl.id;
                participant.Imie = empl.Name1;
                participant.Nazwisko = empl.Surname;
                participant.PESEL = empl.Pesel;
                CompleteContribution(participant, ppkContributions, participantsIDPPK, dateJoined);
                participants.Add(participant);
            }
            return participants;
        }

        /// <summary>
        /// Returns current candidates for joining PPK, minus those in the denied list and those in
        /// the registered list for the current month.
        /// </summary>
        public List<ParticipantInfo> GetEmployessToJoin()
        {
            List<ParticipantInfo> employess = actualData.GetEmployessToJoin(DateTime.Now);
            // Employees joined but not yet registered are handed to GetDenidedEmployeeInMonth,
            // whose out lists decide which candidates are removed below.
            var joined = actualData.GetEmployessJoinedNotRegistered().Cast<IParticipantDeclarationPPK>().ToList();

            List<int> denidedIds = null;
            List<int> Registered = null;
            prepareDataToSend.GetDenidedEmployeeInMonth(DateTime.Now, out denidedIds, out Registered, joined);
            if (denidedIds?.Count > 0)
            {
                // Each filter is a nested Any scan, costing candidates times excluded ids; a null
                // or empty out list skips its filter.
                employess = employess.Where(i => !denidedIds.Any(a => i.ID_KADRY == a)).ToList();
            }
            if (Registered?.Count > 0)
            {
                employess = employess.Where(i => !Registered.Any(a => i.ID_KADRY == a)).ToList();
            }

            return employess;
        }

        /// <summary>
        /// Delegates entirely to ActualDataFromSQL for employees counted as new on the current
        /// date.
        /// </summary>
        public List<ParticipantInfo> GetNewEmployees()
        {
            return actualData.GetEmployeesNew(DateTime.Now);
        }

        /// <summary>
        /// Returns participant records for the registered out list of GetDenidedEmployeeInMonth,
        /// fed with employees who joined but are not yet registered, and attaches their join dates;
        /// the denied list is not used here.
        /// </summary>
        public List<ParticipantInfo> GetEmployessToRegistration()
        {
            var joined = actualData.GetEmployessJoinedNotRegistered().Cast<IParticipantDeclarationPPK>().ToList();
            List<int> denidedIds = null;
            List<int> noRegistered = null;
            prepareDataToSend.GetDenidedEmployeeInMonth(DateTime.Now, out denidedIds, out noRegistered, joined);
            // The same noRegistered list drives both the participant query and the join-date
            // query, the latter with distinct ids.
            var employees = actualData.GetParticipantInfo(noRegistered, DateTime.Now);
            var dateJoined = actualData.GetDateJoinToPPK(noRegistered.Distinct().ToList());
            if (employees?.Count > 0)
            {
                foreach (var item in employees)
                {
                    var date = dateJoined != null ? dateJoined.FirstOrDefault(x => x.ID_KIP == item.ID_KADRY) : null;
                    if (date != null)
                    {
                        item.DateOfJoinToPPK = date.DateOfJoin;
                    }
                }
            }

            return employees;
        }

        /// <summary>
        /// Lists employees who denied participation in selectedMonth by merging the ids from
        /// GetDenidedEmployeeInMonth with those the participant-date repository records as denied
        /// on that date, then completes each with the month's sent contributions.
        /// </summary>
        public List<ParticipantInfo> GetEmployessDenided(DateTime selectedMonth)
        {
            var participants = new List<ParticipantInfo>();
            List<int> denidedIds = null;
            List<int> Registered = null;
            prepareDataToSend.GetDenidedEmployeeInMonth(selectedMonth, out denidedIds, out Registered, null);
            // Merged ids can repeat, so every later query applies Distinct; for example, id 7 from
            // both sources becomes one lookup and one row.
            denidedIds.AddRange(ppkParticipantDateRepository.GetAllDenidedParticipiantOnDate(selectedMonth).Select(x => x.EmployeeId));
            var employees = employeeMgr.GetEmployess(denidedIds.Distinct().ToList());
            var ppkContributions = ppkContributionRepository.GetPpkContributionsByDateAndStatus(selectedMonth.Year, selectedMonth.Month, ContributionStatusType.SentOk);
            var participantsIDPPK = actualData.GetIDPPKs(denidedIds.Distinct().ToList(), DateTime.Now);
            var dateJoined = actualData.GetDateJoinToPPK(denidedIds.Distinct().ToList());

            foreach (var empl in employees)
            {
                var participant = new ParticipantInfo();
                participant.ID_KADRY = empl.id;
                participant.Imie = empl.Name1;
                participant.Nazwisko = empl.Surname;
                participant.PESEL = empl.Pesel;
                CompleteContribution(participant, ppkContributions, participantsIDPPK, dateJoined);
                participants.Add(participant);
            }
            return participants;
        }

        /// <summary>
        /// Lists employees whose employment ended in selectedMonth, taking the union of fired ids
        /// from ActualDataFromSQL (by ID_KIP) and from the participant-date repository (by
        /// EmployeeId).
        /// </summary>
        public List<ParticipantInfo> GetEmployessEnded(DateTime selectedMonth)
        {
            var participants = new List<ParticipantInfo>();
            var ids = new HashSet<int>();
            ids.UnionWith(actualData.GetEmployeesFired(selectedMonth)?.Select(x => x.ID_KIP));
            ids.UnionWith(ppkParticipantDateRepository.GetAllFiredParticipiantOnDate(selectedMonth)?.Select(x => x.EmployeeId));
            // Rows are built from what the employee manager returns, so an id it does not resolve
            // produces no row.
            var employees = employeeMgr.GetEmployess(ids.ToList());
            var ppkContributions = ppkContributionRepository.GetPpkContributionsByDateAndStatus(selectedMonth.Year, selectedMonth.Month, ContributionStatusType.SentOk);
            // As in the other month views, IDPPK numbers are looked up as of the current date.
            var participantsIDPPK = actualData.GetIDPPKs(ids.ToList(), DateTime.Now);
            var dateJoined = actualData.GetDateJoinToPPK(ids.ToList());

            foreach (var empl in employees)
            {
                var participant = new ParticipantInfo();
                participant.ID_KADRY = empl.id;
                participant.Imie = empl.Name1;
                participant.Nazwisko = empl.Surname;
                participant.PESEL = empl.Pesel;
                CompleteContribution(participant, ppkContributions, participantsIDPPK, dateJoined);
                participants.Add(participant);
            }
            return participants;
        }

        /// <summary>
        /// Builds the full participant overview for selectedMonth: every employee from
        /// GetAllEmployees gets one row with sent contribution data and a comma-joined Status made
        /// from separate id sets, and an employee in none of the sets is labelled "nieznany".
        /// </summary>
        public List<ParticipantInfo> GetAllParticipations(DateTime selectedMonth)
        {
            var participants = new List<ParticipantInfo>();
            // Repository rows for the date carry Fired, Denided and Registered flags; they are
            // merged into the id lists computed from live data, so a flag from either source
            // counts.
            var participantsActive = ppkParticipantDateRepository.GetAllParticipiantOnDate(selectedMonth);
            var ids = new HashSet<int>();
            ids.UnionWith(actualData.GetAllEmployees(selectedMonth));
            var employees = employeeMgr.GetEmployess(ids.ToList());

            var activeIds = prepareDataToSend.GetEmployeesWithContribution(selectedMonth);
            var hasFiredIds = actualData.GetEmployeesFired(selectedMonth)?.Select(x => x.ID_KIP).ToList();
            hasFiredIds.AddRange(participantsActive?.Where(x => x.Fired == true)?.Select(x => x.EmployeeId));
            var deniedIds = new List<int>();
            var Registered = new List<int>();
            // deniedIds and Registered are reassigned through the out parameters, so the list
            // instances created just above are replaced.
            prepareDataToSend.GetDenidedEmployeeInMonth(selectedMonth, out deniedIds, out Registered, null);

            deniedIds.AddRange(participantsActive?.Where(x => x.Denided == true)?.Select(x => x.EmployeeId));
            Registered.AddRange(participantsActive?.Where(x => x.Registered == true)?.Select(x => x.EmployeeId));

            // Employees hired again in the month; they only change the active label, and only when
            // not also denied or fired.
            var hadOne = prepareDataToSend.GetEmployeesHiredOneMoreTime(selectedMonth);

            var ppkContributions = ppkContributionRepository.GetPpkContributionsByDateAndStatus(selectedMonth.Year, selectedMonth.Month, ContributionStatusType.SentOk);
            var participantsIDPPK = actualData.GetIDPPKs(employees?.Select(x => x.id).Distinct().ToList(), DateTime.Now);
            var dateJoined = actualData.GetDateJoinToPPK(employees?.Select(x => x.id).Distinct().ToList());

            foreach (var empl in employees)
            {
                var participant = new ParticipantInfo();
                participant.ID_KADRY = empl.id;
                participant.Imie = empl.Name1;
                participant.Nazwisko = empl.Surname;
                participant.PESEL = empl.Pesel;
                // Status starts empty so the ", " separator is added only between labels; an
                // employee who is active, registered and fired gets "aktywny, zgłoszenie,
                // zwolniony", and one hired again, active and neither denied nor fired gets
                // "aktywny, wznowienie".
                participant.Status = "";
                CompleteContribution(participant, ppkContributions, participantsIDPPK, dateJoined);
                if (activeIds.Contains(empl.id))
                {
                    // The "wznowienie" label needs all three conditions; a re-hired but fired
                    // employee falls back to plain "aktywny" and gets "zwolniony" appended below.
                    if (hadOne.Contains(empl.id) && !deniedIds.Contains(empl.id) && !hasFiredIds.Contains(empl.id))
                    {
                        participant.Status = "aktywny, wznowienie";
                    }
                    else
                    {
                        participant.Status = "aktywny";
                    }
                }
                if (Registered.Contains(empl.id))
                {
                    if (!string.IsNullOrEmpty(participant.Status))
                    {
                        participant.Status += ", ";
                    }

                    participant.Status += "zgłoszenie";
                }
                if (deniedIds.Contains(empl.id))
                {
                    if (!string.IsNullOrEmpty(participant.Status))
                    {
                        participant.Status += ", ";
                    }

                    participant.Status += "rezygnacja";
                }
                if (hasFiredIds.Contains(empl.id))
                {
                    if (!string.IsNullOrEmpty(participant.Status))
                    {
                        participant.Status += ", ";
                    }

                    participant.Status += "zwolniony";
                }
                if (string.IsNullOrEmpty(participant.Status))
                {
                    participant.Status = "nieznany";
                }

                participants.Add(participant);
            }
            return participants;
        }


        /// <summary>
        /// Returns one row per employee with contribution corrections still not accounted and
        /// carrying a remaining value as of now, with the four amount parts summed over that
        /// employee's corrections and WplataMiesieczna as their total.
        /// </summary>
        public List<ParticipantInfo> GetCorrectionToaccount()
        {
            var participants = new List<ParticipantInfo>();
            var contributionCorrections = ppkContributionCorrectionRepository.GetCorrectionsNotAccountedWithRestValue(DateTime.Now);
            if (contributionCorrections?.Count > 0)
            {
                // Rows follow the distinct employee ids; an id unknown to the employee manager
                // yields no row, while a missing IDPPK only leaves that field unset.
                var ids = contributionCorrections.Select(x => x.EmployeeId).Distinct().ToList();
                if (ids?.Count > 0)
                {
                    var employees = employeeMgr.GetEmployess(ids);
                    var participantsIDPPK = actualData.GetIDPPKs(ids, DateTime.Now);
                    var dateOfJoins = actualData.GetDateJoinToPPK(ids);
                    foreach (var idKIP in ids)
                    {
                        var participantInfo = new ParticipantInfo();
                        participantInfo.ID_KADRY = idKIP;
                        var ppkidpp = participantsIDPPK.FirstOrDefault(x => x.ID_KADRY == idKIP);
                        if (ppkidpp != null)
                        {
                            participantInfo.IDPPK = ppkidpp.IDPPK;
                        }
                        var emp = employees.FirstOrDefault(x => x.id == idKIP);
                        if (emp != null)
                        {
                            participantInfo.Imie = emp.Name1;
                            participantInfo.Nazwisko = emp.Surname;
                            participantInfo.PESEL = emp.Pesel;

                            var correctionToSend = contributionCorrections.Where(x => x.EmployeeId == idKIP).ToList();
                            if (correctionToSend?.Count > 0)
                            {
                                // Each part is summed first and rounded once to two decimals with
                                // midpoints away from zero, so 10.123 and 5.004 give 15.127,
                                // stored as 15.13; the total then adds the rounded parts.
                                participantInfo.WplataDodatkowaPracodawcy = Math.Round(correctionToSend.Select(x => x.WPL_Dod_Firma).Sum(), 2, MidpointRounding.AwayFromZero);
                                participantInfo.WplataDodatkowaPracownika = Math.Round(correctionToSend.Select(x => x.WPL_Dod_Prac).Sum(), 2, MidpointRounding.AwayFromZero);
                                participantInfo.WplataPodstPracodawcy = Math.Round(correctionToSend.Select(x => x.WPL_Podst_Firma).Sum(), 2, MidpointRounding.AwayFromZero);
                                participantInfo.WplataPodstPracownika = Math.Round(correctionToSend.Select(x => x.WPL_Podst_Prac).Sum(), 2, MidpointRounding.AwayFromZero);
                                participantInfo.WplataMiesieczna = participantInfo.WplataDodatkowaPracodawcy + participantInfo.WplataDodatkowaPracownika + participantInfo.WplataPodstPracodawcy + participantInfo.WplataPodstPracownika;
                                // An employee whose corrections cancel out, such as +20.00 and
                                // -20.00 in every part, has all amounts at zero and is left out.
                                if (participantInfo.WplataDodatkowaPracodawcy != 0 || participantInfo.WplataDodatkowaPracownika != 0 || participantInfo.WplataPodstPracodawcy != 0 || participantInfo.WplataPodstPracownika != 0 || participantInfo.WplataMiesieczna != 0)
                                {
                                    var date = dateOfJoins != null ? dateOfJoins.FirstOrDefault(x => x.ID_KIP == participantInfo.ID_KADRY) : null;
                                    if (date != null)
                                    {
                                        participantInfo.DateOfJoinToPPK = date.DateOfJoin;
                                    }
                                    participants.Add(participantInfo);
                                }
                            }
                        }
                    }
                }
            }
            return participants;
        }

        /// <summary>
        /// Returns one row per employee with corrections sent in selectedMonth, with amounts read
        /// back from each correction's stored KOREKTA XML rather than from the correction record's
        /// own columns.
        /// </summary>
        public List<ParticipantInfo> GetCorrectionsSent(DateTime selectedMonth)
        {
            var participants = new List<ParticipantInfo>();
            var contributionCorrections = ppkContributionCorrectionRepository.GetCorrectionsSentOnDate(selectedMonth);
            if (contributionCorrections?.Count > 0)
            {
                var ids = contributionCorrections.Select(x => x.EmployeeId).Distinct().ToList();
                if (ids?.Count > 0)
                {
                    var employees = employeeMgr.GetEmployess(ids);
                    // Unlike GetCorrectionToaccount, IDPPK numbers here are taken as of
                    // selectedMonth.
                    var participantsIDPPK = actualData.GetIDPPKs(ids, selectedMonth);
                    var dateOfJoins = actualData.GetDateJoinToPPK(ids);
                    foreach (var idKIP in ids)
                    {
                        var participantInfo = new ParticipantInfo();
                        participantInfo.ID_KADRY = idKIP;
                        var ppkidpp = participantsIDPPK.FirstOrDefault(x => x.ID_KADRY == idKIP);
                        if (ppkidpp != null)
                        {
                            participantInfo.IDPPK = ppkidpp.IDPPK;
                        }
                        var emp = employees.FirstOrDefault(x => x.id == idKIP);
                        if (emp != null)
                        {
                            participantInfo.Imie = emp.Name1;
                            participantInfo.Nazwisko = emp.Surname;
                            participantInfo.PESEL = emp.Pesel;

                            var correctionSent = contributionCorrections.Where(x => x.EmployeeId == idKIP).ToList();
                            if (correctionSent?.Count > 0)
                            {
                                // Amounts are reset before accumulation because each correction
                                // adds to them below.
                                participantInfo.WplataDodatkowaPracodawcy = 0;
                                participantInfo.WplataDodatkowaPracownika = 0;
                                participantInfo.WplataPodstPracodawcy = 0;
                                participantInfo.WplataPodstPracownika = 0;
                                foreach (var item in correctionSent)
                                {
                                    KOREKTA data = null;
                                    try
                                    {
                                        // A correction whose XML fails to parse is traced and
                                        // contributes nothing, but the employee row is still
                                        // added, possibly with all amounts zero.
                                        var xmlSerializer = new XmlSerializer(typeof(KOREKTA));
                                        using (var sr = new StringReader(item.CorrectionXml))
                                        {
                                            data = (KOREKTA)xmlSerializer.Deserialize(sr);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        FTrace.TraceEvent(SCTTraceEventType.Error, "GetCorrectionsSent", ex.StackTrace);
                                        FTrace.TraceEvent(SCTTraceEventType.Error, "GetCorrectionsSent", ex.Message);
                                    }
                                    if (data != null)
                                    {
                                        // Each field is rounded to two decimals per correction and
                                        // then added, so the total can differ from rounding the
                                        // sum; 0.004 twice gives 0.00, while rounding the sum
                                        // 0.008 would give 0.01.
                                        participantInfo.WplataDodatkowaPracodawcy += Math.Round(data.FIR_WAR_DOD, 2, MidpointRounding.AwayFromZero);
                                        participantInfo.WplataDodatkowaPracownika += Math.Round(data.UCZ_WAR_DOD, 2, MidpointRounding.AwayFromZero);
                                        participantInfo.WplataPodstPracodawcy += Math.Round(data.FIR_WAR_POD, 2, MidpointRounding.AwayFromZero);
                                        participantInfo.WplataPodstPracownika += Math.Round(data.UCZ_WAR_POD, 2, MidpointRounding.AwayFromZero);
                                    }
                                    // The monthly total is recomputed after every correction, so
                                    // after the loop it equals the sum of the four accumulated
                                    // parts.
                                    participantInfo.WplataMiesieczna = participantInfo.WplataDodatkowaPracodawcy + participantInfo.WplataDodatkowaPracownika + participantInfo.WplataPodstPracodawcy + participantInfo.WplataPodstPracownika;
                                }
                                var date = dateOfJoins != null ? dateOfJoins.FirstOrDefault(x => x.ID_KIP == participantInfo.ID_KADRY) : null;
                                if (date != null)
                                {
                                    participantInfo.DateOfJoinToPPK = date.DateOfJoin;
                                }
                                participants.Add(participantInfo);
                            }
                        }
                    }
                }
            }
            return participants;
        }

        /// <summary>
        /// Fills IDPPK, join date and amounts on one row from lists the caller preloaded once,
        /// matching by ID_KADRY, or by ID_KIP for join dates. Null lists and missing matches leave
        /// fields untouched, and apart from the user lookup no further data is fetched.
        /// </summary>
        private void CompleteContribution(
                                            ParticipantInfo participantInfo,
                                            IEnumerable<IPpkContribution> ppkContributions,
                                            List<ParticipantIDPPK> participantIDPPKs,
                                            List<DateOfJoinToPPK> dateOfJoinToPPKs)
        {
            if (participantInfo == null) return;
            var ppkidpp = participantIDPPKs != null ? participantIDPPKs.FirstOrDefault(x => x.ID_KADRY == participantInfo.ID_KADRY) : null;
            if (ppkidpp != null)
            {
                participantInfo.IDPPK = ppkidpp.IDPPK;
            }

            var date = dateOfJoinToPPKs != null ? dateOfJoinToPPKs.FirstOrDefault(x => x.ID_KIP == participantInfo.ID_KADRY) : null;
            if (date != null)
            {
                // A null DateOfJoin is skipped rather than copied, so the row keeps its existing
                // value.
                if (date.DateOfJoin.HasValue)
                    participantInfo.DateOfJoinToPPK = date.DateOfJoin.Value;
            }
            // An employee can have several sent contributions in the month, and bases and monthly
            // payments are summed across them.
            var contributions = ppkContributions != null ? ppkContributions.Where(x => x.EmployeeId == participantInfo.ID_KADRY).ToList() : null;
            if (contributions?.Count > 0)
            {
                foreach (var item in contributions)
                {
                    participantInfo.PodstawaWynagrodzenia += item.PodstawaWynagrodzenia;
                    participantInfo.WplataMiesieczna += item.WplataMiesieczna;
                    // Percentage rates are overwritten, not summed, so the last contribution in
                    // the list decides the rates shown.
                    participantInfo.Proc_WPL_Podst_Prac = item.Proc_WPL_Podst_Prac;
                    participantInfo.Proc_WPL_Podst_Firma = item.Proc_WPL_Podst_Firma;
                    participantInfo.Proc_WPL_Dod_Prac = item.Proc_WPL_Dod_Prac;
                    participantInfo.Proc_WPL_Dod_Firma = item.Proc_WPL_Dod_Firma;
                    // Contributions with empty XML add nothing to the four split amounts and are
                    // not marked as sent, because the SentOk handling sits inside this check.
                    if (!string.IsNullOrEmpty(item.ContributionXml))
                    {
                        try
                        {
                            // The XML split amounts are added without rounding, unlike in the
                            // correction views; on a parse failure the row keeps the base and
                            // monthly sums already added.
                            var xmlSerializer = new XmlSerializer(typeof(SKLADKA));
                            using (var sr = new StringReader(item.ContributionXml))
                            {
                                var data = (SKLADKA)xmlSerializer.Deserialize(sr);
                                participantInfo.WplataPodstPracownika += data.UCZ_WAR_POD;
                                participantInfo.WplataDodatkowaPracownika += data.UCZ_WAR_DOD;
                                participantInfo.WplataPodstPracodawcy += data.FIR_WAR_POD;
                                participantInfo.WplataDodatkowaPracodawcy += data.FIR_WAR_DOD;
                            }
                        }
                        catch (Exception ex)
                        {
                            FTrace.TraceEvent(SCTTraceEventType.Error, "GetAllParticipations", ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Error, "GetAllParticipations", ex.Message);
                        }
                        if (item.Status == ContributionStatusType.SentOk)
                        {
                            // DateOfSent is the ModifiedDate formatted by the current culture;
                            // with several sent contributions, the last one processed wins.
                            participantInfo.DateOfSent = item.ModifiedDate.ToString();
                            participantInfo.Send = "TAK";
                            IUser user = null;
                            try
                            {
                                // The user lookup runs once per sent contribution; on success the
                                // login is prefixed, giving "login, date", and when the lookup
                                // throws or finds no user, DateOfSent keeps the bare date.
                                Lorvomex.Common.Users.FUsers.GetUser(new CIdentifier(item.ModifiedBy, Guid.Empty), out user);
                                if (user != null)
                                {
                                    participantInfo.DateOfSent = user.LoginName + ", " + participantInfo.DateOfSent;
                                }
                            }
                            catch (Exception ex)
                            {
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetAllParticipations", ex.StackTrace);
                                FTrace.TraceEvent(SCTTraceEventType.Error, "GetAllParticipations", ex.Message);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns participant records for employees with transfer payments not yet accounted, with
        /// join dates attached; like GetParticipantDataActualization, it returns null when there
        /// are none.
        /// </summary>
        public List<ParticipantInfo> GetTransferPaymentToSent()
        {
            var employeIds = actualData.GetEmployeeTransferPaymentNotAccount();
            if (employeIds == null || employeIds.Count == 0)
            {
                return null;
            }

            var dateJoined = actualData.GetDateJoinToPPK(employeIds.Distinct().ToList());

            var participants = actualData.GetParticipantInfo(employeIds, DateTime.Now);
            if (participants?.Count > 0)
            {
                foreach (var item in participants)
                {
                    var date = dateJoined != null ? dateJoined.FirstOrDefault(x => x.ID_KIP == item.ID_KADRY) : null;
                    if (date != null)
                    {
                        item.DateOfJoinToPPK = date.DateOfJoin;
                    }
                }
            }

            return participants;
        }
    }
}
