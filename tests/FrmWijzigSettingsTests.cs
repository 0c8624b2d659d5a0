/*
 * Drives the main window end to end: fills its fields, clicks Settings wijzigen and answers each
 * FrmCatalog it opens, then checks the message boxes and the config file in the server's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ChangeSettingsRI2010.Tests
{
    public class FrmWijzigSettingsTests
    {
        static List<string> Wijzig(Server server, string config, int aantalCatalogs, Action<FrmCatalog> antwoord)
        {
            using (FrmWijzigSettings frm = new FrmWijzigSettings())
            {
                frm.Show();
                frm.Controls["txtBoxServer"].Text = server.Url;
                frm.Controls["txtBoxDatabase"].Text = "Verkoop";
                ((NumericUpDown)frm.Controls["nudAantalCatalogs"]).Value = aantalCatalogs;
                frm.Controls["txtBoxBasisPath"].Text = server.Map;
                frm.Controls["txtBoxConfigFile"].Text = config;
                // The click blocks in each ShowDialog while the timers in Beantwoord hand every
                // dialog to antwoord and collect the message box texts.
                var berichten = Dialogen.Beantwoord(() => Dialogen.Klik(frm, "btnSettingsWijzigen"), antwoord);
                // The main window must be enabled again after its dialogs have closed.
                Assert.True(frm.Enabled);
                return berichten;
            }
        }

        [Fact]
        public void Schrijft_de_waarden_van_elke_catalog_in_de_config()
        {
            using (Server server = new Server("Inkoop", "Verkoop"))
            {
                // Only the settings of catalog 1 exist, so ZetSetting must create all five for
                // catalog 2.
                string config = server.Config("R.config", "Datasource", "oud", "Catalog", "Oud", "XmlLocation", "oud", "XlsLocation", "oud",
                                              "Garranix_Intelligence_reportService_ReportingService", "oud");
                var berichten = Wijzig(server, config, 2, f =>
                {
                    // The dialog title is Catalog followed by its number, so n is 1 or 2.
                    string n = f.Text.Substring("Catalog".Length);
                    ((ComboBox)f.Controls["cbxDatabase"]).SelectedItem = n == "1" ? "Verkoop" : "Inkoop";
                    f.Controls["txtBoxXmllocation"].Text = "xml" + n;
                    f.Controls["txtBoxXlsLocation"].Text = "xls" + n;
                    f.Controls["txtBoxWebURL"].Text = "web" + n;
                    Dialogen.Klik(f, "btnCatalogToevoegen");
                });
                Assert.Equal(new[] { "De settings zijn gewijzigd." }, berichten);
                string[] namen = { "Datasource", "Catalog", "XmlLocation", "XlsLocation", "Garranix_Intelligence_reportService_ReportingService",
                                   "Datasource2", "Cat2", "XmlLoc2", "XlsLoc2", "R_I_reportService_ReportingService2" };
                string[] waarden = { server.Url, "Verkoop", "xml1", "xls1", "web1", server.Url, "Inkoop", "xml2", "xls2", "web2" };
                for (int i = 0; i < namen.Length; i++)
                    Assert.Equal(waarden[i], server.Setting(config, namen[i]).InnerText);
                // Created settings carry serializeAs String like the existing ones.
                Assert.Equal("String", server.Setting(config, "Cat2").GetAttribute("serializeAs"));

                // Reading catalog 2 back as a two-version dialog from the written file proves that
                // the numbered names match those FrmCatalog reads.
                FrmCatalog later = new FrmCatalog(2, 2, 2, server.Url, "", server.Map, config, "");
                Dialogen.Toon(later);
                Assert.Equal(new[] { server.Url, "Inkoop", "xml2", "xls2", "web2" }, Dialogen.Waarden(later));
            }
        }

        [Fact]
        public void Annuleren_of_een_ontbrekende_config_verandert_niets()
        {
            using (Server server = new Server("Verkoop"))
            {
                string config = server.Config("R.config", "Datasource", "oud");
                byte[] voor = File.ReadAllBytes(Path.Combine(server.Map, config));
                // Catalog 1 is confirmed and catalog 2 cancelled: no message appears and the file
                // keeps every byte, so the answer for catalog 1 is dropped too.
                Assert.Empty(Wijzig(server, config, 2, f => Dialogen.Klik(f, f.Text == "Catalog1" ? "btnCatalogToevoegen" : "btnCatalogAnnuleren")));
                Assert.Equal(voor, File.ReadAllBytes(Path.Combine(server.Map, config)));
                // A missing config gives one message naming it from the failed load, and Save is
                // never reached, so no file appears.
                Assert.Contains("Ontbreekt.config", Assert.Single(Wijzig(server, "Ontbreekt.config", 1, f => Dialogen.Klik(f, "btnCatalogToevoegen"))));
                Assert.False(File.Exists(Path.Combine(server.Map, "Ontbreekt.config")));
            }
        }
    }
}
