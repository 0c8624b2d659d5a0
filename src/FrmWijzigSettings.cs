/*
 * Lets a user enter the settings of one or more catalogs and writes them into an XML config file.
 * The click handler first opens a modal FrmCatalog for each catalog in turn and keeps its five
 * values. If any dialog comes back with all of them empty, it stops without touching the file.
 * Otherwise it loads the config once, sets every value through ZetSetting and saves, using
 * unnumbered setting names for catalog 1 and numbered ones for the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ChangeSettingsRI2010
{
    /// <summary>
    /// Main window. Opens one FrmCatalog per catalog and writes what the dialogs return into the
    /// config file of the installation folder.
    /// </summary>
    public class FrmWijzigSettings : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtBoxServer;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox txtBoxDatabase;
        private System.Windows.Forms.Label lblAantalCatalogs;
        private System.Windows.Forms.NumericUpDown nudAantalCatalogs;
        private System.Windows.Forms.Label lblBasisPath;
        private System.Windows.Forms.TextBox txtBoxBasisPath;
        private System.Windows.Forms.Label lblVersiePath;
        private System.Windows.Forms.TextBox txtBoxVersiePath;
        private System.Windows.Forms.Label lblConfigFile;
        private System.Windows.Forms.TextBox txtBoxConfigFile;
        private System.Windows.Forms.Button btnSettingsWijzigen;
        private System.Windows.Forms.Button btnAfsluiten;

        #region initialisatie
        public FrmWijzigSettings()
        {
            InitializeComponent();
        }
        #endregion

        #region DesignerControls
        /// <summary>
        /// Minimum and Value of nudAantalCatalogs are both 1, so the click handler always asks for
        /// at least one catalog; Maximum keeps the NumericUpDown default of 100.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblServer = new System.Windows.Forms.Label();
            this.txtBoxServer = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtBoxDatabase = new System.Windows.Forms.TextBox();
            this.lblAantalCatalogs = new System.Windows.Forms.Label();
            this.nudAantalCatalogs = new System.Windows.Forms.NumericUpDown();
            this.lblBasisPath = new System.Windows.Forms.Label();
            this.txtBoxBasisPath = new System.Windows.Forms.TextBox();
            this.lblVersiePath = new System.Windows.Forms.Label();
            this.txtBoxVersiePath = new System.Windows.Forms.TextBox();
            this.lblConfigFile = new System.Windows.Forms.Label();
            this.txtBoxConfigFile = new System.Windows.Forms.TextBox();
            this.btnSettingsWijzigen = new System.Windows.Forms.Button();
            this.btnAfsluiten = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudAantalCatalogs)).BeginInit();
            this.SuspendLayout();
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 23);
            this.lblServer.Name = "lblServer";
            this.lblServer.Text = "Datasource";
            // 
            // txtBoxServer
            // 
            this.txtBoxServer.Location = new System.Drawing.Point(150, 20);
            this.txtBoxServer.Name = "txtBoxServer";
            this.txtBoxServer.Size = new System.Drawing.Size(345, 20);
            this.txtBoxServer.TabIndex = 0;
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(12, 58);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Text = "Catalog";
            // 
            // txtBoxDatabase
            // 
            this.txtBoxDatabase.Location = new System.Drawing.Point(150, 55);
            this.txtBoxDatabase.Name = "txtBoxDatabase";
            this.txtBoxDatabase.Size = new System.Drawing.Size(345, 20);
            this.txtBoxDatabase.TabIndex = 1;
            // 
            // lblAantalCatalogs
            // 
            this.lblAantalCatalogs.AutoSize = true;
            this.lblAantalCatalogs.Location = new System.Drawing.Point(12, 93);
            this.lblAantalCatalogs.Name = "lblAantalCatalogs";
            this.lblAantalCatalogs.Text = "Aantal catalogs";
            // 
            // nudAantalCatalogs
            // 
            this.nudAantalCatalogs.Location = new System.Drawing.Point(150, 90);
            this.nudAantalCatalogs.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAantalCatalogs.Name = "nudAantalCatalogs";
            this.nudAantalCatalogs.Size = new System.Drawing.Size(60, 20);
            this.nudAantalCatalogs.TabIndex = 2;
            this.nudAantalCatalogs.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblBasisPath
            // 
            this.lblBasisPath.AutoSize = true;
            this.lblBasisPath.Location = new System.Drawing.Point(12, 128);
            this.lblBasisPath.Name = "lblBasisPath";
            this.lblBasisPath.Text = "Installatiemap";
            // 
            // txtBoxBasisPath
            // 
            this.txtBoxBasisPath.Location = new System.Drawing.Point(150, 125);
            this.txtBoxBasisPath.Name = "txtBoxBasisPath";
            this.txtBoxBasisPath.Size = new System.Drawing.Size(345, 20);
            this.txtBoxBasisPath.TabIndex = 3;
            // 
            // lblVersiePath
            // 
            this.lblVersiePath.AutoSize = true;
            this.lblVersiePath.Location = new System.Drawing.Point(12, 163);
            this.lblVersiePath.Name = "lblVersiePath";
            this.lblVersiePath.Text = "Map vorige versie";
            // 
            // txtBoxVersiePath
            // 
            this.txtBoxVersiePath.Location = new System.Drawing.Point(150, 160);
            this.txtBoxVersiePath.Name = "txtBoxVersiePath";
            this.txtBoxVersiePath.Size = new System.Drawing.Size(345, 20);
            this.txtBoxVersiePath.TabIndex = 4;
            // 
            // lblConfigFile
            // 
            this.lblConfigFile.AutoSize = true;
            this.lblConfigFile.Location = new System.Drawing.Point(12, 198);
            this.lblConfigFile.Name = "lblConfigFile";
            this.lblConfigFile.Text = "Config-bestand";
            // 
            // txtBoxConfigFile
            // 
            this.txtBoxConfigFile.Location = new System.Drawing.Point(150, 195);
            this.txtBoxConfigFile.Name = "txtBoxConfigFile";
            this.txtBoxConfigFile.Size = new System.Drawing.Size(345, 20);
            this.txtBoxConfigFile.TabIndex = 5;
            // 
            // btnSettingsWijzigen
            // 
            this.btnSettingsWijzigen.Location = new System.Drawing.Point(239, 237);
            this.btnSettingsWijzigen.Name = "btnSettingsWijzigen";
            this.btnSettingsWijzigen.Size = new System.Drawing.Size(120, 25);
            this.btnSettingsWijzigen.TabIndex = 6;
            this.btnSettingsWijzigen.Text = "Settings wijzigen";
            this.btnSettingsWijzigen.Click += new System.EventHandler(this.btnSettingsWijzigen_Click);
            // 
            // btnAfsluiten
            // 
            this.btnAfsluiten.Location = new System.Drawing.Point(365, 237);
            this.btnAfsluiten.Name = "btnAfsluiten";
            this.btnAfsluiten.Size = new System.Drawing.Size(130, 25);
            this.btnAfsluiten.TabIndex = 7;
            this.btnAfsluiten.Text = "Afsluiten";
            this.btnAfsluiten.Click += new System.EventHandler(this.btnAfsluiten_Click);
            // 
            // FrmWijzigSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(507, 274);
            this.Controls.Add(this.btnAfsluiten);
            this.Controls.Add(this.btnSettingsWijzigen);
            this.Controls.Add(this.txtBoxConfigFile);
            this.Controls.Add(this.lblConfigFile);
            this.Controls.Add(this.txtBoxVersiePath);
            this.Controls.Add(this.lblVersiePath);
            this.Controls.Add(this.txtBoxBasisPath);
            this.Controls.Add(this.lblBasisPath);
            this.Controls.Add(this.nudAantalCatalogs);
            this.Controls.Add(this.lblAantalCatalogs);
            this.Controls.Add(this.txtBoxDatabase);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.txtBoxServer);
            this.Controls.Add(this.lblServer);
            this.Name = "FrmWijzigSettings";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings wijzigen";
            ((System.ComponentModel.ISupportInitialize)(this.nudAantalCatalogs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Events
        private void btnSettingsWijzigen_Click(object sender, EventArgs e)
        {
            int aantalCatalogs = (int)this.nudAantalCatalogs.Value;
            string vorigeVersiePath = this.txtBoxVersiePath.Text.Trim();
            // A non-empty previous-version folder gives 2, and the tests show the dialogs then
            // reading earlier values from the config in that folder; an empty one gives 1.
            int aantalVersies = vorigeVersiePath.Length > 0 ? 2 : 1;
            string basisPath = this.txtBoxBasisPath.Text.Trim();
            string configFile = this.txtBoxConfigFile.Text.Trim();
            // Path.Combine returns configFile alone when it is an absolute path, so the base
            // folder is then ignored.
            string configPath = Path.Combine(basisPath, configFile);
            List<string[]> catalogs = new List<string[]>();
            for (int nummer = 1; nummer <= aantalCatalogs; nummer++)
            {
                // Each dialog gets its number, the total and the bare config name; its values are
                // read inside the using block, before Dispose.
                using (FrmCatalog frmCatalog = new FrmCatalog(aantalVersies, nummer, aantalCatalogs, this.txtBoxServer.Text.Trim(), basisPath,
                                                              vorigeVersiePath, configFile, this.txtBoxDatabase.Text.Trim()))
                {
                    frmCatalog.ShowDialog(this);
                    // Under Mono a dialog that ends with Hide leaves its owner disabled.
                    this.Enabled = true;
                    string[] waarden = { frmCatalog.Server, frmCatalog.Catalog, frmCatalog.XmlLocation, frmCatalog.XlsLocation, frmCatalog.WebUrl };
                    // Annuleren leaves every value empty: then nothing is written.
                    if (string.Concat(waarden).Length == 0)
                        return;
                    // The return above also drops the catalogs already answered, so either all
                    // catalogs are written or none.
                    catalogs.Add(waarden);
                }
            }

            // A failure such as a missing config, whose exception message names the file, ends in
            // a message box; Save comes after all changes, so a failure before it leaves the file
            // unchanged.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(configPath);
                for (int nummer = 1; nummer <= aantalCatalogs; nummer++)
                {
                    // Index i pairs each name with the same position in waarden; for catalog 2 the
                    // tests expect Datasource2, Cat2 and so on.
                    string[] namen = nummer == 1
                        ? new string[] { FrmCatalog.ATTR_SERVER, FrmCatalog.ATTR_DB, FrmCatalog.ATTR_XML_LOCATION, FrmCatalog.ATTR_XLS_LOCATION, FrmCatalog.ATTR_WEB_URL_LOCATION }
                        : new string[] { FrmCatalog.ATTR_SERVER + nummer, FrmCatalog.ATTR_CAT + nummer, FrmCatalog.ATTR_XML_LOC + nummer, FrmCatalog.ATTR_XLS_LOC + nummer, FrmCatalog.ATTR_WEB_URL_LOC + nummer };
                    for (int i = 0; i < namen.Length; i++)
                        ZetSetting(doc, namen[i], catalogs[nummer - 1][i]);
                }
                doc.Save(configPath);
                MessageBox.Show("De settings zijn gewijzigd.");
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        private void btnAfsluiten_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Methodes
        /// <summary>
        /// Sets the value of the setting with this name. A setting that is not in the file yet is
        /// added after the last setting of the same group.
        /// </summary>
        private static void ZetSetting(XmlDocument doc, string naam, string waarde)
        {
            XmlNodeList settings = doc.GetElementsByTagName(FrmCatalog.SETTING_NODE);
            XmlElement setting = null;
            // When several settings share one name, the loop keeps the last match, and only that
            // one is changed.
            foreach (XmlElement bestaand in settings)
                if (bestaand.GetAttribute("name") == naam)
                    setting = bestaand;
            if (setting == null)
            {
                setting = doc.CreateElement(FrmCatalog.SETTING_NODE);
                setting.SetAttribute("name", naam);
                setting.SetAttribute("serializeAs", "String");
                setting.AppendChild(doc.CreateElement("value"));
                settings[settings.Count - 1].ParentNode.AppendChild(setting);
            }
            setting["value"].InnerText = waarde;
        }
        #endregion
    }
}
