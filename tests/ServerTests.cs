using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace tests
{
    /// <summary>Two SQL Server stand-ins on 127.0.0.1 and 127.0.0.2, both named in the browse driver's setting.</summary>
    public class StandIns : IDisposable
    {
        public const string Password = "Test#2026";
        readonly List<Process> servers = new List<Process>();

        public StandIns()
        {
            // Four folders above the test output, for example tests/bin/Debug/<framework>/, gives
            // the repository root. SqlServer.dll must already be built under stubs/SqlServer
            // there.
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            // A new folder for each fixture, with a subfolder per address, so each server's
            // company databases are created fresh from company.sql.
            string data = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            foreach (string[] server in new[] { new[] { "127.0.0.1", "CompanyA,CompanyB" }, new[] { "127.0.0.2", "CompanyC" } })
            {
                Process process = Process.Start(new ProcessStartInfo("dotnet",
                    $"\"{root}/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll\" --address {server[0]} --name {server[0]} " +
                    $"--data \"{data}/{server[0]}\" --login sa --password {Password} --companies {server[1]}")
                { UseShellExecute = false, RedirectStandardOutput = true });
                servers.Add(process);
                process.StandardOutput.ReadLine(); // listening
            }
            Environment.SetEnvironmentVariable("SQL_BROWSE_HOSTS", "127.0.0.1,127.0.0.2");
        }

        public void Dispose()
        {
            // Kill ends the servers, and the temporary data folder is left on disk.
            foreach (Process process in servers)
                process.Kill();
        }
    }

    public class ServerTests : FormDriver, IClassFixture<StandIns>
    {
        /// <summary>
        /// Only fills the server, user and password. No company is checked, and nothing is sent
        /// until focus or a button makes the form connect.
        /// </summary>
        void SignIn(string password)
        {
            Pick("rdoAdminStation", "Server");
            Pick("rdoType", "SQL Authentication");
            Find<ComboBoxEdit>("cmboServers").EditValue = "127.0.0.1";
            Find<TextEdit>("txtUsername").Text = "sa";
            Find<TextEdit>("txtPassword").Text = password;
        }

        /// <summary>Moves the focus into the company box; returns the message box it shows, or null.</summary>
        string EnterCompanies()
        {
            // Focusing another control first makes the later Focus on cmboDbase a real move of
            // focus, even if the company box held focus before.
            Find<TextEdit>("txtPassword").Focus();
            Application.DoEvents();
            return Answer(DialogResult.OK, () => { Find<CheckedComboBoxEdit>("cmboDbase").Focus(); Application.DoEvents(); });
        }

        List<string> Companies()
        {
            return Find<CheckedComboBoxEdit>("cmboDbase").Properties.Items.Cast<string>().ToList();
        }

        static string[] Rows(string company, string sql)
        {
            using (SqlConnection connection = new SqlConnection($"Data Source=127.0.0.1;User ID=sa;Password={StandIns.Password};Initial Catalog={company}"))
            {
                connection.Open();
                SqlDataReader reader = new SqlCommand(sql, connection).ExecuteReader();
                List<string> rows = new List<string>();
                while (reader.Read())
                    rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue)));
                return rows.ToArray();
            }
        }

        [Fact]
        public void ServersFoundOnLoadAndThePickedOneListsItsCompanies()
        {
            ComboBoxEdit servers = Find<ComboBoxEdit>("cmboServers");
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, servers.Properties.Items.Cast<string>());
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, form.EnumerateSQLServers());
            SignIn(StandIns.Password);
            servers.SelectedItem = "127.0.0.2";
            Assert.Null(EnterCompanies());
            Assert.Contains("CompanyC", Companies());
            Assert.DoesNotContain("CompanyA", Companies());
        }

        [Fact]
        public void CompanyDatabasesListedAndAWrongLoginShowsItsError()
        {
            SignIn(StandIns.Password);
            Assert.Null(EnterCompanies());
            Assert.Contains("CompanyA", Companies());
            Assert.Contains("CompanyB", Companies());
            Find<TextEdit>("txtPassword").Text = "wrong";
            Assert.Contains("Login failed for user 'sa'.", EnterCompanies());
            Assert.Empty(Companies());
        }

        [Fact]
        public void MenuEntriesWrittenIntoEachCheckedCompanyOnceAndAFailureKeepsTheFormOpen()
        {
            // The second run writes into the same databases, so finding exactly the same two tree
            // rows afterwards shows the form does not add its entries twice.
            for (int run = 0; run < 2; run++)
            {
                // A successful install disposes the form, so each later run needs a new one.
                if (run > 0) Open();
                SignIn(StandIns.Password);
                string command = "Run=" + Find<TextBox>("txtfilepath").Text + "Enhanced Annuity Billing.exe";
                Find<CheckedComboBoxEdit>("cmboDbase").EditValue = "CompanyA,CompanyB";
                Assert.Null(Answer(DialogResult.OK, Find<SimpleButton>("cmdInstall").PerformClick));
                Assert.True(form.IsDisposed);
                foreach (string company in new[] { "CompanyA", "CompanyB" })
                {
                    Assert.Equal(new[] { "80900|0|Caption=Thyme E.A.B", "80902|80902|" + command },
                        Rows(company, "SELECT idSystemTree, iOrder, cCommand FROM _btblSystemTree ORDER BY idSystemTree"));
                    string[] agents = Rows(company, "SELECT cAgentType, iSystemTreeID, iParentAgentSystemTreeID, idAgentSystemTree FROM _btblAgentSystemTree ORDER BY iSystemTreeID");
                    // The 80900 entry's own agent id is its group, and the 80902 entry must name
                    // that group as its parent. Its own id is not checked.
                    string group = agents[0].Split('|')[3];
                    Assert.Equal(2, agents.Length);
                    Assert.Equal("S|80900|1|" + group, agents[0]);
                    Assert.StartsWith("S|80902|" + group + "|", agents[1]);
                }
            }
            // A failed login during install must show the error and keep the form open.
            Open();
            SignIn("wrong");
            Find<CheckedComboBoxEdit>("cmboDbase").EditValue = "CompanyA";
            Assert.Contains("Login failed for user 'sa'.", Answer(DialogResult.OK, Find<SimpleButton>("cmdInstall").PerformClick));
            Assert.False(form.IsDisposed);
        }
    }
}
