/// <summary>
/// Common information for licensing applications and framework
/// </summary>
internal static class CommonInfo
{
	/// <summary>
	/// The public key used in licensing validation
	/// </summary>
	public const string PublicKey = 
@"<RSAKeyValue><Modulus>44lZNqayd63dbMkYV46FJhEYNCur0/5lN47uDL2OfoR0+iVltA1+Z0fJLrHFflQBFMlRbvPwDgonMZwsoTVhmw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
}
