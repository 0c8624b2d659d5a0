/*
 * A Windows Forms dialog collects one catalog's settings: an Analysis Services data source, a
 * catalog picked from the databases that server reports, two file locations and a web service URL.
 * On load it lists the server's catalogs through ADOMD.NET. It then fills the other boxes in one
 * of two ways. With one catalog it builds defaults from the server name. With several catalogs and
 * versions it reads the setting elements of an earlier version's config file. Each box's change
 * handler copies its text into an internal field, and the properties hand those fields to the
 * caller after the add or cancel button ends the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Xml;
using Microsoft.AnalysisServices.AdomdClient;
using System.Xml.Schema;

namespace ChangeSettingsRI2010
{
    public class FrmCatalog : System.Windows.Forms.Form
    {
        #region constants

        /// <summary>
        /// Element name, and the values matched against the first attribute of each such element
        /// when reading the config file. Catalog 1 uses the long names and the other catalogs use
        /// the short names plus their number, except for the data source, which uses the same name
        /// in both cases.
        /// </summary>
        internal const string SETTING_NODE = "setting";
        internal const string ATTR_SERVER = "Datasource";
        internal const string ATTR_DB = "Catalog";
        internal const string ATTR_CAT = "Cat";
        internal const string ATTR_XML_LOCATION = "XmlLocation";
        internal const string ATTR_XML_LOC = "XmlLoc";
        internal const string ATTR_XLS_LOCATION = "XlsLocation";
        internal const string ATTR_XLS_LOC = "XlsLoc";
        internal const string ATTR_WEB_URL_LOCATION = "Garranix_Intelligence_reportService_ReportingService";
        internal const string ATTR_WEB_URL_LOC = "R_I_reportService_ReportingService";
        #endregion

        #region locale variabelen
        /// <summary>
        /// Stays 0 with the parameterless constructor, where iAantalCatalogs is also 0, so
        /// VulCatalogDependantData then changes none of the boxes.
        /// </summary>
        private int nummer = 0 ;
        private int aantalVersies = 0;
       
        /// <summary>
        /// A value of 1 selects generated defaults. A value above 1, together with aantalVersies
        /// above 1, selects reading the earlier config file. Any other combination leaves the boxes
        /// as they were set before.
        /// </summary>
        private int iAantalCatalogs;
        /// <summary>
        /// These fields are what the properties return; the change handlers keep each one in step
        /// with its box.
        /// </summary>
        internal String catalog = String.Empty;
        internal String xmlLocation = String.Empty;
        internal String xlsLocation = String.Empty;
        internal String webUrl = String.Empty;
        internal String server = String.Empty;
        private string basisPath = String.Empty;
        /// <summary>
        /// Made the current directory before configFile is opened, so a relative configFile name
        /// resolves inside it.
        /// </summary>
        private string vorigeVersiePath = String.Empty;
        private string configFile = String.Empty;
        /// <summary>
        /// Host part derived from server by txtBoxServer_TextChanged; it is the base of every
        /// generated default location and URL.
        /// </summary>
        private string serverName = String.Empty;
        /// <summary>
        /// Catalog name from the constructor; it is put into the combo box only in the
        /// single-catalog case.
        /// </summary>
        private string strDb = String.Empty;
        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.ComboBox cbxDatabase;
        private System.Windows.Forms.Label lblXmlLocation;
        private System.Windows.Forms.TextBox txtBoxXmllocation;
        private System.Windows.Forms.Label lblXlsLocation;
        private System.Windows.Forms.TextBox txtBoxXlsLocation;
        private System.Windows.Forms.Label lblWebURL;
        private System.Windows.Forms.TextBox txtBoxWebURL;
        private System.Windows.Forms.Button btnCatalogToevoegen;
        private System.Windows.Forms.Button btnCatalogAnnuleren;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtBoxServer;
        #region initialisatie

        public FrmCatalog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// nummer is this catalog's number. It is shown in the title and picks the suffixed config
        /// settings. iAantalCatalogs and iAantalVersies choose where defaults come from.
        /// </summary>
        public FrmCatalog(int iAantalVersies,int nummer, int iAantalCatalogs, string strServer, string strBasisPath, string strVersiePath, string strConfigFile,string database)
        {
            // InitializeComponent must run first because it wires txtBoxServer_TextChanged.
            // Setting txtBoxServer.Text below then already sets server and serverName before Load
            // uses them. An empty strServer changes no text, so server stays empty.
            InitializeComponent();

            this.nummer = nummer;
            this.iAantalCatalogs = iAantalCatalogs;
            this.aantalVersies = iAantalVersies;
            this.Text = "Catalog" + this.nummer.ToString();

            this.txtBoxServer.Text = strServer;
            this.strDb = database;

            this.basisPath = strBasisPath;
            this.vorigeVersiePath = strVersiePath;
            this.configFile = strConfigFile;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region DesignerControls
        /// <summary>
        /// The handlers hooked up here keep the fields in step with the boxes and reload the
        /// catalog list when the server box loses focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDatabase = new System.Windows.Forms.Label();
            this.cbxDatabase = new System.Windows.Forms.ComboBox();
            this.lblXmlLocation = new System.Windows.Forms.Label();
            this.txtBoxXmllocation = new System.Windows.Forms.TextBox();
            this.lblXlsLocation = new System.Windows.Forms.Label();
            this.txtBoxXlsLocation = new System.Windows.Forms.TextBox();
            this.lblWebURL = new System.Windows.Forms.Label();
            this.txtBoxWebURL = new System.Windows.Forms.TextBox();
            this.btnCatalogToevoegen = new System.Windows.Forms.Button();
            this.btnCatalogAnnuleren = new System.Windows.Forms.Button();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtBoxServer = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(71, 63);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(43, 13);
            this.lblDatabase.TabIndex = 0;
            this.lblDatabase.Text = "Catalog";
            // 
            // cbxDatabase
            // 
            this.cbxDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDatabase.FormattingEnabled = true;
            this.cbxDatabase.Location = new System.Drawing.Point(120, 60);
            this.cbxDatabase.Name = "cbxDatabase";
            this.cbxDatabase.Size = new System.Drawing.Size(375, 21);
            this.cbxDatabase.TabIndex = 1;
            this.cbxDatabase.SelectedIndexChanged += new System.EventHandler(this.cbxDatabase_SelectedIndexChanged);
            // 
            // lblXmlLocation
            // 
            this.lblXmlLocation.AutoSize = true;
            this.lblXmlLocation.Location = new System.Drawing.Point(49, 103);
            this.lblXmlLocation.Name = "lblXmlLocation";
            this.lblXmlLocation.Size = new System.Drawing.Size(65, 13);
            this.lblXmlLocation.TabIndex = 2;
            this.lblXmlLocation.Text = "XmlLocation";
            // 
            // txtBoxXmllocation
            // 
            this.txtBoxXmllocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxXmllocation.Location = new System.Drawing.Point(120, 100);
            this.txtBoxXmllocation.Name = "txtBoxXmllocation";
            this.txtBoxXmllocation.Size = new System.Drawing.Size(375, 20);
            this.txtBoxXmllocation.TabIndex = 3;
            this.txtBoxXmllocation.TextChanged += new System.EventHandler(this.txtBoxXmllocation_TextChanged);
            // 
            // lblXlsLocation
            // 
            this.lblXlsLocation.AutoSize = true;
            this.lblXlsLocation.Location = new System.Drawing.Point(52, 143);
            this.lblXlsLocation.Name = "lblXlsLocation";
            this.lblXlsLocation.Size = new System.Drawing.Size(62, 13);
            this.lblXlsLocation.TabIndex = 4;
            this.lblXlsLocation.Text = "XlsLocation\r\n";
            // 
            // txtBoxXlsLocation
            // 
            this.txtBoxXlsLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxXlsLocation.Location = new System.Drawing.Point(120, 140);
            this.txtBoxXlsLocation.Name = "txtBoxXlsLocation";
            this.txtBoxXlsLocation.Size = new System.Drawing.Size(375, 20);
            this.txtBoxXlsLocation.TabIndex = 5;
            this.txtBoxXlsLocation.TextChanged += new System.EventHandler(this.txtBoxXlsLocation_TextChanged);
            // 
            // lblWebURL
            // 
            this.lblWebURL.AutoSize = true;
            this.lblWebURL.Location = new System.Drawing.Point(23, 184);
            this.lblWebURL.Name = "lblWebURL";
            this.lblWebURL.Size = new System.Drawing.Size(91, 13);
            this.lblWebURL.TabIndex = 6;
            this.lblWebURL.Text = "WebService-URL";
            // 
            // txtBoxWebURL
            // 
            this.txtBoxWebURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxWebURL.Location = new System.Drawing.Point(120, 180);
            this.txtBoxWebURL.Name = "txtBoxWebURL";
            this.txtBoxWebURL.Size = new System.Drawing.Size(375, 20);
            this.txtBoxWebURL.TabIndex = 6;
            this.txtBoxWebURL.TextChanged += new System.EventHandler(this.txtBoxWebURL_TextChanged);
            // 
            // btnCatalogToevoegen
            // 
            this.btnCatalogToevoegen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCatalogToevoegen.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnCatalogToevoegen.Location = new System.Drawing.Point(239, 267);
            this.btnCatalogToevoegen.Name = "btnCatalogToevoegen";
            this.btnCatalogToevoegen.Size = new System.Drawing.Size(120, 25);
            this.btnCatalogToevoegen.TabIndex = 7;
            this.btnCatalogToevoegen.Text = "Catalog toevoegen";
            this.btnCatalogToevoegen.UseVisualStyleBackColor = false;
            this.btnCatalogToevoegen.Click += new System.EventHandler(this.btnCatalogToevoegen_Click);
            // 
            // btnCatalogAnnuleren
            // 
            this.btnCatalogAnnuleren.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCatalogAnnuleren.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnCatalogAnnuleren.Location = new System.Drawing.Point(365, 267);
            this.btnCatalogAnnuleren.Name = "btnCatalogAnnuleren";
            this.btnCatalogAnnuleren.Size = new System.Drawing.Size(130, 25);
            this.btnCatalogAnnuleren.TabIndex = 8;
            this.btnCatalogAnnuleren.Text = "Annuleren";
            this.btnCatalogAnnuleren.UseVisualStyleBackColor = false;
            this.btnCatalogAnnuleren.Click += new System.EventHandler(this.btnCatalogAnnuleren_Click);
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(60, 23);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(62, 13);
            this.lblServer.TabIndex = 10;
            this.lblServer.Text = "Datasource";
            // 
            // txtBoxServer
            // 
            this.txtBoxServer.Location = new System.Drawing.Point(120, 23);
            this.txtBoxServer.Name = "txtBoxServer";
            this.txtBoxServer.Size = new System.Drawing.Size(375, 20);
            this.txtBoxServer.TabIndex = 11;
            this.txtBoxServer.TextChanged += new System.EventHandler(this.txtBoxServer_TextChanged);
            this.txtBoxServer.Leave += new System.EventHandler(this.txtBoxServer_Leave);
            // 
            // FrmCatalog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.ClientSize = new System.Drawing.Size(507, 304);
            this.Controls.Add(this.txtBoxServer);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.btnCatalogAnnuleren);
            this.Controls.Add(this.btnCatalogToevoegen);
            this.Controls.Add(this.txtBoxWebURL);
            this.Controls.Add(this.lblWebURL);
            this.Controls.Add(this.txtBoxXlsLocation);
            this.Controls.Add(this.lblXlsLocation);
            this.Controls.Add(this.txtBoxXmllocation);
            this.Controls.Add(this.lblXmlLocation);
            this.Controls.Add(this.cbxDatabase);
            this.Controls.Add(this.lblDatabase);
            this.Name = "FrmCatalog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmCatalog";
            this.Load += new System.EventHandler(this.FrmCatalog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #region Methodes
        /// <summary>
        /// Connects with an empty initial catalog, queries the catalogs schema rowset and replaces
        /// the combo items with the first column of each row. Any failure only shows its message.
        /// The list is cleared after the query runs, so a failed connection leaves the earlier
        /// items in place.
        /// </summary>
        private void Fill_databases()
        {
            AdomdConnection cn = null;
            AdomdDataReader rdr = null;
            try
            {
                string sDatabase = string.Empty;
                // {0} takes the data source and {1} the initial catalog, left empty so the
                // connection is not bound to one database.
                string strServerConnectionDef = string.Format(
                                        "Provider=MSOLAP.4;Persist Security Info=True;Initial Catalog={1};Data Source={0};Extended Properties=\"Client Cache Size=25\";Auto Synch Period=0;Default GUID Dialect=MDGUID_MDX;MDX Compatibility=1;Safety Options=2;MDX Missing Member Mode=Error",
                                        server, string.Empty);
                cn = new AdomdConnection(strServerConnectionDef);
                cn.Open();
                AdomdCommand cmd = cn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "SELECT * FROM $System.DBSchema_catalogs";
                rdr = cmd.ExecuteReader();

                this.cbxDatabase.Items.Clear();
                while (rdr.Read())
                {
                    sDatabase = rdr.GetString(0);
                    this.cbxDatabase.Items.Add(sDatabase);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
            finally
            {
                // Released in finally, so a failed open or read still disposes whatever was
                // created.
                if (rdr != null) rdr.Dispose();
                if (cn != null) cn.Dispose();
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// Order matters here. The catalog list is filled from the constructor's server before a
        /// server read from the config file can replace the box text, and that new server only
        /// reloads the list when the box later loses focus.
        /// </summary>
        private void FrmCatalog_Load(object sender, EventArgs e)
        {
            Fill_databases();
            VulCatalogDependantData();            
        }
        /// <summary>
        /// Setting each box also fires its change handler, which stores the same value again in the
        /// matching field.
        /// </summary>
        private void VulCatalogDependantData()
        {
            if (iAantalCatalogs == 1)
            {
                this.cbxDatabase.Text = strDb;
                this.catalog = this.cbxDatabase.Text.Trim();

                // serverName is derived by txtBoxServer_TextChanged from the server handed to the
                // constructor or typed in the box.
                int iPos = this.serverName.IndexOf("http");
                if (iPos >= 0)
                {
                    this.txtBoxXlsLocation.Text = this.serverName.Trim() + @"\" + "Garranix Intelligence" + @"\" + @"Xls";
                    this.xlsLocation = this.txtBoxXlsLocation.Text;
                    this.txtBoxXmllocation.Text = this.serverName.Trim() + @"\" + "Garranix Intelligence" + @"\" + @"Xml";
                    this.xmlLocation = this.txtBoxXmllocation.Text;
                    this.txtBoxWebURL.Text = this.serverName.Trim() + @"/ReportServer/ReportService.asmx";
                }
                else
                {
                    this.txtBoxXlsLocation.Text = @"\\" + this.serverName.Trim() + @"\" + "Garranix Intelligence" + @"\" + @"Xls";
                    this.xlsLocation = this.txtBoxXlsLocation.Text;
                    this.txtBoxXmllocation.Text = @"\\" + this.serverName.Trim() + @"\" + "Garranix Intelligence" + @"\" + @"Xml";
                    this.xmlLocation = this.txtBoxXmllocation.Text;
                    this.txtBoxWebURL.Text = @"http://" + this.serverName.Trim() + @"/ReportServer/ReportService.asmx";
                }
                this.webUrl = this.txtBoxWebURL.Text;          
            }
            else if (iAantalCatalogs > 1 && aantalVersies > 1) 
            {
                #region uitlezen .config naar labels
                XmlTextReader reader = null;
                try
                {

                    // This changes the process-wide current directory, and it stays changed after
                    // the method returns.
                    System.IO.Directory.SetCurrentDirectory(vorigeVersiePath);
                    reader = new XmlTextReader(configFile);
                    //eerste .config element overslaan
                    reader.Read();
                    while (reader.Read())
                    {
                        // GetAttribute(0) takes the first attribute whatever its name, so a
                        // setting matches only when its name attribute comes first.
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name == SETTING_NODE)
                            {
                                // Catalog 1 uses the unsuffixed setting names. Any other catalog
                                // uses the short name plus its number, e.g. nummer 3 matches
                                // "XlsLoc3", "Cat3" and "Datasource3".
                                if ((this.nummer == 1 && reader.GetAttribute(0) == ATTR_XLS_LOCATION) || (this.nummer != 1 && reader.GetAttribute(0) == (ATTR_XLS_LOC + this.nummer.ToString())))
                                {
                                    // Reads up to the element's end tag and keeps the trimmed
                                    // text. The same pattern repeats for each setting below, and a
                                    // later matching element overwrites an earlier one.
                                    while (reader.Read())
                                        if (reader.NodeType == XmlNodeType.EndElement)
                                            break;
                                        else if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            this.txtBoxXlsLocation.Text = reader.Value.Trim();
                                            this.xlsLocation = this.txtBoxXlsLocation.Text;
                                        }
                                }
                                else if ((this.nummer == 1 && reader.GetAttribute(0) == ATTR_WEB_URL_LOCATION) || (this.nummer != 1 && reader.GetAttribute(0) == (ATTR_WEB_URL_LOC + this.nummer.ToString())))
                                {
                                    while (reader.Read())
                                        if (reader.NodeType == XmlNodeType.EndElement)
                                            break;
                                        else if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            this.txtBoxWebURL.Text = reader.Value.Trim();
                                            this.webUrl = this.txtBoxWebURL.Text;
                                        }
                                }
                                else if ((this.nummer == 1 && reader.GetAttribute(0) == ATTR_XML_LOCATION) || (this.nummer != 1 && reader.GetAttribute(0) == (ATTR_XML_LOC + this.nummer.ToString())))
                                {
                                    while (reader.Read())
                                        if (reader.NodeType == XmlNodeType.EndElement)
                                            break;
                                        else if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            this.txtBoxXmllocation.Text = reader.Value.Trim();
                                            this.xmlLocation = this.txtBoxXmllocation.Text;
                                        }
                                }
                                else if ((this.nummer == 1 && reader.GetAttribute(0) == ATTR_DB) || (this.nummer != 1 && reader.GetAttribute(0) == ATTR_CAT + this.nummer.ToString()))
                                {
                                    while (reader.Read())
                                        if (reader.NodeType == XmlNodeType.EndElement)
                                            break;
                                        else if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            this.cbxDatabase.Text = reader.Value.Trim();
                                            this.catalog = this.cbxDatabase.Text.Trim();
                                        }
                                }
                                else if ((this.nummer == 1 && reader.GetAttribute(0) == ATTR_SERVER) || (this.nummer != 1 && reader.GetAttribute(0) == (ATTR_SERVER + this.nummer.ToString())))
                                {
                                    while (reader.Read())
                                        if (reader.NodeType == XmlNodeType.EndElement)
                                            break;
                                        else if (reader.NodeType == XmlNodeType.Text)
                                        {
                                            // Setting the server box fires
                                            // txtBoxServer_TextChanged, which also updates
                                            // serverName, but the catalog list is not reloaded
                                            // here.
                                            this.txtBoxServer.Text = reader.Value.Trim();
                                            this.server = this.txtBoxServer.Text.Trim();
                                        }
                                }
                            }
                        }
                    }
                }
                catch (Exception er)
                {
                    // A missing directory, missing file or malformed XML shows a message. Values
                    // read before the error stay in the boxes and fields.
                    MessageBox.Show(er.Message);
                }
                finally
                {
                    if (reader != null) reader.Close();
                }
                #endregion
            }
        }

        #region properties
        /// <summary>
        /// Read by the caller once the dialog is hidden; after cancel every property returns an
        /// empty string.
        /// </summary>
        internal String Server
        {
            get { return this.server; }
            set { this.server = value; }
        }
        internal String Catalog
        {
            get { return this.catalog; }
            set { this.catalog = value; }
        }

        internal String XmlLocation
        {
            get { return this.xmlLocation; }
            set { this.xmlLocation = value; }
        }

        internal String XlsLocation
        {
            get { return this.xlsLocation; }
            set { this.xlsLocation = value; }
        }

        internal String WebUrl
        {
            get { return this.webUrl; }
            set { this.webUrl = value; }
        }
        #endregion
        /// <summary>
        /// Only a selection from the list updates catalog; this handler does not store text typed
        /// into the box.
        /// </summary>
        private void cbxDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.catalog = this.cbxDatabase.Text.Trim();
        }

        private void txtBoxXmllocation_TextChanged(object sender, EventArgs e)
        {
            this.xmlLocation = this.txtBoxXmllocation.Text;
        }

        private void txtBoxXlsLocation_TextChanged(object sender, EventArgs e)
        {
            this.xlsLocation = this.txtBoxXlsLocation.Text;
        }

        private void txtBoxWebURL_TextChanged(object sender, EventArgs e)
        {
            this.webUrl = this.txtBoxWebURL.Text;
        }

        /// <summary>
        /// Hides rather than closes, so the form is not disposed and the caller can still read the
        /// properties, which hold the current field values.
        /// </summary>
        private void btnCatalogToevoegen_Click(object sender, EventArgs e)
        {
            this.Server = server;
            this.Catalog = catalog;
            this.XmlLocation = xmlLocation;
            this.XlsLocation = xlsLocation;
            this.WebUrl = webUrl;
            this.Hide();      
        }

        /// <summary>
        /// Empties every value before closing, so a caller that reads the properties after cancel
        /// gets empty strings.
        /// </summary>
        private void btnCatalogAnnuleren_Click(object sender, EventArgs e)
        {
            this.Server = string.Empty;
            this.Catalog = string.Empty;
            this.XmlLocation = string.Empty;
            this.XlsLocation = string.Empty;
            this.WebUrl = string.Empty;
            this.Close();
            this.Hide();      
        }

        private void txtBoxServer_TextChanged(object sender, EventArgs e)
        {
            this.server = this.txtBoxServer.Text.Trim();

            int iPos1 = this.server.ToUpper().IndexOf(@"\ACA");
            if (iPos1 >= 0)
            {
                this.serverName = this.server.Substring(0, this.server.IndexOf(@"\"));
            }

            int iPos2 = this.server.IndexOf("http");
            if (iPos2 >= 0)
            {
                int iPosHttp = this.server.IndexOf(@"//");
                int iPosOpGevLocatie = this.server.Substring(iPosHttp + 2).IndexOf(@"/");
                if (iPosHttp >= 0 && iPosOpGevLocatie >= 0)
                {
                    this.serverName = this.server.Substring(0, iPosHttp + 2 + iPosOpGevLocatie);
                }
            }
            
        }

        /// <summary>
        /// Leaving the box reloads the catalog list from the server now typed in it.
        /// </summary>
        private void txtBoxServer_Leave(object sender, EventArgs e)
        {
            Fill_databases();
        }
        #endregion
    }
    /// <summary>
    /// Het hoofdprogramma
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both settings must be applied before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the message loop until the FrmWijzigSettings form closes.
            Application.Run(new FrmWijzigSettings());
        }
    }
}
