/*
 * Kinds of PPK declaration; members take consecutive values from 0 in declaration order, so
 * inserting one shifts the numbers of every member after it.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum DeclarationType
    {
        REJESTRACJA_PRACOWNIKA,
        ZMIANA_DANYCH_KONTAKTOWO_ADRESOWYCH,
        ZMIANA_ABSE,
        WZNOWIENIE,
        ZMIANA_AWTD_NA,
        ZMIANA_SKL_PRAC,
        ZMIANA_SKL_PREM,
        UCZAWIESZENIE,
        UCZ_ZLE,
        SRP,
        SRP_Rezygnacja,
        SRP_UczestnikA,
        Uczestnik1A,
        Inclusion,
        Except,
        Resignation,
        ChangeContributions,
        ChangeExtraContributions,
    }
}
