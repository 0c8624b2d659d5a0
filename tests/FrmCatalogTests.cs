/*
 * Tests the catalog dialog against the OLAP server process that Server starts, whose catalogs are
 * the sub-folders of its temporary folder. Each test shows a FrmCatalog through Dialogen.Toon. It
 * can edit the dialog in the eerst callback before a button is clicked. It then checks the message
 * box texts that Toon returns and the five values the dialog exposes.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ChangeSettingsRI2010.Tests
{
    public class FrmCatalogTests
    {
        static string[] Catalogs(Form frm)
        {
            return ((ComboBox)frm.Controls["cbxDatabase"]).Items.Cast<string>().ToArray();
        }

        /// <summary>
        /// Focusing the server box first makes the second assignment move focus out of it, which
        /// the first test relies on to make the dialog query the server again.
        /// </summary>
        static void VerlaatDatasource(Form frm)
        {
            frm.ActiveControl = frm.Controls["txtBoxServer"];
            frm.ActiveControl = frm.Controls["cbxDatabase"];
        }

        [Fact]
        public void Catalogs_van_de_server_bij_laden_en_bij_verlaten_van_de_datasource()
        {
            using (Server server = new Server("Inkoop", "Verkoop"))
            {
                string[] geladen = null, verlaten = null, onbereikbaar = null;
                FrmCatalog frm = new FrmCatalog(1, 1, 1, server.Url, server.Map, "", "R.config", "Verkoop");
                var berichten = Dialogen.Toon(frm, eerst: f =>
                {
                    geladen = Catalogs(f);
                    // Budget is created after loading, so it can only appear if leaving the data
                    // source queries again; the server sorts catalogs, which puts it first.
                    Directory.CreateDirectory(Path.Combine(server.Map, "Budget"));
                    VerlaatDatasource(f);
                    verlaten = Catalogs(f);
                    // VrijePoort returns a port whose listener was just stopped, so nothing
                    // answers there and the query fails.
                    f.Controls["txtBoxServer"].Text = "http://127.0.0.1:" + Server.VrijePoort() + "/olap/msmdpump.dll";
                    VerlaatDatasource(f);
                    onbereikbaar = Catalogs(f);
                });
                Assert.Equal(new[] { "Inkoop", "Verkoop" }, geladen);
                Assert.Equal(new[] { "Budget", "Inkoop", "Verkoop" }, verlaten);
                // The failed query keeps the previous list, and its message box is the only one in
                // the whole test.
                Assert.Equal(verlaten, onbereikbaar);
                Assert.Single(berichten);
            }
        }

        [Fact]
        public void Waarden_uit_de_config_van_de_vorige_versie()
        {
            using (Server server = new Server("Een"))
            {
                string config = server.Config("R.config", "Datasource", "srv1", "Catalog", "Een", "XmlLocation", "xml1", "XlsLocation", "xls1",
                                              "Garranix_Intelligence_reportService_ReportingService", "web1", "Datasource3", "srv3", "Cat3", "Drie",
                                              "XmlLoc3", "xml3", "XlsLoc3", "xls3", "R_I_reportService_ReportingService3", "web3");
                // Two versions with the previous-version folder set: catalog 1 reads the
                // unnumbered names and catalog 3 those ending in 3, instead of the server Url
                // passed in.
                FrmCatalog een = new FrmCatalog(2, 1, 3, server.Url, server.Map, server.Map, config, "");
                FrmCatalog drie = new FrmCatalog(2, 3, 3, server.Url, server.Map, server.Map, config, "");
                // The config named for catalog 2 does not exist, which gives exactly one message
                // naming the file.
                FrmCatalog ontbreekt = new FrmCatalog(2, 2, 3, server.Url, server.Map, server.Map, "Ontbreekt.config", "");
                Assert.Empty(Dialogen.Toon(een));
                Assert.Empty(Dialogen.Toon(drie));
                Assert.Contains("Ontbreekt.config", Assert.Single(Dialogen.Toon(ontbreekt)));
                Assert.Equal(new[] { "srv1", "Een", "xml1", "xls1", "web1" }, Dialogen.Waarden(een));
                Assert.Equal(new[] { "srv3", "Drie", "xml3", "xls3", "web3" }, Dialogen.Waarden(drie));
            }
        }

        [Fact]
        public void Toevoegen_geeft_de_gekozen_waarden_en_annuleren_geeft_niets()
        {
            using (Server server = new Server("Verkoop"))
            {
                string[] getoond = null;
                FrmCatalog toegevoegd = new FrmCatalog(1, 1, 1, server.Url, server.Map, "", "R.config", "Verkoop");
                Dialogen.Toon(toegevoegd, eerst: f =>
                {
                    // Edited before the click, so the returned values must follow the controls
                    // rather than the defaults the dialog filled in.
                    f.Controls["txtBoxXlsLocation"].Text = @"\\elders\Xls";
                    getoond = new[] { f.Controls["txtBoxServer"].Text, f.Controls["cbxDatabase"].Text, f.Controls["txtBoxXmllocation"].Text,
                                      f.Controls["txtBoxXlsLocation"].Text, f.Controls["txtBoxWebURL"].Text };
                });
                Assert.Equal(getoond, Dialogen.Waarden(toegevoegd));

                FrmCatalog geannuleerd = new FrmCatalog(1, 1, 1, server.Url, server.Map, "", "R.config", "Verkoop");
                Dialogen.Toon(geannuleerd, "btnCatalogAnnuleren");
                // Annuleren leaves all five values empty, the case FrmWijzigSettings takes as the
                // signal to write nothing.
                Assert.Equal(new[] { "", "", "", "", "" }, Dialogen.Waarden(geannuleerd));
            }
        }

        [Fact]
        public void Standaardwaarden_voor_een_catalog_komen_van_de_meegegeven_server()
        {
            using (Server server = new Server("Verkoop"))
            {
                string datasource = null, catalog = null;
                // This data source is not an http URL, so the catalog query fails with one
                // message, yet the dialog keeps the text and builds the default paths and web URL
                // from its host srv01.
                FrmCatalog aca = new FrmCatalog(1, 1, 1, @"srv01\Aca2010", server.Map, "", "R.config", "Verkoop");
                Assert.Single(Dialogen.Toon(aca, eerst: f => datasource = f.Controls["txtBoxServer"].Text));
                Assert.Equal(@"srv01\Aca2010", datasource);
                Assert.Equal(new[] { @"\\srv01\Garranix Intelligence\Xml", @"\\srv01\Garranix Intelligence\Xls", "http://srv01/ReportServer/ReportService.asmx" },
                             Dialogen.Waarden(aca).Skip(2));

                FrmCatalog http = new FrmCatalog(1, 1, 1, server.Url, server.Map, "", "R.config", "Verkoop");
                Assert.Empty(Dialogen.Toon(http, eerst: f => catalog = f.Controls["cbxDatabase"].Text));
                Assert.Equal("Verkoop", catalog);
                // Scheme, host and port stay, and only the olap/msmdpump.dll path is swapped for
                // ReportServer/ReportService.asmx.
                Assert.Equal(server.Url.Replace("olap/msmdpump.dll", "ReportServer/ReportService.asmx"), http.WebUrl);
            }
        }
    }
}
