// Plays the host's scenes through the same calls its commands make, with the stand-in server
// started in this process on a free port and a fresh cache folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static Game()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		string at = "127.0.0.1:" + port;
		Environment.SetEnvironmentVariable("STANDIN_HOSTS", "appstore.example=" + at + ",bundles.example=" + at);
		Environment.SetEnvironmentVariable("STANDIN_BUNDLES", Path.Combine(AppContext.BaseDirectory, "bundles"));
		MethodInfo main = Assembly.Load("Server").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
		new Thread(() => main.Invoke(null, new object[] { new[] { port.ToString() } })) { IsBackground = true }.Start();
		NewCache();
		Thread.Sleep(500);
		Host.Shell.Start();
	}

	/// <summary>A fresh cache folder, so the next card scanned downloads its bundle.</summary>
	public static void NewCache()
	{
		Environment.SetEnvironmentVariable("STANDIN_PERSISTENT", Directory.CreateTempSubdirectory("cache").FullName);
	}

	/// <summary>Runs the commands and gives what the game printed meanwhile.</summary>
	public static string Play(params string[] commands)
	{
		var output = new StringWriter();
		TextWriter before = Console.Out;
		Console.SetOut(output);
		try { foreach (string c in commands) Host.Shell.Run(c); }
		finally { Console.SetOut(before); }
		return output.ToString();
	}
}
