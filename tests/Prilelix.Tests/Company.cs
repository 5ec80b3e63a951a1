using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prilelix.Tests
{
    /// <summary>
    /// Company databases on the server that tests/run.sh starts, made by stubs/sbo-server.sh.
    /// </summary>
    internal static class Company
    {
        /// <summary>
        /// Creates a new company database and returns its connection string.
        /// </summary>
        public static string Create()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "sbo-server.sh")))
            {
                root = Path.GetDirectoryName(root);
            }
            ProcessStartInfo info = new ProcessStartInfo("bash") { RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(root, "stubs", "sbo-server.sh"));
            info.ArgumentList.Add("test_" + Guid.NewGuid().ToString("N"));
            using (Process process = Process.Start(info))
            {
                string connectionString = process.StandardOutput.ReadToEnd().Trim();
                process.WaitForExit();
                return connectionString;
            }
        }

        /// <summary>
        /// Creates a new company database and sets it up with the setup tool.
        /// </summary>
        public static string SetUp()
        {
            string connectionString = Create();
            Assert.Contains("Done ...", RunSetupTool(connectionString));
            return connectionString;
        }

        /// <summary>
        /// Runs the setup tool through its entry point and returns what it wrote to the console.
        /// </summary>
        public static string RunSetupTool(string connectionString)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assembly.Load("AddUpdateScript").EntryPoint.Invoke(null, new object[] { new[] { connectionString } });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Runs a statement whose values go in as $1, $2, ...; returns its first value or null.
        /// </summary>
        public static object Run(string connectionString, string sql, params object[] values)
        {
            using (SboConnection conn = new SboConnection(connectionString))
            {
                conn.Open();
                using (DbCommand command = conn.CreateCommand(sql, values))
                {
                    return command.ExecuteScalar();
                }
            }
        }
    } //class
} //namespace
