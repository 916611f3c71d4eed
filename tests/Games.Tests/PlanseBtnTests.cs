/*
 * Checks that clicking a PlanseBtn launches an executable named .\Planse from the working
 * directory. The test writes a shell script with that name into a fresh temp directory, makes it
 * the working directory, clicks the button, and waits for the marker file that the script writes.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class PlanseBtnTests
{
    [Fact]
    public void ClickStartsPlanseInTheWorkingDirectory()
    {
        Player.Reset();
        Random.InitState(1);
        string was = Directory.GetCurrentDirectory();
        string dir = Directory.CreateTempSubdirectory("planse").FullName;
        string marker = Path.Combine(dir, "ran");
        try
        {
            // Stands in for the shell: an executable named exactly .\Planse in the working directory.
            string planse = Path.Combine(dir, @".\Planse");
            File.WriteAllText(planse, "#!/bin/sh\necho ran > '" + marker + "'\n");
            // Owner read, write and execute bits let the process start the script.
            File.SetUnixFileMode(planse, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            Directory.SetCurrentDirectory(dir);
            GameObject button = Build.Box("planse");
            button.AddComponent<PlanseBtn>();
            Player.Step();
            Player.Click(button);
            Stopwatch clock = Stopwatch.StartNew();
            // The process runs on its own, so the test polls for the marker for up to 5 seconds.
            while (!File.Exists(marker) && clock.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(20);
            }
            Assert.True(File.Exists(marker));
            Assert.Empty(Player.Errors);
        }
        finally
        {
            // Restores the old working directory before deleting the temp one, which is in use
            // until then.
            Directory.SetCurrentDirectory(was);
            Directory.Delete(dir, true);
        }
    }
}
