/*
 * Runs the regutil.exe tool under mono against Browser.exe and checks both what it prints and the
 * registry entries it leaves, so registering, unregistering twice and calling with too few
 * arguments are each pinned down in one ordered test.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class RegutilTests
    {
        private static string Regutil(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "regutil.exe " + arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // pipe buffer.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        [Fact]
        public void Regutil_RegistersThenUnregistersAnAssembly()
        {
            Assert.Equal("RegisterAssembly Success", Regutil("./Browser.exe"));
            // The default value of Browser.Course\CLSID names the class id whose InprocServer32
            // key must point back at the assembly.
            string clsid = (string)Registry.ClassesRoot.OpenSubKey(@"Browser.Course\CLSID").GetValue("");
            RegistryKey server = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\InprocServer32");
            Assert.Equal("Browser.Course", server.GetValue("Class"));
            Assert.EndsWith("/Browser.exe", (string)server.GetValue("CodeBase"));

            Assert.Equal("UnregisterAssembly Success", Regutil("/u ./Browser.exe"));
            // A second unregister prints nothing, so the order of these three calls matters.
            Assert.Equal("", Regutil("/u ./Browser.exe"));
            Assert.StartsWith("Usage:", Regutil("/u"));
        }
    }
}
