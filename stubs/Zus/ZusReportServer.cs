// Stands in for the insurer's summary report service for payers (SOAP 1.1 over HTTPS with basic
// authentication): a local server on 127.0.0.1 with a self-signed certificate made at start by
// the openssl tool. It answers pobierzRaporty with the reports handed to it for the asked tax
// number that were generated after the asked date; wrong credentials get status "1" with a
// description, as a refused call does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Stubs.Zus
{
    /// <summary>
    /// Serves pobierzRaporty from a free loopback port picked by binding to port 0. A background
    /// thread accepts one connection at a time, completes a TLS 1.2 handshake with the generated
    /// certificate, and then reads HTTP/1.1 requests by hand on that connection until an empty
    /// request line or an error ends it. A request whose basic credentials do not match UserName
    /// and UserPassword gets 401 and the connection stays open. Any other request is parsed as
    /// SOAP, its date and tax number are added to Requests, and it is answered from Reports.
    /// Dispose stops the listener, which makes the pending accept throw and ends the thread.
    /// </summary>
    public class ZusReportServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public ZusReportServer(string login, string password, string userName, string userPassword)
        {
            Login = login;
            Password = password;
            UserName = userName;
            UserPassword = userPassword;
            Certificate = MakeCertificate();
            listener.Start();
            Url = "https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/raportyZla";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The service address, for the setting the client reads.
        /// </summary>
        public string Url { get; }

        public X509Certificate2 Certificate { get; }

        public string Login { get; }

        public string Password { get; }

        public string UserName { get; }

        public string UserPassword { get; }

        /// <summary>
        /// Reports by payer tax number: generation time and zipped content.
        /// </summary>
        public List<Tuple<string, DateTime, byte[]>> Reports { get; } = new List<Tuple<string, DateTime, byte[]>>();

        /// <summary>
        /// The dates and tax numbers asked for.
        /// </summary>
        public List<Tuple<DateTime, string>> Requests { get; } = new List<Tuple<DateTime, string>>();

        public void Dispose()
        {
            listener.Stop();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    using (client)
                    using (var ssl = new SslStream(client.GetStream()))
                    {
                        ssl.AuthenticateAsServer(Certificate, false, SslProtocols.Tls12, false);
                        while (Answer(ssl))
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Answers one request; false when the connection is done.
        /// </summary>
        private bool Answer(Stream stream)
        {
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var line = ReadLine(stream);
            if (string.IsNullOrEmpty(line))
            {
                return false;
            }

            for (var header = ReadLine(stream); !string.IsNullOrEmpty(header); header = ReadLine(stream))
            {
                var colon = header.IndexOf(':');
                headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
            }

            if (headers.TryGetValue("Expect", out var expect) && expect.StartsWith("100"))
            {
                Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
            }

            var body = new byte[headers.TryGetValue("Content-Length", out var length) ? int.Parse(length) : 0];
            for (int read = 0; read < body.Length;)
            {
                read += stream.Read(body, read, body.Length - read);
            }

            var expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(UserName + ":" + UserPassword));
            if (!headers.TryGetValue("Authorization", out var authorization) || authorization != expected)
            {
                Write(stream, "HTTP/1.1 401 Unauthorized\r\nWWW-Authenticate: Basic realm=\"raporty\"\r\nContent-Length: 0\r\n\r\n");
                return true;
            }

            var answer = Encoding.UTF8.GetBytes(Reply(XDocument.Parse(Encoding.UTF8.GetString(body))));
            Write(stream, "HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + answer.Length + "\r\n\r\n");
            stream.Write(answer, 0, answer.Length);
            return true;
        }

        private string Reply(XDocument request)
        {
            string Value(string name) => request.Descendants().First(e => e.Name.LocalName == name).Value;
            var ns = request.Descendants().First(e => e.Name.LocalName == "pobierzRaporty").Name.Namespace;
            var dateFrom = XmlConvert.ToDateTime(Value("dataOd"), XmlDateTimeSerializationMode.RoundtripKind);
            Requests.Add(Tuple.Create(dateFrom, Value("nip")));

            var response = new XElement(ns + "pobierzRaportyResponse");
            if (Value("login") != Login || Value("haslo") != Password)
            {
                response.Add(new XElement(ns + "status", "1"), new XElement(ns + "opis", "Niepoprawny login lub hasło."));
            }
            else
            {
                response.Add(new XElement(ns + "status", "0"), new XElement(ns + "opis", "OK"), new XElement(ns + "raporty",
                    Reports.Where(r => r.Item1 == Value("nip") && r.Item2 > dateFrom).Select(r => new XElement(ns + "raport",
                        new XElement(ns + "dataWygenerowania", XmlConvert.ToString(r.Item2, XmlDateTimeSerializationMode.RoundtripKind)),
                        new XElement(ns + "zawartosc", Convert.ToBase64String(r.Item3))))));
            }

            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            return new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", soap), new XElement(soap + "Body", response)).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// A self-signed certificate for 127.0.0.1, made with the openssl tool.
        /// </summary>
        private static X509Certificate2 MakeCertificate()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Run(folder, "req -x509 -newkey rsa:2048 -nodes -subj /CN=127.0.0.1 -days 2 -keyout key.pem -out cert.pem");
                Run(folder, "pkcs12 -export -inkey key.pem -in cert.pem -out cert.pfx -passout pass:stub -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                return new X509Certificate2(File.ReadAllBytes(Path.Combine(folder, "cert.pfx")), "stub", X509KeyStorageFlags.Exportable);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private static void Run(string folder, string arguments)
        {
            var start = new ProcessStartInfo("openssl", arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("openssl " + arguments + ": " + error);
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }

            return line.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
