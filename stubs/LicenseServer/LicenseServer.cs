// Stand-in for the license web service that the license tool (002_Licensing) calls; the real
// service can't be had. It answers LicenseService's SOAP calls on a loopback port and, being a
// licence server's stand-in, always refuses: the refusal code is computed from the user data
// in the request, and no license is ever sent. It also serves as an HTTP proxy for requests
// sent to it as one, asking for a proxy login when it was started with one.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using DataDynamics.Licensing;
using DataDynamics.Licensing.com.datadynamics.licensing;

namespace LicenseServerStandIn
{
	public sealed class LicenseServer : IDisposable
	{
		const string ServiceNamespace = "http://schemas.datadynamics.example/licensing/2007/04/licenseservice";

		readonly HttpListener listener = new HttpListener();
		readonly string proxyLogin;

		/// <param name="port">Port to listen on</param>
		/// <param name="proxyLogin">"user:password" that requests sent through it as a proxy must
		/// give, or null to ask for none</param>
		public LicenseServer(int port, string proxyLogin)
		{
			this.proxyLogin = proxyLogin;
			listener.Prefixes.Add("http://*:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Usage: LicenseServer [port] [proxyuser:proxypassword]; port 8731 by default.
		/// </summary>
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
			using (new LicenseServer(port, args.Length > 1 ? args[1] : null))
			{
				Console.WriteLine("Stand-in license server listening on port {0}", port);
				Thread.Sleep(Timeout.Infinite);
			}
		}

		public void Dispose()
		{
			listener.Close();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return; // closed
				}
				using (HttpListenerResponse response = context.Response)
				{
					Answer(context.Request, response);
				}
			}
		}

		void Answer(HttpListenerRequest request, HttpListenerResponse response)
		{
			// A client sends the whole address only to a proxy
			bool proxied = request.RawUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase);
			if (proxied && proxyLogin != null && !IsProxyLogin(request.Headers["Proxy-Authorization"]))
			{
				Console.WriteLine("Proxy request without the proxy login refused");
				response.StatusCode = 407;
				response.AddHeader("Proxy-Authenticate", "Basic realm=\"LicenseServer\"");
				return;
			}

			var document = new XmlDocument();
			XmlElement call;
			try
			{
				document.Load(request.InputStream);
				call = (XmlElement) document.DocumentElement.FirstChild.FirstChild;
			}
			catch (Exception)
			{
				response.StatusCode = 400;
				return;
			}
			if (call.NamespaceURI != ServiceNamespace ||
				(call.LocalName != "GetDeveloperLicense" && call.LocalName != "GetWebServerLicense"))
			{
				response.StatusCode = 400;
				return;
			}

			XmlNode userData = call["userData", ServiceNamespace];
			WebServiceErrorCode code = Refusal(userData == null ? null : userData.InnerText);
			Console.WriteLine("{0}{1}: refused with {2}", call.LocalName, proxied ? " (through the proxy)" : "", code);

			string answer = string.Format(
				"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
				"<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
				"<{0}Response xmlns=\"{1}\"><{0}Result>{2}</{0}Result></{0}Response>" +
				"</soap:Body></soap:Envelope>", call.LocalName, ServiceNamespace, code);
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			response.ContentType = "text/xml; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// InvalidUser when the packed user data does not unpack into its four fields,
		/// NoMoreLicenses otherwise.
		/// </summary>
		static WebServiceErrorCode Refusal(string packedUserData)
		{
			try
			{
				new UserData(packedUserData);
				return WebServiceErrorCode.NoMoreLicenses;
			}
			catch (ArgumentException)
			{
				return WebServiceErrorCode.InvalidUser;
			}
		}

		/// <summary>
		/// Basic credentials equal to the proxy login; a "domain\" before the user name is
		/// ignored.
		/// </summary>
		bool IsProxyLogin(string authorization)
		{
			const string scheme = "Basic ";
			if (authorization == null || !authorization.StartsWith(scheme))
				return false;
			string login;
			try
			{
				login = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(scheme.Length)));
			}
			catch (FormatException)
			{
				return false;
			}
			int colon = login.IndexOf(':');
			string user = colon < 0 ? login : login.Substring(0, colon);
			return user.Substring(user.LastIndexOf('\\') + 1) + login.Substring(user.Length) == proxyLogin;
		}
	}
}
