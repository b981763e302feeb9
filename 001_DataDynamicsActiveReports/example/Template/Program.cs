// $projectname$, made by the sample wizard
using System;

static class Program
{
	static void Main()
	{
		Console.WriteLine("Hello from $projectname$");
		#region Optional
		Console.WriteLine("The optional part");
		#endregion
	}
}
