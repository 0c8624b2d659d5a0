using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChangeSettingsRI2010.Tests
{
    /// <summary>
    /// The stand-in OLAP server on a free loopback port; its catalogs are the sub-folders of Map,
    /// where the tests also keep their config files.
    /// </summary>
    sealed class Server : IDisposable
    {
        public readonly string Map = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        public readonly string Url;
        private readonly Process proces;

        public Server(params string[] catalogs)
        {
            Directory.CreateDirectory(Map);
            foreach (string catalog in catalogs)
                Directory.CreateDirectory(Path.Combine(Map, catalog));
            string prefix = "http://127.0.0.1:" + VrijePoort() + "/olap/";
            proces = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "OlapServer.exe") + "\" " + prefix + " \"" + Map + "\"")
                                   { UseShellExecute = false, RedirectStandardOutput = true });
            proces.StandardOutput.ReadLine();
            Url = prefix + "msmdpump.dll";
        }

        public static int VrijePoort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int poort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return poort;
        }

        /// <summary>Writes a config file with these settings (name, value, name, value, ...).</summary>
        public string Config(string naam, params string[] settings)
        {
            string xml = "";
            for (int i = 0; i < settings.Length; i += 2)
                xml += "<setting name=\"" + settings[i] + "\" serializeAs=\"String\"><value>" + settings[i + 1] + "</value></setting>";
            File.WriteAllText(Path.Combine(Map, naam), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><applicationSettings><R.Properties.Settings>"
                                                       + xml + "</R.Properties.Settings></applicationSettings></configuration>");
            return naam;
        }

        public XmlElement Setting(string config, string naam)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Map, config));
            return (XmlElement)doc.SelectSingleNode("//setting[@name='" + naam + "']");
        }

        public void Dispose()
        {
            proces.Kill();
            proces.WaitForExit();
            Directory.Delete(Map, true);
        }
    }

    static class Dialogen
    {
        /// <summary>
        /// Runs toon. Each message box that opens meanwhile is closed and its text returned; each
        /// FrmCatalog that opens is handed once to antwoord, which must end it. Under Mono a timer
        /// does not tick again while its handler runs, so message boxes have a timer of their own.
        /// </summary>
        public static List<string> Beantwoord(Action toon, Action<FrmCatalog> antwoord)
        {
            List<string> berichten = new List<string>();
            HashSet<Form> gezien = new HashSet<Form>();
            Exception fout = null;
            using (Timer berichtTimer = new Timer { Interval = 50 })
            using (Timer dialoogTimer = new Timer { Interval = 50 })
            {
                berichtTimer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm" && gezien.Add(f)).ToArray())
                    {
                        berichten.Add((string)MonoVeld(form.GetType(), "msgbox_text", form));
                        form.Close();
                    }
                };
                dialoogTimer.Tick += delegate
                {
                    // Under Mono a dialog is visible during Load already; it is answered once shown.
                    foreach (FrmCatalog form in Application.OpenForms.OfType<FrmCatalog>().Where(f => f.Visible && (bool)MonoVeld(typeof(Form), "shown_raised", f) && gezien.Add(f)).ToArray())
                        try
                        {
                            antwoord(form);
                        }
                        catch (Exception er)
                        {
                            fout = er;
                            form.Hide();
                        }
                };
                berichtTimer.Start();
                dialoogTimer.Start();
                toon();
            }
            if (fout != null)
                throw fout;
            return berichten;
        }

        static object MonoVeld(Type type, string veld, Form form)
        {
            return type.GetField(veld, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Shows the dialog, lets eerst edit it, clicks knop, and disposes the dialog.</summary>
        public static List<string> Toon(FrmCatalog frm, string knop = "btnCatalogToevoegen", Action<FrmCatalog> eerst = null)
        {
            return Beantwoord(() => { using (frm) frm.ShowDialog(); }, f =>
            {
                eerst?.Invoke(f);
                Klik(f, knop);
            });
        }

        public static string[] Waarden(FrmCatalog frm)
        {
            return new[] { frm.Server, frm.Catalog, frm.XmlLocation, frm.XlsLocation, frm.WebUrl };
        }

        public static void Klik(Form form, string knop)
        {
            ((Button)form.Controls[knop]).PerformClick();
        }
    }
}
