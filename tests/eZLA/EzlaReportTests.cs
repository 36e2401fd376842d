/*
 * Deserializes a fixed report holding two certificates with XmlSerializer and checks how EzlaData
 * presents each one. The first certificate has a PESEL identifier, dates and disease codes. The
 * second has only a passport identifier and empty periods, which covers the missing-field paths. A
 * second test watches PropertyChanged on EzlaDataToImport to see what happens when the matched
 * employee's id is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using PrilaDex.Payroll.eZLA.BusinessLayer;
using Xunit;

namespace PrilaDex.Tests.eZLA
{
    public class EzlaReportTests
    {
        /// <summary>
        /// The second certificate has no status, no dates and an empty okresZwolnienia, which is
        /// why its PESEL is expected to be null and its StartDate empty.
        /// </summary>
        private const string Report =
            "<raportEzla><daneRaportu><typRaportu>1</typRaportu></daneRaportu>" +
            "<dokumentyEzla><daneUbezpieczonego><identyfikator><typ>pesel</typ><wartosc>80010100000</wartosc></identyfikator>" +
            "<imie>Jan</imie><nazwisko>Nowak</nazwisko></daneUbezpieczonego>" +
            "<daneDokumentu><seria>ZY</seria><status>1</status><numer>1234567</numer><dataWystawienia>2024-03-04</dataWystawienia>" +
            "<okresZwolnienia><dataOd>2024-03-04</dataOd><dataDo>2024-03-15</dataDo></okresZwolnienia><okresWSzpitalu/>" +
            "<kodChorobyA>A</kodChorobyA><kodChorobyC>C</kodChorobyC></daneDokumentu></dokumentyEzla>" +
            "<dokumentyEzla><daneUbezpieczonego><identyfikator><typ>paszport</typ><wartosc>XK998877</wartosc></identyfikator></daneUbezpieczonego>" +
            "<daneDokumentu><seria>ZY</seria><numer>7654321</numer><okresZwolnienia/><okresWSzpitalu/></daneDokumentu></dokumentyEzla></raportEzla>";

        [Fact]
        public void CertificatesOfAReportBecomeSickLeaveData()
        {
            var report = (RaportEzla)new XmlSerializer(typeof(RaportEzla)).Deserialize(new StringReader(Report));

            var first = new EzlaData(report.DokumentyEzla[0]);
            var second = new EzlaData(report.DokumentyEzla[1]);

            Assert.Equal("80010100000", first.PESEL);
            // Number joins the series and the number with one space: ZY and 1234567 give "ZY
            // 1234567".
            Assert.Equal("ZY 1234567", first.Number);
            Assert.Equal(new DateTime(2024, 3, 15), first.DataKoncaNiezdolnosci);
            // StartDate stays the yyyy-MM-dd text of dataOd, while the end of incapacity becomes a
            // DateTime.
            Assert.Equal("2024-03-04", first.StartDate);
            // Code concatenates the disease-code fields that are present: A and C give AC.
            Assert.Equal("AC", first.Code);
            // With a passport identifier, PESEL is null and the value goes to SeriaINumerPaszportu
            // instead.
            Assert.Null(second.PESEL);
            Assert.Equal("XK998877", second.SeriaINumerPaszportu);
            Assert.Equal(string.Empty, second.StartDate);
        }

        [Fact]
        public void MatchingTheEmployeeClearsTheStateAndAnnouncesTheId()
        {
            var toImport = new EzlaDataToImport();
            var changed = new List<string>();
            toImport.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.NotEqual(string.Empty, toImport.State);
            // The id is set on the nested employee data, not on the item itself. That alone clears
            // State and raises EmpId on the item.
            toImport.EzlaEmployeeData.id = 5;

            Assert.Equal(string.Empty, toImport.State);
            Assert.Equal(5, toImport.EmpId);
            Assert.Contains("EmpId", changed);
        }
    }
}
