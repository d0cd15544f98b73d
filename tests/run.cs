// Drives the game as the start does: a fresh data folder, the device settings, then the person's commands; keeps what it printed.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class run : IDisposable
{
	public string dir = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N"));
	StringWriter output = new StringWriter();
	TextWriter console = Console.Out;

	public run(string package = null, string language = "en", bool network = true)
	{
		Environment.SetEnvironmentVariable("DEVICE_PACKAGE", package);
		Environment.SetEnvironmentVariable("DEVICE_LANGUAGE", language);
		Environment.SetEnvironmentVariable("DEVICE_NETWORK", network ? null : "off");
		Console.SetOut(output);
		player.start(dir);
	}
	// Runs the commands, one a line; returns what the game printed meanwhile.
	public string does(string commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in commands.Split('\n')) player.command(line);
		return output.ToString().Substring(from);
	}
	public string printed { get { return output.ToString(); } }
	public void Dispose() { Console.SetOut(console); Directory.Delete(dir, true); }
}
