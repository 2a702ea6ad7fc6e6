// Starts the licensing server stand-in (see StandInServer).
using System;
using System.IO;

internal static class Program
{
	private static int Main(string[] args)
	{
		var server = new StandInServer(AppDomain.CurrentDomain.BaseDirectory);
		if (args.Length == 3 && args[0] == "certificate")
		{
			if (server.AnswerCertificate(args[1], args[2]))
			{
				Console.WriteLine("Wrote " + args[2]);
				return 0;
			}
			Console.Error.WriteLine("Not a request certificate of this project: " + args[1]);
			return 1;
		}
		if (args.Length == 2 && args[0] == "serve")
		{
			server.Start(args[1]);
			Console.WriteLine("Licensing server stand-in listening on " + args[1] + "; Enter or Ctrl+C stops it.");
			if (Console.In.ReadLine() == null)
			{
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			}
			server.Stop();
			return 0;
		}
		Console.Error.WriteLine("Usage: LicenseServerStandIn.exe serve http://127.0.0.1:18650/itp/");
		Console.Error.WriteLine("       LicenseServerStandIn.exe certificate REQUEST-FILE RESPONSE-FILE");
		return 2;
	}
}
