/*
 * Holds the Z-03 figures as plain settable properties with no logic. Two of them are nullable, so
 * null can mark a missing value there, while the others read as 0 until set.
 */
using PrilaDex.Payroll.Common.BusinessLayer.Z20;
using PrilaDex.Payroll.GUS.Interfaces;

namespace PrilaDex.Payroll.GUS.BusinessLayer
{
    public class Z03MainData : IZ03MainData
    {
        public Z03MainData()
        {
        }

        public double WynagrodzenieRoczneDodatkoweWBudzetowce { get; set; }
        public double PrzecietnaLiczbaZatrudnionychOgolem { get; set; }
        public double PracujacyDlaKtorychSprawozdawcaJestGlownymMiejscemPracy { get; set; }
        public double? CzasFaktyczniePrzepracowanyOgolem { get; set; }
        public double WynagrodzenieBruttoOgolem { get; set; }
        public double? SkladkiNaUbezpieczeniaEmerytalneRentoweChorobowe { get; set; }
    }
}
