/*
 * Stamps this assembly with the shared version and lets the Wizard.Tests assembly see its
 * internals. It also builds full strong names of companion assemblies from that version and one
 * public key token, so both must change together when the assemblies are re-signed or
 * re-versioned.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly:AssemblyVersion(GlobalConst.Version)]
[assembly:InternalsVisibleTo("Wizard.Tests")]

internal sealed class GlobalConst
{
	public const string Version = "6.0.1797.0";
	public const string PublicKeyToken = "cc4967777c49a3ff";
	public const string DesignAssembly = "ActiveReports.Design6, Version=" + Version 
		+ ", Culture=neutral, PublicKeyToken=" + PublicKeyToken;
	public const string ViewerAssembly = "ActiveReports.Viewer6, Version=" + Version
		+ ", Culture=neutral, PublicKeyToken=" + PublicKeyToken;
	public const string CodeDomSerializerAssembly = "ActiveReports.CodeDomSerializer6, Version=" + Version
		+ ", Culture=neutral, PublicKeyToken=" + PublicKeyToken;
	public const string WebDesignAssembly = "ActiveReports.Web.Design, Version=" + Version
		+ ", Culture=neutral, PublicKeyToken=" + PublicKeyToken;
	public const string PublicKey = "0024000004800000940000000602000000240000525341310004000001000100BB67C7E8F5D1E82A067C1ECB6FFB56ACED7EAC9802B3C54F60BF49E73D0FB7ADF624EABFF0E6F68EA80A7D8B4E17D2855A7F5001CB4E178CA972C23E406E1B657581067C3E16EE6A9C34F065531B0778F15391F77A0207CA2532E484BFDED7002CE3BEF524C1721187CBFFDADD863860C455CE675679164F313329A8B96E0DB5";

	private GlobalConst()
	{
	}

    static public string InteropAssembly
    {
        get
        {
            // The name gains a "64" suffix only in a 64-bit process, for example
            // "ActiveReports.Interop64, Version=6.0.1797.0, Culture=neutral,
            // PublicKeyToken=cc4967777c49a3ff", and has no suffix in a 32-bit one.
            return string.Format(@"ActiveReports.Interop{0}, Version=" + Version
                                 + @", Culture=neutral, PublicKeyToken=" + PublicKeyToken
                                 , System.IntPtr.Size == 8 ? @"64" : "");
        }
    }
}
