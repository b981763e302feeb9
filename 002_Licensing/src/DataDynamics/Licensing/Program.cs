/*
 * Requests a developer license from a SOAP licensing service and installs it, or uninstalls the
 * product's license when run with "/u". Main first checks the product short name, then Arguments
 * parses and validates the command line and sets up an optional proxy. Main sends the packed user
 * data to LicenseService, maps the service's reply onto ErrorCodes and passes a returned license
 * to LicenseManager.Install. The final code is printed and returned as the process exit code.
 */
using System;
using System.Net;
using DataDynamics.Licensing.com.datadynamics.licensing;

namespace DataDynamics.Licensing
{
	internal sealed class Program
	{
		#region Nested types

		/// <summary>
		/// These values become the process exit code: 0 means success and every failure is
		/// negative.
		/// </summary>
		enum ErrorCodes
		{
			Success = 0,
			InvalidParameter = -1,

			InvalidEmail = -2,
			DatabaseError= -3,
			InvocationError = -4,
			InternalServiceError = -5,
			InvalidSerial = -6,
			InvalidUserName = -7,
			LicenseCreationError = -8,
			NoLicense = -9,
			InstallLicenseError = -10,
			UnknownError = -11,
			WebExceptionError = -12,
		}

		/// <summary>
		/// The constructor only sets defaults, so Parse must run before RequestUninstall, UserData,
		/// UserType or Proxy are read.
		/// </summary>
		sealed class Arguments
		{
			public Arguments(string[] args)
			{
				_args = args;

				_requestUninstallation = false;

				_userName		= string.Empty;
				_eMail			= string.Empty;
				_serial			= string.Empty;

				_userType		= LicenseManager.UserType.CurrentUser;

				_webProxy = null;
				_needProxyAuthentication = false;

				_proxyUserName = string.Empty;
				_proxyPassword = string.Empty;
			}

			/// <summary>
			/// Two shapes are accepted: exactly one argument equal to "/u" in any case, or at least
			/// three positional arguments (name, email, serial) followed by optional switches. Zero
			/// or two arguments print help.
			/// </summary>
			public ErrorCodes Parse()
			{
				//No arguments : write help
				if(_args == null)
				{
					WriteHelp();
					return ErrorCodes.InvalidParameter;
				}

				if(_args.Length == 1) //Possibly request uninstallation
				{
					if(string.Compare(_args[0],"/u",StringComparison.OrdinalIgnoreCase) != 0)
					{
						WriteHelp();
						return ErrorCodes.InvalidParameter;
					}
					else
					{
						_requestUninstallation = true;
						return ErrorCodes.Success;
					}
				}
				else if(_args.Length >= 3) //Possibly license request
				{
					_userName = _args[0];
					_eMail = _args[1];
					_serial = _args[2];

					try //Verify inputs
					{
						// The UserData object is built only to validate the input and is then
						// discarded. An empty name, email or serial maps to its own error code,
						// and any other parameter name, such as "admixture" when the machine ID is
						// null, falls through to help.
						new UserData(_userName, _eMail, _serial, MachineInformation.MachineID);
					}
					catch(ArgumentNullException ae)
					{
						switch(ae.ParamName)
						{
							case "name" : return ErrorCodes.InvalidUserName;
							case "serial" : return ErrorCodes.InvalidSerial;
							case "email" : return ErrorCodes.InvalidEmail;
						}

						WriteHelp();

						return ErrorCodes.InvalidParameter;
					}

					//check the serial
					if(!VerifySerialNumber(_serial))
						return ErrorCodes.InvalidSerial;

					//Try to parse additional parameters and verify them
					if(!ParseAdditionalParameters())
					{
						WriteHelp();

						return ErrorCodes.InvalidParameter;
					}

					// Credentials are attached only when /proxylogin was given and /ie or /proxy
					// chose a proxy. Otherwise the login and password have no effect.
					if(_needProxyAuthentication)
					{
						if(_webProxy != null)
						{
							
							// The domain lookup can throw. On failure or an empty domain, the
							// credential is built without a domain.
							string domain = null;

							try
							{
								domain = Environment.UserDomainName;
							}catch(PlatformNotSupportedException)
							{
							}
							catch(InvalidOperationException)
							{
							}

							_webProxy.Credentials = 
								string.IsNullOrEmpty(domain) ?
									new NetworkCredential(_proxyUserName,_proxyPassword):
									new NetworkCredential(_proxyUserName,_proxyPassword,domain);
						}
					}

					return ErrorCodes.Success;
				}
				else
				{
					WriteHelp();

					return ErrorCodes.InvalidParameter;
				}
			}

			public bool RequestUninstall
			{
				get
				{
					return _requestUninstallation;
				}
			}

			public UserData UserData
			{
				get
				{
					// A new UserData is built on each read, and the machine ID is read again each
					// time.
					return new UserData(_userName,_eMail,_serial,MachineInformation.MachineID);
				}
			}

			public LicenseManager.UserType UserType
			{
				get
				{
					return _userType;
				}
			}

			public WebProxy Proxy
			{
				get
				{
					return _webProxy;
				}
			}

			delegate bool InternalSetter(string arg);

			/// <summary>
			/// Each setter receives the value that follows its switch, or an empty string, and
			/// rejects the command line by returning false. The default comparer makes switch names
			/// case-sensitive, unlike "/u".
			/// </summary>
			System.Collections.Generic.IDictionary<string,InternalSetter> GetAdditionalParameterParsers()
			{
				System.Collections.Generic.IDictionary<string,InternalSetter> parsers = new System.Collections.Generic.Dictionary<string, InternalSetter>();

				//All users
				parsers.Add("/allusers",(arg  => {
					_userType = LicenseManager.UserType.AllUsers;

					return true; //No value required
				}));

				//use internet explorer's proxy
				parsers.Add("/ie",(arg => {
					// /ie and /proxy exclude each other: the second of the two fails because a
					// proxy is already set.
					if(_webProxy != null)
						return false;

					_webProxy = WebProxy.GetDefaultProxy();
					return true;
				}));

				//Use the specified proxy
				parsers.Add("/proxy",(arg => {
					if(_webProxy != null)
						return false;

					_webProxy = new WebProxy(arg);

					return true;
				}));

				// Only /proxylogin turns on authentication. /proxypassword alone just stores the
				// password.
				parsers.Add("/proxylogin",(arg  => {
					_needProxyAuthentication = true;
					_proxyUserName = arg;

					return true;
				}));

				parsers.Add("/proxypassword",(arg  => {
					_proxyPassword = arg;

					return true;
				}));

				return parsers;
			}

			bool ParseAdditionalParameters()
			{
				var parsers = GetAdditionalParameterParsers();

				// Parsing starts after the three positional arguments. Example: "a b c /proxy
				// host:8080 /allusers" makes /proxy take "host:8080" and skip it, and /allusers
				// then gets an empty value.
				for(int i = 3;i < _args.Length;i++)
				{
					if(_args[i].StartsWith("/"))
					{
						string name = _args[i];

						InternalSetter valueParser;

						if(!parsers.TryGetValue(name,out valueParser))
						{
							return false;
						}

						string value = string.Empty;

						// Any following token that does not start with "/" is consumed as the
						// value, even for /allusers, which ignores it.
						if(i + 1 < _args.Length && !_args[i + 1].StartsWith("/"))
						{
							value = _args[i + 1];

							++i;
						}

						if(!valueParser(value))
							return false;
					}
					else
					{
						// A bare token that was not consumed as a switch value rejects the whole
						// command line.
						return false;
					}
				}

				return true;
			}

			static bool VerifySerialNumber(string serial)
			{
				// Every result other than Valid counts as an invalid serial.
				if(VerificationCode.Valid != Verifier.VerifySerial(serial,ProductInfo.SerialPattern))
					return false;

				return true;
			}

			#region Members/Fields

			readonly string[] _args;

			bool _requestUninstallation;

			string _userName;
			string _eMail;
			string _serial;

			LicenseManager.UserType _userType;

			//Proxy support
			WebProxy _webProxy;
			bool _needProxyAuthentication;
			string _proxyUserName;
			string _proxyPassword;

			#endregion

			static void WriteHelp()
			{
				var name = typeof(Program).Assembly.ManifestModule.Name;

				Console.WriteLine("Usage: {0} username email serial [/allusers] [/ie | /proxy host:port] [/proxylogin proxylogin] [/proxypassword proxypassword]",name);
				Console.WriteLine("    or {0} /u",name);
			}

		}

		#endregion

		[STAThread]
		public static int Main(string[] args)
		{
			//0 : user name
			//1 : email
			//2 : serial
			//variable number of parameters

			if(string.IsNullOrEmpty(ProductInfo.ApplicationShortName))
			{
				// This check runs before parsing, so a missing short name yields UnknownError even
				// when the arguments are bad.
				return (int) ErrorCodes.UnknownError;
			}

			var arguments = new Arguments(args);

			var errorcode = arguments.Parse();

			if(ErrorCodes.Success == errorcode)
			{
				if(arguments.RequestUninstall)
				{
					LicenseManager.UnInstall(ProductInfo.ApplicationShortName);
				}
				else
				{
					// The using block disposes the SOAP client. Only WebException is caught here,
					// so other exceptions propagate out of Main.
					using (var service = new LicenseService())
					{
						try
						{
							if(arguments.Proxy != null)
							{
								service.Proxy = arguments.Proxy;
							}

							string rtvlicense = string.Empty;

							// The service receives the packed "name;email;serial;machineID" string
							// and returns the license text through the out parameter.
							var code = service.GetDeveloperLicense(arguments.UserData.Pack(),
								out rtvlicense);

							errorcode = GetResultCode(code);

							if(ErrorCodes.Success == errorcode)
							{
								// Install runs only after the service reports Success. Any
								// LicensingError other than None becomes InstallLicenseError.
								var result = LicenseManager.Install(rtvlicense,ProductInfo.ApplicationShortName,
									arguments.UserType);

								if(LicensingError.None != result)
								{
									errorcode = ErrorCodes.InstallLicenseError;
								}
							}
						}
						catch(WebException)
						{
							errorcode = ErrorCodes.WebExceptionError;
						}
					}
				}
			}

			Console.WriteLine("The returned code is {0}",(int) errorcode);

			return (int) errorcode;
		}

		private static ErrorCodes GetResultCode(WebServiceErrorCode errcode)
		{
			// The map is rebuilt on each call. It covers all eight WebServiceErrorCode members, so
			// only values outside the enum fall back to UnknownError.
			System.Collections.Generic.IDictionary<WebServiceErrorCode,ErrorCodes> codeMap = 
				new System.Collections.Generic.Dictionary<WebServiceErrorCode, ErrorCodes>(8);

			codeMap.Add(WebServiceErrorCode.DatabaseError, ErrorCodes.DatabaseError);
			codeMap.Add(WebServiceErrorCode.ErrorDuringInvocation, ErrorCodes.InvocationError);
			codeMap.Add(WebServiceErrorCode.InternalWebServiceError, ErrorCodes.InternalServiceError);
			codeMap.Add(WebServiceErrorCode.InvalidSerial, ErrorCodes.InvalidSerial);
			codeMap.Add(WebServiceErrorCode.InvalidUser, ErrorCodes.InvalidUserName);
			codeMap.Add(WebServiceErrorCode.LicenseCreationError, ErrorCodes.LicenseCreationError);
			codeMap.Add(WebServiceErrorCode.NoMoreLicenses, ErrorCodes.NoLicense);
			codeMap.Add(WebServiceErrorCode.Success, ErrorCodes.Success);

			ErrorCodes retcode;

			if(!codeMap.TryGetValue(errcode,out retcode))
			{
				retcode = ErrorCodes.UnknownError;
			}

			return retcode;
		}
	}
}
