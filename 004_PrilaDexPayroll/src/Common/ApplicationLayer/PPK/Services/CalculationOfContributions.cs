/*
 * Builds one contribution per employee from raw payroll rows, offsets negative amounts and older
 * unaccounted corrections against the positive ones, stores the results, and later spreads
 * leftover correction amounts over stored contributions. GetContributions groups the rows, splits
 * off their negative parts and calls CreateAccountCorrctionToSkladka, which lowers each positive
 * entry first by the employee's negative entries and then by older corrections. SaveContribution
 * must write the negative entries before the positive ones, because the positive entries look up
 * the correction ids created for them. PrepareCorectionToSend reads the period chain into
 * listPeriodSort and then, through GetKorektaAfterCalculated, RecalculateCorrection and
 * RecalculateSkladka, produces KOREKTA records that SaveCorrections stores.
 * CompleteContributionSummaryFromDal sums the stored contribution XML for a summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Common.BusinessLayer.PPK.Xml;
using PrilaDex.Payroll.Common.Interfaces.PPK;
namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{
    using PrilaDex.Payroll.Common.BusinessLayer.PPK;
    using PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities;
    using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;
    using PrilaDex.Payroll.Interfaces;
    using System.Data.SqlTypes;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Lorvomex.Common.Defs.Tracing;

    /// <summary>
    /// Metody pomocnicze obliczania składek do wysłania do PPK.
    /// </summary>
    public class CalculationOfContributions
    {
        /// <summary>
        /// Repository of corrections: supplies the corrections not yet accounted that are offset
        /// here, and stores new corrections and the accounted state of allocation records.
        /// </summary>
        private IPpkContributionCorrectionRepository ppkContributionCorrectionRepository;

        /// <summary>
        /// Repository of allocation records, each tying a correction (IdCorrection) to the
        /// contribution that absorbed part of it (IdOryginalContribution).
        /// </summary>
        private IPpkContributionCorrectionAccountRepository ppkContributionCorrectionAccountRepository;

        /// <summary>
        /// Stores and reads contribution records; their ContributionXml holds the serialized
        /// SKLADKA that RecalculateSkladka and CompleteContributionSummaryFromDal read back.
        /// </summary>
        private IPpkContributionRepository ppkContributionRepository;

        private IPPKParticipantDateRepository ppkParticipantDateRepository;

        private IPpkContributionTransferRepository ppkContributionTransferRepository;

        /// <summary>
        /// Stores the sent corrections written by SaveCorrections; the id it returns becomes
        /// CorectionSent on the matching allocation record.
        /// </summary>
        private IPpkContributionCorrectionSentRepository ppkContributionCorrectionSentRepository;

        /// <summary>
        /// Source of the participant rates used by SaveContribution and of the raw contribution
        /// rows grouped by GetContributions.
        /// </summary>
        private ActualDataFromSQL actualDataFromSQL;

        /// <summary>
        /// Runs the raw SQL against KD.OKRESY, both for the period chain and for following the
        /// korygowany link of a correction's period.
        /// </summary>
        private IStoredProcedureManager storedProcedureManager;

        /// <summary>
        /// Period rows ordered as a chain from the first period onward, with Id1 as the period id
        /// and Id2 as the previous one. Filled by ReadPeriodList and read by SortByPayoutLists; it
        /// starts empty and keeps its last contents between calls, and while empty the sorting
        /// falls back to year and month.
        /// </summary>
        private List<PrilaDex.Payroll.Interfaces.SqlResultTypes.SqlResultIntInt> listPeriodSort = new List<PrilaDex.Payroll.Interfaces.SqlResultTypes.SqlResultIntInt>();

        /// <summary>
        /// Only stores the dependencies; no argument is checked here, so a null one fails at its
        /// first use.
        /// </summary>
        public CalculationOfContributions(
            IPpkContributionCorrectionRepository ppkContributionCorrectionRepository,
            IPpkContributionCorrectionAccountRepository ppkContributionCorrectionAccountRepository,
            IPpkContributionRepository ppkContributionRepository,
            IPPKParticipantDateRepository ppkParticipantDateRepository,
            IPpkContributionTransferRepository ppkContributionTransferRepository,
            IPpkContributionCorrectionSentRepository ppkContributionCorrectionSentRepository,
            IStoredProcedureManager storedProcedureManager,
            ActualDataFromSQL actualDataFromSQL)
        {
            this.ppkContributionCorrectionRepository = ppkContributionCorrectionRepository;
            this.ppkContributionCorrectionAccountRepository = ppkContributionCorrectionAccountRepository;
            this.ppkContributionRepository = ppkContributionRepository;
            this.ppkParticipantDateRepository = ppkParticipantDateRepository;
            this.ppkContributionTransferRepository = ppkContributionTransferRepository;
            this.ppkContributionCorrectionSentRepository = ppkContributionCorrectionSentRepository;
            this.storedProcedureManager = storedProcedureManager;
            this.actualDataFromSQL = actualDataFromSQL;
        }

        /// <summary>
        /// Rebuilds listPeriodSort by walking KD.OKRESY from the row with no previous period along
        /// the okresPrev links. For rows (5,0), (7,5), (9,7) given as (id, okresPrev) the list
        /// becomes 5, 7, 9. Rows no link reaches, such as a second row pointing at the same
        /// previous period, stay out of the list.
        /// </summary>
        private void ReadPeriodList()
        {
            // Only rows with typ = 0 take part; the column aliases Id1 and Id2 let the rows fill
            // SqlResultIntInt.
            string cmd = string.Format("select id as Id1, okresPrev as Id2 from KD.OKRESY where typ = 0");

            var queryResult = this.storedProcedureManager.ExecuteQuery<PrilaDex.Payroll.Interfaces.SqlResultTypes.SqlResultIntInt>(cmd);
            // The row whose previous period is 0 starts the chain; a null query result also ends
            // up here as no start row.
            var startItem = queryResult?.FirstOrDefault(x => x.Id2 == 0);
            // Without a start row the method returns early and listPeriodSort keeps whatever it
            // held before, including the empty initial list.
            if (startItem == null)
            {
                return;
            }
            this.listPeriodSort = new List<PrilaDex.Payroll.Interfaces.SqlResultTypes.SqlResultIntInt>();
            this.listPeriodSort.Add(startItem);
            // The start row is removed so later searches only scan rows not yet chained;
            // queryResult must therefore be a mutable list.
            queryResult.Remove(startItem);
            int nextPeriodId = startItem.Id1;
            // Stops when every row is chained or when no row points at the last period added.
            while (queryResult.Count > 0)
            {
                nextPeriodId = this.AddNextElement(nextPeriodId, queryResult, this.listPeriodSort);
                // 0 doubles as the no-successor signal, so a chain also ends after a row whose own
                // id is 0.
                if (nextPeriodId == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the first row of lista whose previous-period id equals i into result and returns
        /// that row's id, which the caller passes back as the next i; returns 0 when no row follows
        /// i.
        /// </summary>
        private int AddNextElement(int i, List<PrilaDex.Payroll.Interfaces.SqlResultTypes.SqlResultIntInt> lista, List<PrilaDex.Payroll.Interfaces.SqlResultTypes.SqlResultIntInt> result)
        {
            var top = lista.FirstOrDefault(x => x.Id2 == i);
            if (top != null)
            {
                result.Add(top);
                lista.Remove(top);
                return top.Id1;
            }

            return 0;
        }

        /// <summary>
        /// Lowers one positive entry (contribution) first by the employee's negative entries of
        /// this run and then by older corrections not yet accounted, recording every offset.
        /// Offsets against negative entries become SKLADKA records in correctionsAccoutSkladka of
        /// both sides. Offsets against older corrections become allocation records in
        /// correctionsAccout of the entry and of the per-employee total skladkaToAdd, whose
        /// dWplataPotracenia sums grow by the same amounts. Stops as soon as all four amounts of
        /// the entry are exactly 0.
        /// </summary>
        private void CreateAccountCorrctionToSkladka(
            SKLADKA contribution,
            DateTime selectedMonth,
            List<SKLADKA> skladkaOnMinus,
            SKLADKA skladkaToAdd)
        {
            // The lists are created up front so the Add calls below, and the AddRange fed from
            // skladkaToAdd.correctionsAccout, always have a list to work with.
            if (contribution.correctionsAccoutSkladka == null)
            {
                contribution.correctionsAccoutSkladka = new List<SKLADKA>();
            }

            if (contribution.correctionsAccout == null)
            {
                contribution.correctionsAccout = new List<IPpkContributionCorrectionAccount>();
            }

            if (skladkaToAdd.correctionsAccout == null)
            {
                skladkaToAdd.correctionsAccout = new List<IPpkContributionCorrectionAccount>();
            }

            // najpierw rozliczamy korekty na plus ale jeszcze nie rozliczone na składkach w miesiącu
            if (skladkaOnMinus?.Count() > 0)
            {
                foreach (var skladkaOnMinu in skladkaOnMinus)
                {
                    // The negative amounts are negated to get what is still to be offset: -30
                    // becomes 30.
                    double restPodst_Firma = -skladkaOnMinu.FIR_WAR_POD;
                    double restPodst_Prac = -skladkaOnMinu.UCZ_WAR_POD;
                    double restDod_Firma = -skladkaOnMinu.FIR_WAR_DOD;
                    double restDod_Prac = -skladkaOnMinu.UCZ_WAR_DOD;

                    // poniewaz dotyczy składka na minus to aby znaleźć pozostałości muszę uzbrać korekty na plus w tej samej miesiącu dla tego pracownika
                    if (skladkaOnMinu.correctionsAccoutSkladka?.Count() > 0)
                    {
                        restPodst_Firma -= skladkaOnMinu.correctionsAccoutSkladka.Sum(x => x.FIR_WAR_POD);
                        restPodst_Prac -= skladkaOnMinu.correctionsAccoutSkladka.Sum(x => x.UCZ_WAR_POD);
                        restDod_Firma -= skladkaOnMinu.correctionsAccoutSkladka.Sum(x => x.FIR_WAR_DOD);
                        restDod_Prac -= skladkaOnMinu.correctionsAccoutSkladka.Sum(x => x.UCZ_WAR_DOD);
                    }

                    // A positive remainder in any component opens a new offset; the record below
                    // is added even when the entry has nothing left in those components, so a
                    // record with all four amounts at 0 can occur.
                    if (restPodst_Firma > 0 || restPodst_Prac > 0 || restDod_Firma > 0 || restDod_Prac > 0)
                    {
                        double newDod_Firma = 0;
                        double newDod_Prac = 0;
                        double newPodst_Firma = 0;
                        double newPodst_Prac = 0;

                        // Components are matched pairwise and each takes the smaller of the
                        // entry's amount and the remainder. Example: entry 50 against remainder 30
                        // offsets 30 and leaves 20; entry 20 against remainder 40 offsets 20 and
                        // leaves 0.
                        if (contribution.FIR_WAR_POD > 0 && restPodst_Firma > 0)
                        {
                            if (contribution.FIR_WAR_POD > restPodst_Firma)
                            {
                                contribution.FIR_WAR_POD -= restPodst_Firma;
                                newPodst_Firma = restPodst_Firma;
                            }
                            else
                            {
                                newPodst_Firma = contribution.FIR_WAR_POD;
                                contribution.FIR_WAR_POD = 0;
                            }
                        }

                        if (contribution.UCZ_WAR_POD > 0 && restPodst_Prac > 0)
                        {
                            if (contribution.UCZ_WAR_POD > restPodst_Prac)
                            {
                                contribution.UCZ_WAR_POD -= restPodst_Prac;
                                newPodst_Prac = restPodst_Prac;
                            }
                            else
                            {
                                newPodst_Prac = contribution.UCZ_WAR_POD;
                                contribution.UCZ_WAR_POD = 0;
                            }
                        }


                        if (contribution.FIR_WAR_DOD > 0 && restDod_Firma > 0)
                        {
                            if (contribution.FIR_WAR_DOD > restDod_Firma)
                            {
                                contribution.FIR_WAR_DOD -= restDod_Firma;
                                newDod_Firma = restDod_Firma;
                            }
                            else
                            {
                                newDod_Firma = contribution.FIR_WAR_DOD;
                                contribution.FIR_WAR_DOD = 0;
                            }
                        }

                        if (contribution.UCZ_WAR_DOD > 0 && restDod_Prac > 0)
                        {
                            if (contribution.UCZ_WAR_DOD > restDod_Prac)
                            {
                                contribution.UCZ_WAR_DOD -= restDod_Prac;
                                newDod_Prac = restDod_Prac;
                            }
                            else
                            {
                                newDod_Prac = contribution.UCZ_WAR_DOD;
                                contribution.UCZ_WAR_DOD = 0;
                            }
                        }

                        // The record keeps the negative entry's period id, employee and period
                        // text; SaveContribution later maps this IdOkresu to the correction id it
                        // creates for that negative entry.
                        SKLADKA newCorrectionSkladka = new SKLADKA();
                        newCorrectionSkladka.IdOkresu = skladkaOnMinu.IdOkresu;
                        newCorrectionSkladka.ID_KIP = skladkaOnMinu.ID_KIP;
                        newCorrectionSkladka.SKL_ZA_OKRES = skladkaOnMinu.SKL_ZA_OKRES;
                        newCorrectionSkladka.FIR_WAR_DOD = Math.Round(newDod_Firma, 2, MidpointRounding.AwayFromZero);
                        newCorrectionSkladka.UCZ_WAR_DOD = Math.Round(newDod_Prac, 2, MidpointRounding.AwayFromZero);
                        newCorrectionSkladka.FIR_WAR_POD = Math.Round(newPodst_Firma, 2, MidpointRounding.AwayFromZero);
                        newCorrectionSkladka.UCZ_WAR_POD = Math.Round(newPodst_Prac, 2, MidpointRounding.AwayFromZero);
                        if (skladkaOnMinu.correctionsAccoutSkladka == null)
                        {
                            skladkaOnMinu.correctionsAccoutSkladka = new List<SKLADKA>();
                        }

                        // Keeping the same record on both sides lets the next positive entry see
                        // the smaller remainder and lets SaveContribution link it to this entry's
                        // stored contribution.
                        skladkaOnMinu.correctionsAccoutSkladka.Add(newCorrectionSkladka);
                        contribution.correctionsAccoutSkladka.Add(newCorrectionSkladka);
                        // Exact 0 is only reached through an else branch above or a component that
                        // was 0 already, since a subtraction there only runs when the entry
                        // exceeds the remainder.
                        if (contribution.FIR_WAR_DOD == 0 && contribution.FIR_WAR_POD == 0 && contribution.UCZ_WAR_DOD == 0 && contribution.UCZ_WAR_POD == 0)
                        {
                            return;
                        }
                    }
                }
            }

            // natomiast jeżeli w dniu obliczenia są jeszcze nierozliczone korekty to wybieramy je i także rozliczamy je
            var correctionList = this.ppkContributionCorrectionRepository.GetCorrectionsNotAccountedForParticipant(contribution.ID_KIP, selectedMonth);
            // A null or empty result leaves the entry as reduced so far.
            if (correctionList?.Count > 0)
            {
                // tu pobieram listę wszystkich wczześniej rozliczonych już korekt na poczet dotyczących tych korekt aby w przypadku
                // gdy tylko on ją rozliczał móc wziąć kwoty. W przypadku gdy więcej niż jedna składka używała tej samej korekty to
                // do rozliczenia tej korekty bierzemy pozostałość
                var listAccoutCorrections = this.ppkContributionCorrectionAccountRepository.GetAllCorrections(
                    correctionList.Select(x => x.Id));
                foreach (var ppkContributionCorrection in correctionList)
                {
                    // Only corrections with status NotCalculated are offset; the others in the
                    // list are passed over.
                    if (ppkContributionCorrection.StatusAccounted == ContributionStatusType.NotCalculated)
                    {
                        double newPodst_WPL_Dod_Firma = 0;
                        double newPodst_WPL_Dod_Prac = 0;
                        double newPodst_WPL_Podst_Firma = 0;
                        double newPodst_WPL_Podst_Prac = 0;

                        // Past allocations for this correction held by the repository.
                        List<IPpkContributionCorrectionAccount> listNotAccountCorrectionsByOtherPayout =
                            listAccoutCorrections?.Where(x => x.IdCorrection == ppkContributionCorrection.Id).ToList();

                        // Allocations made earlier in this run for other positive entries of the
                        // same employee are written only later by SaveContribution, so they are
                        // taken from skladkaToAdd.
                        listNotAccountCorrectionsByOtherPayout.AddRange(
                            skladkaToAdd.correctionsAccout?.Where(x => x.IdCorrection == ppkContributionCorrection.Id));
                        // The correction object's own amounts are lowered by everything already
                        // taken, rounded to cents. Example: a correction of 100 with 60 already
                        // allocated leaves 40 to offset here.
                        if (listNotAccountCorrectionsByOtherPayout?.Count > 0)
                        {
                            newPodst_WPL_Dod_Firma = Math.Round(
                                listNotAccountCorrectionsByOtherPayout.Select(x => x.WPL_Dod_Firma).Sum(),
                                2,
                                MidpointRounding.AwayFromZero);

                            newPodst_WPL_Dod_Prac = Math.Round(
                                listNotAccountCorrectionsByOtherPayout.Select(x => x.WPL_Dod_Prac).Sum(),
                                2,
                                MidpointRounding.AwayFromZero);

                            newPodst_WPL_Podst_Firma = Math.Round(
                                listNotAccountCorrectionsByOtherPayout.Select(x => x.WPL_Podst_Firma).Sum(),
                                2,
                                MidpointRounding.AwayFromZero);

                            newPodst_WPL_Podst_Prac = Math.Round(
                                listNotAccountCorrectionsByOtherPayout.Select(x => x.WPL_Podst_Prac).Sum(),
                                2,
                                MidpointRounding.AwayFromZero);

                            ppkContributionCorrection.WPL_Dod_Firma = Math.Round(
                                ppkContributionCorrection.WPL_Dod_Firma - newPodst_WPL_Dod_Firma,
                                2,
                                MidpointRounding.AwayFromZero);

                            ppkContributionCorrection.WPL_Dod_Prac = Math.Round(
                                ppkContributionCorrection.WPL_Dod_Prac - newPodst_WPL_Dod_Prac,
                                2,
                                MidpointRounding.AwayFromZero);

                            ppkContributionCorrection.WPL_Podst_Firma = Math.Round(
                                ppkContributionCorrection.WPL_Podst_Firma - newPodst_WPL_Podst_Firma,
                                2,
                                MidpointRounding.AwayFromZero);

                            ppkContributionCorrection.WPL_Podst_Prac = Math.Round(
                                ppkContributionCorrection.WPL_Podst_Prac - newPodst_WPL_Podst_Prac,
                                2,
                                MidpointRounding.AwayFromZero);
                        }

                        // The same variables are reset and reused to hold the new offsets taken
                        // below.
                        newPodst_WPL_Dod_Firma = 0;
                        newPodst_WPL_Dod_Prac = 0;
                        newPodst_WPL_Podst_Firma = 0;
                        newPodst_WPL_Podst_Prac = 0;

                        // Same pairwise rule as for negative entries, now limited by the
                        // correction's remainder: an entry of 30 against a remainder of 40 offsets
                        // 30 and leaves the entry at 0.
                        if (contribution.FIR_WAR_POD > 0 && ppkContributionCorrection.WPL_Podst_Firma > 0)
                        {
                            if (contribution.FIR_WAR_POD > ppkContributionCorrection.WPL_Podst_Firma)
                            {
                                contribution.FIR_WAR_POD -= ppkContributionCorrection.WPL_Podst_Firma;
                                newPodst_WPL_Podst_Firma = ppkContributionCorrection.WPL_Podst_Firma;
                            }
                            else
                            {
                                newPodst_WPL_Podst_Firma = contribution.FIR_WAR_POD;
                                contribution.FIR_WAR_POD = 0;
                            }
                        }

                        if (contribution.UCZ_WAR_POD > 0 && ppkContributionCorrection.WPL_Podst_Prac > 0)
                        {
                            if (contribution.UCZ_WAR_POD > ppkContributionCorrection.WPL_Podst_Prac)
                            {
                                contribution.UCZ_WAR_POD -= ppkContributionCorrection.WPL_Podst_Prac;
                                newPodst_WPL_Podst_Prac = ppkContributionCorrection.WPL_Podst_Prac;
                            }
                            else
                            {
                                newPodst_WPL_Podst_Prac = contribution.UCZ_WAR_POD;
                                contribution.UCZ_WAR_POD = 0;
                            }
                        }

                        if (contribution.FIR_WAR_DOD > 0 && ppkContributionCorrection.WPL_Dod_Firma > 0)
                        {
                            if (contribution.FIR_WAR_DOD > ppkContributionCorrection.WPL_Dod_Firma)
                            {
                                contribution.FIR_WAR_DOD -= ppkContributionCorrection.WPL_Dod_Firma;
                                newPodst_WPL_Dod_Firma = ppkContributionCorrection.WPL_Dod_Firma;
                            }
                            else
                            {
                                newPodst_WPL_Dod_Firma = contribution.FIR_WAR_DOD;
                                contribution.FIR_WAR_DOD = 0;
                            }
                        }

                        if (contribution.UCZ_WAR_DOD > 0 && ppkContributionCorrection.WPL_Dod_Prac > 0)
                        {
                            if (contribution.UCZ_WAR_DOD > ppkContributionCorrection.WPL_Dod_Prac)
                            {
                                contribution.UCZ_WAR_DOD -= ppkContributionCorrection.WPL_Dod_Prac;
                                newPodst_WPL_Dod_Prac = ppkContributionCorrection.WPL_Dod_Prac;
                            }
                            else
                            {
                                newPodst_WPL_Dod_Prac = contribution.UCZ_WAR_DOD;
                                contribution.UCZ_WAR_DOD = 0;
                            }
                        }

                        // New allocation record dated selectedMonth; IdOryginalContribution is
                        // filled in SaveContribution once the positive entry has a database id.
                        IPpkContributionCorrectionAccount newContributionCorrectionAccount = new PpkContributionCorrectionAccount();
                        newContributionCorrectionAccount.EmployeeId = ppkContributionCorrection.EmployeeId;
                        newContributionCorrectionAccount.DateCorrection = selectedMonth;
                        newContributionCorrectionAccount.IdCorrection = ppkContributionCorrection.Id;
                        newContributionCorrectionAccount.WPL_Dod_Firma = Math.Round(newPodst_WPL_Dod_Firma, 2, MidpointRounding.AwayFromZero);
                        newContributionCorrectionAccount.WPL_Dod_Prac = Math.Round(newPodst_WPL_Dod_Prac, 2, MidpointRounding.AwayFromZero);
                        newContributionCorrectionAccount.WPL_Podst_Firma = Math.Round(newPodst_WPL_Podst_Firma, 2, MidpointRounding.AwayFromZero);
                        newContributionCorrectionAccount.WPL_Podst_Prac = Math.Round(newPodst_WPL_Podst_Prac, 2, MidpointRounding.AwayFromZero);

                        // Only a record with some positive amount is kept; its amounts are also
                        // added to the total's dWplataPotracenia sums.
                        if (newContributionCorrectionAccount.WPL_Dod_Firma > 0 ||
                            newContributionCorrectionAccount.WPL_Dod_Prac > 0 ||
                            newContributionCorrectionAccount.WPL_Podst_Firma > 0 ||
                            newContributionCorrectionAccount.WPL_Podst_Prac > 0)
                        {
                            skladkaToAdd.dWplataPotracenia_WPL_Dod_Firma += newContributionCorrectionAccount.WPL_Dod_Firma;
                            skladkaToAdd.dWplataPotracenia_WPL_Dod_Prac += newContributionCorrectionAccount.WPL_Dod_Prac;
                            skladkaToAdd.dWplataPotracenia_WPL_Podst_Firma += newContributionCorrectionAccount.WPL_Podst_Firma;
                            skladkaToAdd.dWplataPotracenia_WPL_Podst_Prac += newContributionCorrectionAccount.WPL_Podst_Prac;
                            contribution.correctionsAccout.Add(newContributionCorrectionAccount);
                            skladkaToAdd.correctionsAccout.Add(newContributionCorrectionAccount);
                        }

                        // The entry is used up, so the remaining corrections are left for later
                        // entries.
                        if (contribution.FIR_WAR_DOD == 0 && contribution.FIR_WAR_POD == 0 && contribution.UCZ_WAR_DOD == 0 && contribution.UCZ_WAR_POD == 0)
                        {
                            return;
                        }
                    }
                }
            }
        }

        #region "Zapisywanie składki w bazie"

        /// <summary>
        /// Writes one per-employee total built by GetContributions: a correction and a contribution
        /// record for each negative entry, then a contribution record for each positive entry
        /// followed by its offset links. contributionValue is the sum of the four amounts over the
        /// positive entries only, taken after their offsets. Returns true on every path that does
        /// not throw.
        /// </summary>
        public bool SaveContribution(SKLADKA contribution, DateTime onMonth, int idDocument, out double contributionValue)
        {
            contributionValue = 0;
            // Participant rates for onMonth; when no row matches ID_KIP, the rate fields of the
            // saved contributions stay as created.
            var participantInfo = this.actualDataFromSQL.GetParticipantInfo(new List<int> { contribution.ID_KIP }, onMonth);

            var part = participantInfo?.FirstOrDefault(x => x.ID_KADRY == contribution.ID_KIP);
            // Keyed by the negative entry's IdOkresu, so two negative entries of one employee with
            // the same IdOkresu make Add throw an ArgumentException.
            Dictionary<int, int> oldWithNew = new Dictionary<int, int>(); // tu będą przechowywane ID wygenerowane w bazie dla korekt na plus aby podpiąć je do wyrównania wypłaty

            // Negative entries go first because the positive entries below look up the correction
            // ids created here.
            if (contribution.skladkaOnMinus?.Count > 0)
            {
                foreach (var skladkaOnMinu in contribution.skladkaOnMinus)
                {
                    // mam składkę na minus ale może być na niej korekta na plus dlatego wszystko zapisuję co trzeba
                    IPpkContributionCorrection ppkContributionCorrection = new PpkContributionCorrection(skladkaOnMinu);
                    ppkContributionCorrection.DateCorrection = onMonth;
                    // The next line reads ppkContributionCorrection.Id after this call, so the
                    // repository has to leave the new id on the object for the links to be right.
                    this.ppkContributionCorrectionRepository.AddUpdateCorrection(ppkContributionCorrection);
                    oldWithNew.Add(skladkaOnMinu.IdOkresu, ppkContributionCorrection.Id);

                    // składka z ujemną korektą
                    int yearContribution = 0;
                    int monthContribution = 0;

                    // Year and month come from SKL_ZA_OKRES when it parses as a date, otherwise
                    // from onMonth; for negative entries built by GetContributions that text is
                    // the selected month.
                    if (DateTime.TryParse(skladkaOnMinu.SKL_ZA_OKRES, out var dateOfContribution))
                    {
                        yearContribution = dateOfContribution.Year;
                        monthContribution = dateOfContribution.Month;
                    }

                    IPpkContribution ppkContribution = new PpkContribution();
                    ppkContribution.IdDocument = idDocument;
                    ppkContribution.Year = yearContribution > 0 ? yearContribution : onMonth.Year;
                    ppkContribution.Month = monthContribution > 0 ? monthContribution : onMonth.Month;
                    ppkContribution.EmployeeId = skladkaOnMinu.ID_KIP;
                    ppkContribution.Status = ContributionStatusType.Calculated;
                    // Negative amounts are clamped to 0 before serializing. For entries built by
                    // AddCorrectionAndReturnRestValue all four become 0, so their stored XML and
                    // WplataMiesieczna carry no payment.
                    skladkaOnMinu.UCZ_WAR_POD = skladkaOnMinu.UCZ_WAR_POD < 0 ? 0 : skladkaOnMinu.UCZ_WAR_POD;
                    skladkaOnMinu.UCZ_WAR_DOD = skladkaOnMinu.UCZ_WAR_DOD < 0 ? 0 : skladkaOnMinu.UCZ_WAR_DOD;
                    skladkaOnMinu.FIR_WAR_POD = skladkaOnMinu.FIR_WAR_POD < 0 ? 0 : skladkaOnMinu.FIR_WAR_POD;
                    skladkaOnMinu.FIR_WAR_DOD = skladkaOnMinu.FIR_WAR_DOD < 0 ? 0 : skladkaOnMinu.FIR_WAR_DOD;

                    var returnText = string.Empty;
                    // The whole entry, offset lists included, is stored as XML; RecalculateSkladka
                    // and CompleteContributionSummaryFromDal read it back as SKLADKA.
                    using (StringWriter sww = new StringWriter())
                    {
                        using (XmlWriter writer = XmlWriter.Create(sww))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SKLADKA));
                            xmlSerializer.Serialize(writer, skladkaOnMinu);
                            returnText = sww.ToString();
                        }
                    }

                    ppkContribution.ContributionXml = returnText;
                    ppkContribution.IdOkresu = skladkaOnMinu.IdOkresu;
                    ppkContribution.PodstawaWynagrodzenia = skladkaOnMinu.PodstawaWynagrodzenia;
                    // WplataMiesieczna is the sum of the four amounts after clamping.
                    ppkContribution.WplataMiesieczna +=
                        skladkaOnMinu.FIR_WAR_DOD +
                        skladkaOnMinu.FIR_WAR_POD +
                        skladkaOnMinu.UCZ_WAR_DOD +
                        skladkaOnMinu.UCZ_WAR_POD;
                    if (part != null)
                    {
                        ppkContribution.Proc_WPL_Podst_Prac = part.Proc_WPL_Podst_Prac;
                        ppkContribution.Proc_WPL_Podst_Firma = part.Proc_WPL_Podst_Firma;
                        ppkContribution.Proc_WPL_Dod_Prac = part.Proc_WPL_Dod_Prac;
                        ppkContribution.Proc_WPL_Dod_Firma = part.Proc_WPL_Dod_Firma;
                    }

                    this.ppkContributionRepository.SavePpkContribution(ppkContribution);
                }
            }

            // Positive entries carry the amounts left after offsets; each saved id becomes
            // IdOryginalContribution of every offset link written right after it.
            if (contribution.skladkaOnPlus?.Count > 0)
            {
                foreach (var skladkaOnPlu in contribution.skladkaOnPlus)
                {
                    int yearContribution = 0;
                    int monthContribution = 0;

                    if (DateTime.TryParse(skladkaOnPlu.SKL_ZA_OKRES, out var dateOfContribution))
                    {
                        yearContribution = dateOfContribution.Year;
                        monthContribution = dateOfContribution.Month;
                    }

                    IPpkContribution ppkContribution = new PpkContribution();
                    ppkContribution.IdDocument = idDocument;
                    ppkContribution.Year = yearContribution > 0 ? yearContribution : onMonth.Year;
                    ppkContribution.Month = monthContribution > 0 ? monthContribution : onMonth.Month;
                    ppkContribution.EmployeeId = skladkaOnPlu.ID_KIP;
                    ppkContribution.Status = ContributionStatusType.Calculated;
                    var returnText = string.Empty;
                    using (StringWriter sww = new StringWriter())
                    {
                        using (XmlWriter writer = XmlWriter.Create(sww))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SKLADKA));
                            xmlSerializer.Serialize(writer, skladkaOnPlu);
                            returnText = sww.ToString();
                        }
                    }

                    ppkContribution.ContributionXml = returnText;
                    ppkContribution.IdOkresu = skladkaOnPlu.IdOkresu;
                    ppkContribution.PodstawaWynagrodzenia = skladkaOnPlu.PodstawaWynagrodzenia;
                    ppkContribution.WplataMiesieczna +=
                        skladkaOnPlu.FIR_WAR_DOD +
                        skladkaOnPlu.FIR_WAR_POD +
                        skladkaOnPlu.UCZ_WAR_DOD +
                        skladkaOnPlu.UCZ_WAR_POD;
                    // Only positive entries count towards contributionValue.
                    contributionValue += ppkContribution.WplataMiesieczna;
                    if (part != null)
                    {
                        ppkContribution.Proc_WPL_Podst_Prac = part.Proc_WPL_Podst_Prac;
                        ppkContribution.Proc_WPL_Podst_Firma = part.Proc_WPL_Podst_Firma;
                        ppkContribution.Proc_WPL_Dod_Prac = part.Proc_WPL_Dod_Prac;
                        ppkContribution.Proc_WPL_Dod_Firma = part.Proc_WPL_Dod_Firma;
                    }

                    int idOriginalContribution = this.ppkContributionRepository.SavePpkContribution(ppkContribution);

                    // Offsets against this run's negative entries need the correction id created
                    // above for the same IdOkresu; indexing throws KeyNotFoundException when that
                    // negative entry was not saved in this call.
                    if (skladkaOnPlu.correctionsAccoutSkladka?.Count > 0)
                    {
                        foreach (var correction in skladkaOnPlu.correctionsAccoutSkladka)
                        {
                            IPpkContributionCorrectionAccount ppkContributionCorrectionAccount =
                                new PpkContributionCorrectionAccount();
                            ppkContributionCorrectionAccount.EmployeeId = correction.ID_KIP;
                            ppkContributionCorrectionAccount.DateCorrection = onMonth;
                            ppkContributionCorrectionAccount.IdOryginalContribution = idOriginalContribution;
                            int idCorrection = oldWithNew[correction.IdOkresu];
                            ppkContributionCorrectionAccount.IdCorrection = idCorrection;
                            ppkContributionCorrectionAccount.WPL_Podst_Prac = Math.Round(correction.UCZ_WAR_POD, 2, MidpointRounding.AwayFromZero);
                            ppkContributionCorrectionAccount.WPL_Podst_Firma = Math.Round(correction.FIR_WAR_POD, 2, MidpointRounding.AwayFromZero);
                            ppkContributionCorrectionAccount.WPL_Dod_Prac = Math.Round(correction.UCZ_WAR_DOD, 2, MidpointRounding.AwayFromZero);
                            ppkContributionCorrectionAccount.WPL_Dod_Firma = Math.Round(correction.FIR_WAR_DOD, 2, MidpointRounding.AwayFromZero);
                            int idCorrectionAccount =
                                this.ppkContributionCorrectionAccountRepository.AddCorrectionAccount(ppkContributionCorrectionAccount);
                            // Each new allocation record is marked right after it is saved, one id
                            // per call.
                            this.ppkContributionCorrectionRepository.UpdateCorrectionAccountState(new List<int>() { idCorrectionAccount });
                        }
                    }

                    // Offsets against older corrections were fully built in
                    // CreateAccountCorrctionToSkladka; only the contribution id is still missing.
                    if (skladkaOnPlu.correctionsAccout?.Count > 0)
                    {
                        foreach (var correction in skladkaOnPlu.correctionsAccout)
                        {
                            correction.IdOryginalContribution = idOriginalContribution;
                            int idCorrectionAccount = this.ppkContributionCorrectionAccountRepository.AddCorrectionAccount(correction);
                            this.ppkContributionCorrectionRepository.UpdateCorrectionAccountState(new List<int>() { idCorrectionAccount });
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        #region "Zapisywanie danych o korektach (chodzi o ujemne które zostały wysłaniee)"

        /// <summary>
        /// Stores each KOREKTA built by RecalculateSkladka as a sent correction and as an
        /// allocation record pointing at the sent entry, its correction and the contribution it was
        /// spread over, then marks all new allocation records in one call. A null or empty array
        /// writes nothing; the result is true on every path that does not throw.
        /// </summary>
        public bool SaveCorrections(KOREKTA[] dANE_KOREKT)
        {
            if (dANE_KOREKT != null && dANE_KOREKT.Count() > 0)
            {
                List<int> accountCorrectionsWithCheck = new List<int>();
                foreach (var korektum in dANE_KOREKT)
                {
                    PpkContributionCorrectionSent ppkContributionCorrectionSent = new PpkContributionCorrectionSent();
                    ppkContributionCorrectionSent.EmployeeId = korektum.ID_KIP;
                    // Only an exact yyyy-MM text sets Date, to the first day of that month;
                    // otherwise Date keeps its initial value, which the allocation record then
                    // copies.
                    if (DateTime.TryParseExact(korektum.SKL_ZA_OKRES, "yyyy-MM", null, System.Globalization.DateTimeStyles.None, out var date))
                    {
                        ppkContributionCorrectionSent.Date = new DateTime(date.Year, date.Month, 1);
                    }

                    var returnText = string.Empty;
                    using (StringWriter sww = new StringWriter())
                    {
                        using (XmlWriter writer = XmlWriter.Create(sww))
                        {
                            XmlSerializer xmlSerializer = new XmlSerializer(typeof(KOREKTA));
                            xmlSerializer.Serialize(writer, korektum);
                            returnText = sww.ToString();
                        }
                    }

                    ppkContributionCorrectionSent.CorrectionXml = returnText;
                    ppkContributionCorrectionSent.IdContribution = korektum.IdContribution;
                    int idSent = this.ppkContributionCorrectionSentRepository.SavePpkCorrectionSent(ppkContributionCorrectionSent);

                    IPpkContributionCorrectionAccount accountCorrection = new PpkContributionCorrectionAccount();
                    accountCorrection.EmployeeId = korektum.ID_KIP;
                    accountCorrection.CorectionSent = idSent;
                    accountCorrection.DateCorrection = ppkContributionCorrectionSent.Date;
                    accountCorrection.IdCorrection = korektum.IdCorrection;
                    accountCorrection.IdOryginalContribution = korektum.IdContribution;
                    accountCorrection.WPL_Dod_Firma = korektum.FIR_WAR_DOD;
                    accountCorrection.WPL_Dod_Prac = korektum.UCZ_WAR_DOD;
                    accountCorrection.WPL_Podst_Firma = korektum.FIR_WAR_POD;
                    accountCorrection.WPL_Podst_Prac = korektum.UCZ_WAR_POD;
                    // The ids are collected and marked together after the loop; Distinct drops an
                    // id the repository returns twice.
                    accountCorrectionsWithCheck.Add(this.ppkContributionCorrectionAccountRepository.AddCorrectionAccount(accountCorrection));
                }

                // zaznaczon OK czyli że obliczyłem prawidłowo
                if (accountCorrectionsWithCheck?.Count > 0)
                {
                    this.ppkContributionCorrectionRepository.UpdateCorrectionAccountState(
                        accountCorrectionsWithCheck.Distinct().ToList());
                }
            }

            return true;
        }

        #endregion

        #region "Wybranie i przygotowanie korekt które zostaną wysłane do PPK"

        /// <summary>
        /// Fills DANE_KOREKT of listed participants with KOREKTA records that spread each
        /// correction still holding a remainder at onMonth over the employee's stored
        /// contributions. Employees with such corrections but no participant in listaUczestnikow
        /// are skipped.
        /// </summary>
        public void PrepareCorectionToSend(List<UCZESTNIK> listaUczestnikow, DateTime onMonth, List<int> selectedEmployees)
        {
            // wybieram wszystkie korekty które nie zostały przypisane do żadnej składki lub część kwot nie została rozliczona
            // chodzi o przypadki gdy korekta jest robiona w elemencie Dostosowanie Płatności
            var correctionList = this.ppkContributionCorrectionRepository.GetCorrectionsNotAccountedWithRestValue(onMonth);
            if (correctionList?.Count > 0)
            {
                // pobieram listę okresów ułożoną według kolejności list płac
                this.ReadPeriodList();

                // tu mam listę poszczególnych pracowników
                var employeeList = correctionList.Select(x => x.EmployeeId).Distinct().ToList();
                if (employeeList?.Count > 0)
                {
                    foreach (var iPpk in employeeList)
                    {
                        // idKip is written by the lambda below; since FirstOrDefault stops at the
                        // first match, after a match it holds the matched ID_KADRY, equal to iPpk.
                        // An ID_KADRY that is not a positive integer never matches.
                        int idKip = 0;
                        // próbuje wybrać pracownika z listy wcześniej przygotowanej
                        var uczestnicy = listaUczestnikow.FirstOrDefault(x =>
                            int.TryParse(x.ID_KADRY, out idKip) && idKip > 0 && idKip == iPpk);
                        if (uczestnicy != null)
                        {
                            // wybieram już konkretne korekty dla wybranego pracownika
                            var correctionsForParticipant = correctionList.Where(x => x.EmployeeId == idKip).ToList();
                            if (correctionsForParticipant?.Count > 0)
                            {
                                // i teraz biorę każdą korektę i sprawdzam czy gdzieś już nie została rozliczona. Jeżeli tak to wyszukuję składkę
                                // poszukuję wydruku dla danej składki i w XMLu wyszukuję kwoty dla tego typu korekt lub całe korekty na składce i przypisuję to do nowo tworzonej składki
                                var listCorrections = this.GetKorektaAfterCalculated(correctionsForParticipant);
                                if (listCorrections?.Count > 0)
                                {
                                    // The array replaces any DANE_KOREKT already set; a
                                    // participant whose corrections produce no records keeps its
                                    // earlier value.
                                    uczestnicy.DANE_KOREKT = listCorrections.ToArray();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spreads each correction in turn, calling RecalculateCorrection again while it reports a
        /// remainder to follow. returnList is shared by all corrections, so amounts given to a
        /// contribution for an earlier correction are no longer available to later ones.
        /// </summary>
        private List<KOREKTA> GetKorektaAfterCalculated(List<IPpkContributionCorrection> corrections)
        {
            List<KOREKTA> returnList = new List<KOREKTA>();
            foreach (var correction in corrections)
            {
                bool recalcTheSameCorrection = true;
                while (recalcTheSameCorrection)
                {
                    // ponieważ jest możliwość że składki przesunęły się tj. korekta na jedną składkę przypadającą na inny okres
                    // faktycznie została rozliczona w wyniku obliczenia w innym okresie (chodzi tu o MESIĄCE) wówczas korekta tego 
                    // okresu może zostać rozliczona także na innych składkach należących do tego samego okresu. Tu akurat sytuacja
                    // ma miejsce gdy np. na jednego uczestnika (pracownika) zostaną wczytane dwie wypłaty na dwie list (data całej wypłaty + data konkretnej listy
                    recalcTheSameCorrection = this.RecalculateCorrection(returnList, correction);
                }
            }

            return returnList;
        }

        /// <summary>
        /// One step of spreading a correction. When KD.OKRESY gives a positive korygowany for the
        /// correction's IdOkresu and a calculated contribution exists for that period and employee,
        /// only that contribution is used, and true is returned while a remainder is left.
        /// Otherwise the employee's calculated contributions for DateCorrection are used in
        /// SortByPayoutLists order, and false is returned.
        /// </summary>
        private bool RecalculateCorrection(List<KOREKTA> returnList, IPpkContributionCorrection correction)
        {
            int? idPayoutList = null;
            bool foundCostInMonth = false;
            // An IdOkresu of 0 or less skips the lookup and goes straight to the fallback below.
            if (correction.IdOkresu > 0)
            {
                // Example: IdOkresu 12 with korygowany 15 and a contribution on 15 absorbing 60 of
                // 100 leaves 40, sets IdOkresu to 15 and returns true; the next call then looks up
                // korygowany of 15.
                string cmd = $"select korygowany from KD.OKRESY where Id = {correction.IdOkresu}";
                idPayoutList = this.storedProcedureManager.ExecuteQueryWithSingleResult<int?>(cmd);
            }

            // czyli ta korekta już została wykorzystana na składce tj. pochodzi ze składki
            if (idPayoutList.HasValue && idPayoutList.Value > 0)
            {
                // This lookup returns a single contribution for the period, not a list.
                var contribution = this.ppkContributionRepository.GetPpkContributionsByPeriodWtihStatus(idPayoutList.Value, correction.EmployeeId, ContributionStatusType.Calculated);
                if (contribution != null)
                {
                    foundCostInMonth = true;
                    this.RecalculateSkladka(returnList, contribution, correction, idPayoutList.Value);
                }
            }

            if (!foundCostInMonth)
            {
                var contribution = this.ppkContributionRepository.GetPpkContributionByEmployeeIdWithStatus(correction.EmployeeId, correction.DateCorrection, ContributionStatusType.Calculated);
                if (contribution != null && contribution.Count() > 0)
                {
                    if (returnList?.Count > 0)
                    {
                        // Here contributions that already got a share in this run are left out
                        // entirely, whereas in the chain branch RecalculateSkladka only subtracts
                        // those earlier shares.
                        contribution = contribution.Where(x => !returnList.Any(y => x.Id == y.IdContribution)).ToList();
                    }

                    foreach (var ppkContribution in SortByPayoutLists(contribution))
                    {
                        // Passing 0 sets IdOkresu to 0 whenever a remainder is left on the
                        // correction.
                        this.RecalculateSkladka(returnList, ppkContribution, correction, 0);
                        if (correction.WPL_Dod_Prac == 0 && correction.WPL_Dod_Firma == 0 && correction.WPL_Podst_Prac == 0 &&
                            correction.WPL_Podst_Firma == 0)
                        {
                            return false;
                        }
                    }

                    // A remainder left after all contributions stays on the correction object and
                    // is not followed further.
                    return false;
                }
                else
                {
                    return false;
                }
            }

            // Reached only after the chain branch; a remaining amount returns true so
            // GetKorektaAfterCalculated repeats the step with the IdOkresu just set.
            if (correction.WPL_Dod_Prac == 0 && correction.WPL_Dod_Firma == 0 && correction.WPL_Podst_Prac == 0 &&
                correction.WPL_Podst_Firma == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Orders contributions for spreading. With a period chain, contributions whose IdOkresu
        /// comes later in the chain go first and those outside it last: for chain 5, 7, 9 and
        /// periods 5, 9, 3 the order is 9, 5, 3. Without a chain it orders by year and month,
        /// oldest first; ties keep their input order in both cases.
        /// </summary>
        private List<IPpkContribution> SortByPayoutLists(IEnumerable<IPpkContribution> ppkContributions)
        {
            if (this.listPeriodSort.Count > 0)
            {
                List<int> idsPeriod = this.listPeriodSort.Select(x => x.Id1).ToList();
                return ppkContributions.OrderByDescending(d => idsPeriod.IndexOf(d.IdOkresu)).ToList();
            }
            else
            {
                return ppkContributions.OrderBy(x => new DateTime(x.Year, x.Month, 1)).ToList();
            }
        }

        /// <summary>
        /// Gives one stored contribution as much of a correction as it can still absorb, appending
        /// a KOREKTA to returnList and lowering the correction's amounts in place. What is
        /// available is the value in the stored XML minus the recorded allocations for this
        /// contribution and minus the KOREKTA entries already in returnList for it. When anything
        /// is left on the correction, its IdOkresu is set to idOkresu.
        /// </summary>
        private void RecalculateSkladka(
            List<KOREKTA> returnList,
            IPpkContribution ppkContribution,
            IPpkContributionCorrection correction,
            int idOkresu)
        {
            SKLADKA contribution = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SKLADKA));
                using (StringReader sww = new StringReader(ppkContribution.ContributionXml))
                {
                    contribution = (SKLADKA)serializer.Deserialize(sww);
                }
            }
            catch (Exception ex)
            {
                // An unreadable XML leaves contribution null. The contribution is then skipped: the
                // amounts stay unchanged and IdOkresu moves on as it does for a leftover amount.
                FTrace.TraceEvent(SCTTraceEventType.Warning, "PrepareContributionsToSend", ex.StackTrace);
                FTrace.TraceEvent(SCTTraceEventType.Warning, "PrepareContributionsToSend", ex.Message);
                correction.IdOkresu = idOkresu;
            }
            if (contribution != null)
            {
                // zanim zrobię cokolwiek to z tej składki wyluzuję JUŻ rozliczone korekty. One mogły być rozliczone w ramach
                // innej listy w ramach innego przelewu. Tu wyszukuję te korekty i odejmuję to od aktualnie rozliczanej listy
                var accountedCorrections = this.ppkContributionCorrectionAccountRepository.GetCorrectionsForContribution(ppkContribution.Id, true);
                if (accountedCorrections?.Count > 0)
                {
                    // tu używam operatora -= ponieważ  w jakiś tam sposób zawsze będziemy mieli plusową wartość natomiast tu
                    // są to kwoty z mineusem
                    contribution.FIR_WAR_DOD -= Math.Round(accountedCorrections.Select(x => x.WPL_Dod_Firma).Sum(), 2, MidpointRounding.AwayFromZero);
                    contribution.UCZ_WAR_DOD -= Math.Round(accountedCorrections.Select(x => x.WPL_Dod_Prac).Sum(), 2, MidpointRounding.AwayFromZero);
                    contribution.FIR_WAR_POD -= Math.Round(accountedCorrections.Select(x => x.WPL_Podst_Firma).Sum(), 2, MidpointRounding.AwayFromZero);
                    contribution.UCZ_WAR_POD -= Math.Round(accountedCorrections.Select(x => x.WPL_Podst_Prac).Sum(), 2, MidpointRounding.AwayFromZero);
                }

                // Shares given to this contribution earlier in this run are subtracted too, so two
                // corrections cannot use the same amount. Example: a stored FIR_WAR_POD of 100
                // with an earlier KOREKTA of 20 leaves 80.
                var oldCorrection = returnList?.Where(x => x.IdContribution == ppkContribution.Id).ToList();
                if (oldCorrection?.Count > 0)
                {
                    contribution.FIR_WAR_DOD -= Math.Round(oldCorrection.Select(x => x.FIR_WAR_DOD).Sum(), 2, MidpointRounding.AwayFromZero);
                    contribution.UCZ_WAR_DOD -= Math.Round(oldCorrection.Select(x => x.UCZ_WAR_DOD).Sum(), 2, MidpointRounding.AwayFromZero);
                    contribution.FIR_WAR_POD -= Math.Round(oldCorrection.Select(x => x.FIR_WAR_POD).Sum(), 2, MidpointRounding.AwayFromZero);
                    contribution.UCZ_WAR_POD -= Math.Round(oldCorrection.Select(x => x.UCZ_WAR_POD).Sum(), 2, MidpointRounding.AwayFromZero);
                }

                double newDod_Firma = 0;
                double newDod_Prac = 0;
                double newDod_Firma_Podst = 0;
                double newDod_Prac_Podst = 0;
                // Each component gives the smaller of the two: a correction of 50 against 80
                // available takes 50 and drops to 0; a correction of 120 against 80 takes 80 and
                // keeps 40.
                if (contribution.FIR_WAR_POD > 0 && correction.WPL_Podst_Firma > 0)
                {
                    if (correction.WPL_Podst_Firma > contribution.FIR_WAR_POD)
                    {
                        newDod_Firma_Podst = contribution.FIR_WAR_POD;
                        correction.WPL_Podst_Firma = Math.Round(correction.WPL_Podst_Firma - contribution.FIR_WAR_POD, 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        newDod_Firma_Podst = correction.WPL_Podst_Firma;
                        correction.WPL_Podst_Firma = 0;
                    }
                }

                if (contribution.UCZ_WAR_POD > 0 && correction.WPL_Podst_Prac > 0)
                {
                    if (correction.WPL_Podst_Prac > contribution.UCZ_WAR_POD)
                    {
                        newDod_Prac_Podst = contribution.UCZ_WAR_POD;
                        correction.WPL_Podst_Prac = Math.Round(correction.WPL_Podst_Prac - contribution.UCZ_WAR_POD, 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        newDod_Prac_Podst = correction.WPL_Podst_Prac;
                        correction.WPL_Podst_Prac = 0;
                    }
                }

                if (contribution.FIR_WAR_DOD > 0 && correction.WPL_Dod_Firma > 0)
                {
                    if (correction.WPL_Dod_Firma > contribution.FIR_WAR_DOD)
                    {
                        newDod_Firma = contribution.FIR_WAR_DOD;
                        correction.WPL_Dod_Firma = Math.Round(correction.WPL_Dod_Firma - contribution.FIR_WAR_DOD, 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        newDod_Firma = correction.WPL_Dod_Firma;
                        correction.WPL_Dod_Firma = 0;
                    }
                }

                if (contribution.UCZ_WAR_DOD > 0 && correction.WPL_Dod_Prac > 0)
                {
                    if (correction.WPL_Dod_Prac > contribution.UCZ_WAR_DOD)
                    {
                        newDod_Prac = contribution.UCZ_WAR_DOD;
                        correction.WPL_Dod_Prac = Math.Round(correction.WPL_Dod_Prac - contribution.UCZ_WAR_DOD, 2, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        newDod_Prac = correction.WPL_Dod_Prac;
                        correction.WPL_Dod_Prac = 0;
                    }
                }

                // A KOREKTA is produced only when something was allocated; its period text is the
                // contribution's year and month as yyyy-MM, and UCZ_OBNIZ_SKL_POD is copied from
                // the stored entry.
                if (newDod_Firma > 0 || newDod_Prac > 0 || newDod_Firma_Podst > 0 || newDod_Prac_Podst > 0)
                {
                    KOREKTA korekta = new KOREKTA();
                    korekta.IdContribution = ppkContribution.Id;
                    korekta.IdCorrection = correction.Id;
                    korekta.ID_KIP = correction.EmployeeId;
                    korekta.SKL_ZA_OKRES = new DateTime(ppkContribution.Year, ppkContribution.Month, 1).ToString("yyyy-MM");
                    korekta.FIR_WAR_DOD = Math.Round(newDod_Firma, 2, MidpointRounding.AwayFromZero);
                    korekta.FIR_WAR_POD = Math.Round(newDod_Firma_Podst, 2, MidpointRounding.AwayFromZero);
                    korekta.UCZ_WAR_DOD = Math.Round(newDod_Prac, 2, MidpointRounding.AwayFromZero);
                    korekta.UCZ_WAR_POD = Math.Round(newDod_Prac_Podst, 2, MidpointRounding.AwayFromZero);
                    korekta.UCZ_OBNIZ_SKL_POD = contribution.UCZ_OBNIZ_SKL_POD;
                    returnList.Add(korekta);
                }

                // A nonzero remainder in any component records where the next step should
                // continue.
                if (correction.WPL_Dod_Prac != 0 || correction.WPL_Dod_Firma != 0 || correction.WPL_Podst_Prac != 0 ||
                    correction.WPL_Podst_Firma != 0)
                {
                    correction.IdOkresu = idOkresu;
                }
            }
        }

        #endregion
        #region "Pobieranie składek nie rozliczonych"

        /// <summary>
        /// Metoda zwraca listę składki uczestników przygotowane do wysłania.
        /// </summary>
        /// <param name="selectedMonth">Mowa tu o oznaczeniu jakiego miesiące dotyczą te dane.</param>
        /// <param name="perdiods">Lista list płac.</param>
        /// <param name="employeesChoosed">Lista kadry kip dla których zostaną wybrane te składki.</param>
        /// <returns>Lista składek w postaci przygotowanej pod XML wysyłany do PPK.</returns>
        public List<SKLADKA> GetContributions(DateTime selectedMonth, List<int> perdiods, List<int> employeesChoosed)
        {
            // Example of one employee: raw rows with FIR_WAR_POD 100 and -30 give a negative entry
            // of -30 and a positive entry lowered to 70, so the total's FIR_WAR_POD is 70 and
            // dWplataPrzedPotraceniem_WPL_Podst_Firma is also 70, the signed sum of the raw rows.
            List<SKLADKA> contributionsToReturn = new List<SKLADKA>();
            // GroupBy keeps the first-seen order of employees and of the rows within each
            // employee.
            var groupedByEmployee = this.GetContributionForPerdios(perdiods, selectedMonth, employeesChoosed).GroupBy(x => x.ID_KIP);
            if (groupedByEmployee != null && groupedByEmployee.Count() > 0)
            {
                foreach (var grupSKLADKA in groupedByEmployee)
                {
                    SKLADKA contribution = new SKLADKA();
                    List<SKLADKA> skladkaOnPlus = new List<SKLADKA>();
                    List<SKLADKA> skladkaOnMinus = new List<SKLADKA>();
                    int idKip = 0;
                    foreach (var skladka in grupSKLADKA)
                    {
                        idKip = skladka.ID_KIP;
                        contribution.ID_KIP = idKip;
                        contribution.SKL_ZA_OKRES = selectedMonth.ToString("yyyy-MM");
                        // These totals come from the raw signed amounts, before any split or
                        // offset.
                        contribution.dWplataPrzedPotraceniem_WPL_Podst_Prac += skladka.UCZ_WAR_POD;
                        contribution.dWplataPrzedPotraceniem_WPL_Podst_Firma += skladka.FIR_WAR_POD;
                        contribution.dWplataPrzedPotraceniem_WPL_Dod_Prac += skladka.UCZ_WAR_DOD;
                        contribution.dWplataPrzedPotraceniem_WPL_Dod_Firma += skladka.FIR_WAR_DOD;
                        contribution.PodstawaWynagrodzenia += skladka.PodstawaWynagrodzenia;
                        // A basic employee rate from 0.5 inclusive up to 2 exclusive sets
                        // UCZ_OBNIZ_SKL_POD to T; a rate of exactly 2 is not marked.
                        if (skladka.Proc_WPL_Podst_Prac >= 0.5 && skladka.Proc_WPL_Podst_Prac < 2)
                        {
                            skladka.UCZ_OBNIZ_SKL_POD = "T";
                        }

                        // A row with any negative component is split; its non-negative part still
                        // goes to the plus list when some component is above 0.
                        if (skladka.FIR_WAR_DOD < 0 || skladka.FIR_WAR_POD < 0 || skladka.UCZ_WAR_DOD < 0 || skladka.UCZ_WAR_POD < 0)
                        {
                            this.AddCorrectionAndReturnRestValue(skladka, selectedMonth, skladkaOnMinus);
                            if (skladka.FIR_WAR_DOD > 0 || skladka.FIR_WAR_POD > 0 || skladka.UCZ_WAR_DOD > 0 ||
                                skladka.UCZ_WAR_POD > 0)
                            {
                                skladkaOnPlus.Add(skladka);
                            }
                        }
                        else if (skladka.FIR_WAR_DOD >= 0 || skladka.FIR_WAR_POD >= 0 || skladka.UCZ_WAR_DOD >= 0 || skladka.UCZ_WAR_POD >= 0)
                        {
                            // Reached for every row without a negative component, including rows
                            // whose amounts are all 0.
                            skladkaOnPlus.Add(skladka);
                        }
                    }

                    // All negative entries are collected before any positive entry is offset, so
                    // each positive entry can draw on every negative entry of the employee, in row
                    // order.
                    foreach (var skladka in skladkaOnMinus)
                    {
                        if (skladka.Proc_WPL_Podst_Prac >= 0.5 && skladka.Proc_WPL_Podst_Prac < 2)
                        {
                            skladka.UCZ_OBNIZ_SKL_POD = "T";
                        }

                        contribution.ID_KIP = idKip;
                        contribution.skladkaOnMinus.Add(skladka);
                    }

                    foreach (var skladka in skladkaOnPlus)
                    {
                        if (skladka.Proc_WPL_Podst_Prac >= 0.5 && skladka.Proc_WPL_Podst_Prac < 2)
                        {
                            skladka.UCZ_OBNIZ_SKL_POD = "T";
                        }

                        contribution.ID_KIP = idKip;
                        // The total ends with the flag of the last positive entry.
                        contribution.UCZ_OBNIZ_SKL_POD = skladka.UCZ_OBNIZ_SKL_POD;
                        contribution.skladkaOnPlus.Add(skladka);
                        // Offsets run before the amounts are added, so the total holds what
                        // remains after offsets.
                        this.CreateAccountCorrctionToSkladka(skladka, selectedMonth, skladkaOnMinus, contribution);
                        contribution.FIR_WAR_DOD += skladka.FIR_WAR_DOD;
                        contribution.FIR_WAR_POD += skladka.FIR_WAR_POD;
                        contribution.UCZ_WAR_DOD += skladka.UCZ_WAR_DOD;
                        contribution.UCZ_WAR_POD += skladka.UCZ_WAR_POD;
                    }

                    // Only groups with a positive ID_KIP are returned.
                    if (idKip > 0)
                    {
                        contributionsToReturn.Add(contribution);
                    }
                }
            }

            return contributionsToReturn;
        }

        /// <summary>
        /// Splits one row: its negative components go to a new entry appended to skladkaOnMinus and
        /// the row keeps only its non-negative components. Example: FIR_WAR_DOD 5 and UCZ_WAR_POD
        /// -12 give a negative entry with UCZ_WAR_POD -12 and the rest 0, while the row keeps
        /// FIR_WAR_DOD 5 and UCZ_WAR_POD 0. The new entry carries the row's IdOkresu, later the
        /// dictionary key in SaveContribution, and the selected month as its period text.
        /// </summary>
        private void AddCorrectionAndReturnRestValue(
            SKLADKA skladka,
            DateTime selectedMonth,
            List<SKLADKA> skladkaOnMinus)
        {
            SKLADKA newSkladkaOnMinus = new SKLADKA();
            newSkladkaOnMinus.ID_KIP = skladka.ID_KIP;
            newSkladkaOnMinus.FIR_WAR_DOD = skladka.FIR_WAR_DOD > 0 ? 0 : skladka.FIR_WAR_DOD;
            newSkladkaOnMinus.UCZ_WAR_DOD = skladka.UCZ_WAR_DOD > 0 ? 0 : skladka.UCZ_WAR_DOD;
            newSkladkaOnMinus.FIR_WAR_POD = skladka.FIR_WAR_POD > 0 ? 0 : skladka.FIR_WAR_POD;
            newSkladkaOnMinus.UCZ_WAR_POD = skladka.UCZ_WAR_POD > 0 ? 0 : skladka.UCZ_WAR_POD;
            newSkladkaOnMinus.IdOkresu = skladka.IdOkresu;
            newSkladkaOnMinus.SKL_ZA_OKRES = selectedMonth.ToString("yyyy-MM");
            newSkladkaOnMinus.PodstawaWynagrodzenia = skladka.PodstawaWynagrodzenia;
            skladkaOnMinus.Add(newSkladkaOnMinus);
            skladka.FIR_WAR_DOD = skladka.FIR_WAR_DOD < 0 ? 0 : skladka.FIR_WAR_DOD;
            skladka.FIR_WAR_POD = skladka.FIR_WAR_POD < 0 ? 0 : skladka.FIR_WAR_POD;
            skladka.UCZ_WAR_DOD = skladka.UCZ_WAR_DOD < 0 ? 0 : skladka.UCZ_WAR_DOD;
            skladka.UCZ_WAR_POD = skladka.UCZ_WAR_POD < 0 ? 0 : skladka.UCZ_WAR_POD;
        }

        /// <summary>
        /// Passes the arguments unchanged to actualDataFromSQL.
        /// </summary>
        private List<SKLADKA> GetContributionForPerdios(List<int> perdiods, DateTime selectedMonth, List<int> employeesChoosed)
        {
            return this.actualDataFromSQL.GetContributionsPPK(perdiods, selectedMonth, employeesChoosed);
        }

        #endregion
        #region "Pobieranie danch z DAL-a z bazy danych (generalnie ze skladek) do podsumowań"

        /// <summary>
        /// Fills the four payment totals of a summary from every stored contribution of one
        /// employee and document, rounding each entry to cents before summing. Entries with empty
        /// or unreadable XML add nothing, and when the repository returns nothing the summary keeps
        /// its previous totals. Negative entries written by SaveContribution hold zeros and so add
        /// nothing.
        /// </summary>
        public void CompleteContributionSummaryFromDal(
            IContributionsToSendSummaryBase contributionsToSendSummary,
            int idKIP,
            int idDocument)
        {
            // A null summary is ignored without touching the repository.
            if (contributionsToSendSummary == null)
            {
                return;
            }

            var contribution = this.ppkContributionRepository.GetPpkContributionByDocumentIdAndEmployeeID(idKIP, idDocument);
            if (contribution != null && contribution.Count() > 0)
            {
                double wplata_WPL_Podst_Prac = 0;
                double wplata_WPL_Podst_Firma = 0;
                double wplata_WPL_Dod_Prac = 0;
                double wplata_WPL_Dod_Firma = 0;
                foreach (var ppkContribution in contribution)
                {
                    // Entries without XML are skipped without a trace message.
                    if (!string.IsNullOrEmpty(ppkContribution?.ContributionXml))
                    {
                        SKLADKA returnSKLADKA = null;
                        XmlSerializer serializer = new XmlSerializer(typeof(SKLADKA));
                        try
                        {
                            using (StringReader sww = new StringReader(ppkContribution.ContributionXml))
                            {
                                returnSKLADKA = (SKLADKA)serializer.Deserialize(sww);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed read is only traced; the entry is then skipped by the null
                            // check below.
                            FTrace.TraceEvent(SCTTraceEventType.Warning, "CompleteContributionSummaryFromDal", ex.StackTrace);
                            FTrace.TraceEvent(SCTTraceEventType.Warning, "CompleteContributionSummaryFromDal", ex.Message);
                        }

                        if (returnSKLADKA != null)
                        {
                            wplata_WPL_Podst_Prac += Math.Round(returnSKLADKA.UCZ_WAR_POD, 2, MidpointRounding.AwayFromZero);
                            wplata_WPL_Podst_Firma += Math.Round(returnSKLADKA.FIR_WAR_POD, 2, MidpointRounding.AwayFromZero);
                            wplata_WPL_Dod_Prac += Math.Round(returnSKLADKA.UCZ_WAR_DOD, 2, MidpointRounding.AwayFromZero);
                            wplata_WPL_Dod_Firma += Math.Round(returnSKLADKA.FIR_WAR_DOD, 2, MidpointRounding.AwayFromZero);
                        }
                    }
                }

                // The totals are assigned, not added, so earlier values on the summary are
                // replaced.
                contributionsToSendSummary.Wplata_WPL_Podst_Prac = wplata_WPL_Podst_Prac;
                contributionsToSendSummary.Wplata_WPL_Podst_Firma = wplata_WPL_Podst_Firma;
                contributionsToSendSummary.Wplata_WPL_Dod_Prac = wplata_WPL_Dod_Prac;
                contributionsToSendSummary.Wplata_WPL_Dod_Firma = wplata_WPL_Dod_Firma;
            }
        }

        #endregion
    }
}
