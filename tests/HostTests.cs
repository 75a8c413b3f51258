/*
 * Launches Host.dll as a separate dotnet process, reads all of its standard output, and expects
 * the main-menu screen, the home-menu call and a kill call within thirty seconds.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

public class HostTests {
	[Fact]
	public void StartOpensTheMainMenuAndTheCopyCheckClosesTheGame() {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "Host.dll") {
			WorkingDirectory = System.AppContext.BaseDirectory, RedirectStandardOutput = true };
		using Process host = Process.Start(start);
		string output = host.StandardOutput.ReadToEnd();
		Assert.True(host.WaitForExit(30000));
		Assert.Contains("Screen: MainMenu", output);
		Assert.Contains("onGameMenuHome", output);
		Assert.Contains("killProcess", output);
	}
}
