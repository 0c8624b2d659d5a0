// Stand-in for a SQL Server Analysis Services server reached over HTTP (XMLA). Its catalogs are
// the sub-folders of the data folder. It answers "SELECT * FROM $System.DBSchema_catalogs" with a
// row per catalog (CATALOG_NAME first); any other statement gets a SOAP fault.
// Start: mono OlapServer.exe <url-prefix> <data-folder>, e.g. http://127.0.0.1:8765/olap/
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace ChangeSettingsRI2010.Stubs
{
    static class OlapServer
    {
        const string XMLA = "urn:schemas-microsoft-com:xml-analysis";

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Luistert op " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string antwoord;
                try
                {
                    antwoord = Beantwoord(context.Request, args[1]);
                }
                catch (Exception er)
                {
                    context.Response.StatusCode = 500;
                    antwoord = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + SecurityElement.Escape(er.Message) + "</faultstring></soap:Fault>";
                }
                byte[] body = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + antwoord + "</soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static string Beantwoord(HttpListenerRequest request, string dataFolder)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(request.InputStream);
            XmlNamespaceManager names = new XmlNamespaceManager(doc.NameTable);
            names.AddNamespace("x", XMLA);
            XmlNode statement = doc.SelectSingleNode("//x:Execute/x:Command/x:Statement", names);
            if (statement == null || !string.Equals(string.Join(" ", statement.InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)),
                                                    "SELECT * FROM $System.DBSchema_catalogs", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Statement not supported: " + (statement == null ? "(none)" : statement.InnerText));

            StringBuilder rows = new StringBuilder();
            string[] folders = Directory.GetDirectories(dataFolder);
            Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
            foreach (string folder in folders)
            {
                // Each row holds only CATALOG_NAME and DATE_MODIFIED, whereas the Analysis
                // Services catalogs rowset also has other columns, DESCRIPTION among them, so an
                // ordinal past 0 can read a different column here.
                rows.Append("<row><CATALOG_NAME>" + SecurityElement.Escape(Path.GetFileName(folder)) + "</CATALOG_NAME><DATE_MODIFIED>"
                            + XmlConvert.ToString(Directory.GetLastWriteTimeUtc(folder), XmlDateTimeSerializationMode.Utc) + "</DATE_MODIFIED></row>");
            }
            return "<ExecuteResponse xmlns=\"" + XMLA + "\"><return><root xmlns=\"" + XMLA + ":rowset\">" + rows + "</root></return></ExecuteResponse>";
        }
    }
}
