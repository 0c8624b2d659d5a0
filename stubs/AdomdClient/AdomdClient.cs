// Stand-in for Microsoft.AnalysisServices.AdomdClient: the NuGet package fails under Mono
// (it calls the Windows-only GetConsoleWindow). Only the members that FrmCatalog.Fill_databases
// calls are here. A command is sent as an XMLA Execute (SOAP over HTTP POST) to the Data Source
// URL, and the rows of the returned rowset are read.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Xml;

namespace Microsoft.AnalysisServices.AdomdClient
{
    public class AdomdConnection : IDisposable
    {
        internal Uri DataSource;
        internal string InitialCatalog = string.Empty;
        private readonly DbConnectionStringBuilder connectionString = new DbConnectionStringBuilder();

        public AdomdConnection(string connectionString)
        {
            this.connectionString.ConnectionString = connectionString;
        }

        public void Open()
        {
            object dataSource, initialCatalog;
            connectionString.TryGetValue("Data Source", out dataSource);
            // Only an absolute http or https Data Source is accepted and anything else throws
            // ArgumentException, unlike ADOMD.NET, which also connects to a server given by name,
            // such as a host with an instance.
            if (!Uri.TryCreate(Convert.ToString(dataSource), UriKind.Absolute, out DataSource)
                || (DataSource.Scheme != Uri.UriSchemeHttp && DataSource.Scheme != Uri.UriSchemeHttps))
                throw new ArgumentException("Data Source '" + dataSource + "' is not an http URL.");
            if (connectionString.TryGetValue("Initial Catalog", out initialCatalog))
                InitialCatalog = Convert.ToString(initialCatalog);
        }

        public AdomdCommand CreateCommand()
        {
            return new AdomdCommand(this);
        }

        /// <summary>
        /// Dispose only clears the URL, because each ExecuteReader sends its own HTTP request;
        /// ADOMD.NET closes its open connection here.
        /// </summary>
        public void Dispose()
        {
            DataSource = null;
        }
    }

    public class AdomdCommand
    {
        private const string XMLA = "urn:schemas-microsoft-com:xml-analysis";
        private readonly AdomdConnection connection;

        internal AdomdCommand(AdomdConnection connection)
        {
            this.connection = connection;
        }

        public CommandType CommandType { get; set; }
        public string CommandText { get; set; }

        public AdomdDataReader ExecuteReader()
        {
            if (connection.DataSource == null)
                throw new InvalidOperationException("The connection is not open.");
            XmlDocument request = new XmlDocument();
            XmlElement envelope = request.CreateElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement execute = request.CreateElement("Execute", XMLA);
            request.AppendChild(envelope).AppendChild(request.CreateElement("soap", "Body", envelope.NamespaceURI)).AppendChild(execute);
            execute.AppendChild(request.CreateElement("Command", XMLA)).AppendChild(request.CreateElement("Statement", XMLA)).InnerText = CommandText;
            XmlNode properties = execute.AppendChild(request.CreateElement("Properties", XMLA)).AppendChild(request.CreateElement("PropertyList", XMLA));
            properties.AppendChild(request.CreateElement("Format", XMLA)).InnerText = "Tabular";
            if (connection.InitialCatalog.Length > 0)
                properties.AppendChild(request.CreateElement("Catalog", XMLA)).InnerText = connection.InitialCatalog;

            string answer;
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                client.Headers["SOAPAction"] = "\"" + XMLA + ":Execute\"";
                client.Encoding = System.Text.Encoding.UTF8;
                try
                {
                    answer = client.UploadString(connection.DataSource, request.OuterXml);
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    using (StreamReader body = new StreamReader(ex.Response.GetResponseStream()))
                        answer = body.ReadToEnd();
                }
            }
            XmlDocument response = new XmlDocument();
            response.LoadXml(answer);
            XmlNode fault = response.SelectSingleNode("//*[local-name()='Fault']/faultstring");
            if (fault != null)
                throw new InvalidOperationException(fault.InnerText);
            XmlNamespaceManager names = new XmlNamespaceManager(response.NameTable);
            names.AddNamespace("r", XMLA + ":rowset");
            return new AdomdDataReader(response.SelectNodes("//r:root/r:row", names));
        }
    }

    public class AdomdDataReader : IDisposable
    {
        private readonly XmlNodeList rows;
        private int current = -1;

        internal AdomdDataReader(XmlNodeList rows)
        {
            this.rows = rows;
        }

        public bool Read()
        {
            return ++current < rows.Count;
        }

        public string GetString(int ordinal)
        {
            return rows[current].ChildNodes[ordinal].InnerText;
        }

        public void Dispose()
        {
            current = rows.Count;
        }
    }
}
