using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DataDynamics.Licensing.Properties;
using LicenseServerStandIn;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataDynamics.Licensing.Tests
{
	public sealed class ProgramTests : IDisposable
	{
		/// <summary>
		/// Matches the tool's serial format; its lowercase form is refused.
		/// </summary>
		const string Serial = "AB12-CD34-EF56-GH78";
		const string ProxyLogin = "proxyuser";
		const string ProxyPassword = "proxypassword";

		/// <summary>
		/// Port is declared before Server, so it is set when the server is built; the server asks
		/// requests sent to it as a proxy for "proxyuser:proxypassword".
		/// </summary>
		static readonly int Port = FreePort();
		static readonly LicenseServer Server = new LicenseServer(Port, ProxyLogin + ":" + ProxyPassword);

		public ProgramTests()
		{
			UseService("localhost", Port);
		}

		public void Dispose()
		{
			// Clears the variable that TheIeOptionTakesTheSystemsProxy sets, once each test is
			// done.
			Environment.SetEnvironmentVariable("http_proxy", null);
		}

		[Fact]
		public void ARequestEndsWithTheServicesRefusal()
		{
			string output;
			Assert.Equal(-9, Run(out output, "user", "user@example.com", Serial));
			Assert.Contains("The returned code is -9", output);
		}

		[Fact]
		public void AWrongArgumentCountPrintsTheUsage()
		{
			// No arguments, a lone option, and two of the three values.
			foreach (string[] args in new[] { new string[0], new[] { "/x" }, new[] { "user", "user@example.com" } })
			{
				string output;
				Assert.Equal(-1, Run(out output, args));
				Assert.Contains("Usage:", output);
			}
		}

		[Theory]
		[InlineData("", "user@example.com", Serial, -7)]
		[InlineData("user", "", Serial, -2)]
		[InlineData("user", "user@example.com", "", -6)]
		public void AnEmptyValueGivesItsCode(string user, string email, string serial, int code)
		{
			string output;
			Assert.Equal(code, Run(out output, user, email, serial));
		}

		[Fact]
		public void AMalformedSerialIsRefusedWithoutARequest()
		{
			// Nothing listens there: a request would end in the web error code
			UseService("localhost", FreePort());
			string output;
			// Since nothing listens on that port, -6 rather than -12 shows the format check ran
			// before any request.
			Assert.Equal(-6, Run(out output, "user", "user@example.com", "ab12-cd34-ef56-gh78"));
		}

		[Fact]
		public void AnUnknownOptionOrAStrayValuePrintsTheUsage()
		{
			foreach (string extra in new[] { "/AllUsers", "stray" })
			{
				string output;
				Assert.Equal(-1, Run(out output, "user", "user@example.com", Serial, extra));
				Assert.Contains("Usage:", output);
			}
		}

		[Fact]
		public void AnUnreachableServiceGivesTheWebErrorCode()
		{
			UseService("localhost", FreePort());
			string output;
			Assert.Equal(-12, Run(out output, "user", "user@example.com", Serial));
		}

		[Fact]
		public void UninstallRemovesTheInstalledLicense()
		{
			// Seeds an installed license in HKCU; after "/u" the key must still exist, or GetValue
			// below throws, and the value must be gone.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(LicenseManager.LicensesKey))
			{
				key.SetValue(ProductInfo.ApplicationShortName, "installed");
			}
			string output;
			Assert.Equal(0, Run(out output, "/u"));
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LicenseManager.LicensesKey))
			{
				Assert.Null(key.GetValue(ProductInfo.ApplicationShortName));
			}
		}

		[Fact]
		public void TheProxyOptionsSendTheRequestThroughTheProxyWithItsLogin()
		{
			// Requests to a loopback address bypass any proxy, so the service is named by the
			// machine's name; the stand-in asks a proxied request for its login
			UseService(Environment.MachineName, Port);
			string proxy = "localhost:" + Port;
			string output;
			// Without a login, or with a wrong password, the proxy answers 407 and the run ends in
			// -12.
			Assert.Equal(-12, Run(out output, "user", "user@example.com", Serial, "/proxy", proxy));
			Assert.Equal(-9, Run(out output, "user", "user@example.com", Serial, "/proxy", proxy,
				"/proxylogin", ProxyLogin, "/proxypassword", ProxyPassword));
			Assert.Equal(-12, Run(out output, "user", "user@example.com", Serial, "/proxy", proxy,
				"/proxylogin", ProxyLogin, "/proxypassword", "wrong"));
		}

		[Fact]
		public void TheIeOptionTakesTheSystemsProxy()
		{
			UseService(Environment.MachineName, Port);
			// /ie relies on the runtime taking its system proxy from http_proxy, as Mono does.
			Environment.SetEnvironmentVariable("http_proxy", "http://localhost:" + Port);
			string output;
			Assert.Equal(-12, Run(out output, "user", "user@example.com", Serial, "/ie"));
			Assert.Equal(-9, Run(out output, "user", "user@example.com", Serial, "/ie",
				"/proxylogin", ProxyLogin, "/proxypassword", ProxyPassword));
		}

		[Fact]
		public void OnlyOneProxyOptionIsAccepted()
		{
			string output;
			// Two proxy options together count as wrong arguments.
			Assert.Equal(-1, Run(out output, "user", "user@example.com", Serial, "/ie", "/proxy", "localhost:" + Port));
		}

		/// <summary>
		/// Output is read in finally, so it is filled even when Main throws, and Console.Out is
		/// restored first.
		/// </summary>
		static int Run(out string output, params string[] args)
		{
			var writer = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(writer);
			try
			{
				return Program.Main(args);
			}
			finally
			{
				Console.SetOut(console);
				output = writer.ToString();
			}
		}

		static void UseService(string host, int port)
		{
			// Reading Server makes sure the listening server exists before any address points at
			// it.
			GC.KeepAlive(Server);
			// The setting has no setter, so the indexer writes the value into the shared instance
			// that the LicenseService constructor reads.
			Settings.Default["LicenseServiceUrl"] = "http://" + host + ":" + port + "/LicenseService.asmx";
		}

		static int FreePort()
		{
			// Port 0 lets the system pick an unused port; after Stop nothing listens on it, which
			// makes it usable both to host the server and as an unreachable address.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
