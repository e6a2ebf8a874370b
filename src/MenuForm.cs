/*
 * Writes program-launch entries into the system tree tables of one or more SQL Server databases
 * chosen in a small dialog. On load, the form asks the ODBC driver manager for the servers it can
 * see, using SQLBrowseConnect, and fills the server list. Focusing the database box lists the
 * databases on the chosen server. Pressing Next in Server mode runs insertperdb once per checked
 * database, and each run opens its own connection and transaction and calls AddProg to add the
 * launch entry. The fields ConnectionString, sql, Direc and OKtoProceed are shared scratch state
 * rewritten by these handlers, and OKtoProceed decides whether the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraEditors;
using System.Data.SqlClient;
using System.Runtime.InteropServices; // DllImport

namespace createMenues
{
    public class MenuForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Directory prefix for the launch command. It is set from txtfilepath only in Server mode
        /// inside cmdInstall_Click, before insertperdb passes it to AddProg.
        /// </summary>
        string Direc;
        private System.Windows.Forms.TextBox txtfilepath;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.CheckedComboBoxEdit cmboDbase;
        private DevExpress.XtraEditors.SimpleButton cmdInstall;
        private DevExpress.XtraEditors.SimpleButton cmdCancel;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.ComboBoxEdit cmboServers;
        private DevExpress.XtraEditors.RadioGroup rdoType;
        private DevExpress.XtraEditors.TextEdit txtUsername;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.RadioGroup rdoAdminStation;
        private DevExpress.XtraEditors.GroupControl grpServer;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        string sql;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Rebuilt by cmboDbase_Enter and insertperdb before each connection, so its value only
        /// means something right after one of them runs.
        /// </summary>
        private string ConnectionString = "";
        /// <summary>
        /// Cleared by insertperdb on any exception. cmdInstall_Click resets it to true, stops
        /// looping over databases once it is false, and closes the form only while it is still
        /// true.
        /// </summary>
        bool OKtoProceed = true;
        private System.ComponentModel.IContainer components = null;


        public MenuForm()
        {
            InitializeComponent();
        }

        #region P/Invoke Method Calls

        /// <summary>
        /// The ODBC functions return their SQLRETURN code as Int16, which RetrieveInformation
        /// compares with the constants it declares.
        /// </summary>
        [DllImport("odbc32.dll")]
        private static extern Int16 SQLAllocHandle(Int16 handleType, IntPtr inputHandle, out IntPtr outputHandlePtr);

        [DllImport("odbc32.dll")]
        private static extern Int16 SQLSetEnvAttr(IntPtr environmentHandle, Int32 attribute, IntPtr valuePtr, Int32 stringLength);

        [DllImport("odbc32.dll")]
        private static extern Int16 SQLFreeHandle(Int16 hType, IntPtr Handle);

        [DllImport("odbc32.dll")]
        private static extern Int16 SQLDisconnect(IntPtr connectionHandle);

        /// <summary>
        /// CharSet.Ansi marshals both StringBuilder buffers as ANSI text. bufferLength must not
        /// exceed the output StringBuilder's capacity, and RetrieveInformation keeps both at 1024.
        /// </summary>
        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        private static extern Int16 SQLBrowseConnect(IntPtr handleConnection, StringBuilder inConnection, Int16 stringLength, StringBuilder outConnection, Int16 bufferLength, out Int16 stringLength2Ptr);


        #endregion

        private void MenuForm_Load(object sender, EventArgs e)
        {
            // EnumerateSQLServers returns null when an ODBC step fails or the browse string is
            // empty. In that case the server list is left without items.
            string[] servers = EnumerateSQLServers();
            if (servers != null)
            {
                cmboServers.Properties.Items.AddRange(servers);
            }
            // Index 1 is NT authentication in rdoType and Workstation in rdoAdminStation, so the
            // form opens in the mode in which Next writes nothing. grpServer also starts disabled
            // from the designer.
            rdoType.SelectedIndex = 1;
            rdoAdminStation.SelectedIndex = 1;
            // StartupPath has no trailing separator, so the backslash is added here. AddProg joins
            // this directory directly to the executable name.
            txtfilepath.Text = Application.StartupPath + "\\";
        }
        #region EnumerateSQLServers

        /// <summary>
        /// Enumerate SQL Servers on network
        /// </summary>
        public string[] EnumerateSQLServers()
        {
            return RetrieveInformation();

        }


        /// <summary>
        /// Retrieve the information from the ODBC driver and return any servers
        /// </summary>
        private string[] RetrieveInformation()
        {
            // These values are the ODBC API's return codes, handle types and attribute
            // identifiers.
            const Int16 SQL_NEED_DATA = 99;
            const Int16 SQL_SUCCESS = 0;

            const Int16 SQL_HANDLE_ENV = 1;
            const Int16 SQL_HANDLE_DBC = 2;

            const Int32 SQL_ATTR_ODBC_VERSION = 200;
            const Int32 SQL_OV_ODBC3 = 3;

            // Serves as both the capacity of sOut and the bufferLength passed to SQLBrowseConnect,
            // so the two stay equal.
            const Int16 BUFFER_LENGTH = 1024;

            //Allocate an environment handle
            IntPtr henv = IntPtr.Zero;

            //Access connection handle
            IntPtr hdbc = IntPtr.Zero;

            //Driver connect string.
            StringBuilder sDriverConnect = new StringBuilder("DRIVER=SQL SERVER");

            // Length of "DRIVER=SQL SERVER", which is 17, passed as the input string length.
            Int16 iDriverConnect = (System.Int16)sDriverConnect.Length;

            //outstring for browseconnect
            StringBuilder sOut = new StringBuilder(BUFFER_LENGTH);
            Int16 iOut = 0;

            try
            {
                // henv is still IntPtr.Zero here, which supplies the null input handle that
                // allocating an environment handle expects. Every early return of null still runs
                // the finally block.
                if (SQL_SUCCESS != SQLAllocHandle(SQL_HANDLE_ENV, henv, out henv))
                    return null;
                // ODBC requires the environment's version attribute to be set before a connection
                // handle can be allocated from it, so this step sits between the two
                // SQLAllocHandle calls.
                if (SQL_SUCCESS != SQLSetEnvAttr(henv, SQL_ATTR_ODBC_VERSION, (IntPtr)SQL_OV_ODBC3, 0))
                {
                    return null;
                }
                //for connection
                if (SQL_SUCCESS != SQLAllocHandle(SQL_HANDLE_DBC, henv, out hdbc))
                    return null;


                // With only the driver named, SQLBrowseConnect returns SQL_NEED_DATA and fills
                // sOut with the attributes still required, listing the choices for an attribute
                // inside braces. ParseSQLOutConnection reads the server names from there.
                if (SQL_NEED_DATA == SQLBrowseConnect(
                    hdbc,
                    sDriverConnect,
                    iDriverConnect,
                    sOut,
                    BUFFER_LENGTH,
                    out iOut))
                {
                    // The browse is repeated with the same input, overwriting sOut, and any result
                    // other than SQL_NEED_DATA throws. If the first call returned something else,
                    // nothing is thrown and sOut is parsed as it stands.
                    if (SQL_NEED_DATA != SQLBrowseConnect(
                        hdbc,
                        sDriverConnect,
                        iDriverConnect,
                        sOut,
                        BUFFER_LENGTH,
                        out iOut))
                        throw new ApplicationException("No Data Returned.");
                }

            }
            catch
            {
                // Every exception from the try block reaches the caller as this message, including
                // the one thrown when the second call is not SQL_NEED_DATA. The handles are still
                // released in finally.
                throw new ApplicationException("Cannot Locate SQL Server.");
            }
            finally
            {
                // The browse is still open after SQL_NEED_DATA; SQLDisconnect ends it so the
                // handles can be freed.
                SQLDisconnect(hdbc);
                SQLFreeHandle(SQL_HANDLE_DBC, hdbc);
                SQLFreeHandle(SQL_HANDLE_ENV, henv);
            }
            // An empty out string yields null instead of a one-element array holding an empty
            // name.
            if (sOut.ToString() != "")
            {
                return ParseSQLOutConnection(sOut.ToString());
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// Convert the outstring to a string array via a number of operations
        /// </summary>
        private string[] ParseSQLOutConnection(string outConnection)
        {
            // Takes the text between the first '{' and the first '}' and splits it on commas. For
            // example, "x={A,B};y=?" gives start 3 and stop 3, so "A,B" becomes ["A","B"].
            int start = outConnection.IndexOf("{") + 1;
            int stop = outConnection.IndexOf("}") - start;
            // With no '{', start is 0; with no '}', empty braces, or '}' before '{', stop is 0 or
            // negative. Each of these cases yields string.Empty, and Split then returns one empty
            // string.
            if (start > 0 && stop > 0)
            {
                outConnection = outConnection.Substring(start, stop);
            }
            else
            {
                outConnection = string.Empty;
            }
            return outConnection.Split(",".ToCharArray());
        }

        #endregion

        /// <summary>
        /// Expects cmd to carry an open connection and its transaction. Parameters are cleared
        /// first because the same command object is reused across calls, so names from an earlier
        /// call must not remain.
        /// </summary>
        private static void AddProg(int menuID, string parName, string parExe, string appDir, int parentID, SqlCommand cmd)
        {
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@menuID", menuID);
            cmd.Parameters.AddWithValue("@parName", parName);
            // The stored command is "Run=" followed by the directory and executable joined with no
            // separator. For example, "C:\App\" and "Prog.exe" give "Run=C:\App\Prog.exe", so
            // appDir needs its trailing backslash.
            cmd.Parameters.AddWithValue("@command", "Run=" + appDir + parExe);
            cmd.Parameters.AddWithValue("@parentID", parentID);

            // menuID fills both idSystemTree and iOrder; the other columns are fixed literals.
            string sql = "INSERT INTO _btblSystemTree (" +

                    "idSystemTree, iOrder, cPackage, cDescription, iType, cObject, cCommand, bAlwaysLoad, cToolbar, cMenu, cMenuName, bMenuSub, bHideNoChild, bAllowDesign, bAdminOnly, bSysNode, iModuleLo,iModuleHi,iForceModulesLo,iForceModulesHi) " +

                    "VALUES (@menuID, " +  // idSystemTree

                                "@menuID, " +  // iOrder

                                "'bpCommonXE.bpl'," +  // cPackage

                                "@parName, " +  // cDescription

                                "2," +  // iType

                                "'RunProgram'," +  // cObject

                                "@command," +  // cCommand

                                "0," +  // bAlwaysLoad

                                "''," +  // cToolbar

                                "''," +  // cMenu

                                "''," +  // cMenuName

                                "0," +  // bMenuSub

                                "0," +  // bHideNoChild

                                "1," +  // bAllowDesign

                                "0," +  // bAdminOnly

                                "0,1,0,0,0)";  // bSysNode


            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();

            // INSERT ... SELECT adds one child row for every 'S' agent row already attached to
            // parentID, linking it through that row's idAgentSystemTree. If there is no such row,
            // nothing is inserted and no error is raised.
            sql = "INSERT INTO _btblAgentSystemTree (" +

                    "iAgentID, cAgentType ,  iSystemTreeID, iParentAgentSystemTreeID, iOrder, cDescription , " +

                    "cToolbar, cMenu, cMenuName, bMenuSub) " +

                    "SELECT " +

                    "0, 'S', @menuID, idAgentSystemTree, @menuID, @parName, " +

                    "'', '', '', 0 FROM _btblAgentSystemTree WHERE iSystemTreeID = @parentID  AND cAgentType = 'S'";


            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();

            // Repeats the same linking for 'D' agent rows, again matching only rows that already
            // exist for parentID.
            sql = "INSERT INTO _btblAgentSystemTree (" +

                    "iAgentID, cAgentType ,  iSystemTreeID, iParentAgentSystemTreeID, iOrder, cDescription , " +

                    "cToolbar, cMenu, cMenuName, bMenuSub) " +

                    "SELECT " +

                    "0, 'D', @menuID, idAgentSystemTree, @menuID, @parName, " +

                    "'', '', '', 0 FROM _btblAgentSystemTree WHERE iSystemTreeID = @parentID  AND cAgentType = 'D'";


            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        private void cmdInstall_Click(object sender, EventArgs e)
        {
            // Reset because an earlier failed click leaves the flag false.
            OKtoProceed = true;
            // Index 0 is Server. With Workstation selected, nothing is written and the form
            // closes.
            if (rdoAdminStation.SelectedIndex == 0)
            {
                //Installing from admin station
                //get the file path
                Direc = txtfilepath.Text;
                //get itesm from checkbox
                string Serv = Convert.ToString(cmboServers.EditValue);
                // The checked items come back as one comma-separated string, which is split into
                // database names below.
                string Dbase = cmboDbase.Text;
                if (Dbase == "")
                {
                    MessageBox.Show("Please select an Evolution company to update", "Evolution Company cannot be blank");
                    OKtoProceed = false;
                }
                else
                {
                    string[] split = Dbase.Split(new Char[] { ',' });

                    // Databases are handled in order, and the loop stops at the first failure.
                    // Databases already handled keep their committed changes, because each one has
                    // its own transaction.
                    for (int j = 0; j < split.Length; j++)
                    {
                        if (OKtoProceed)
                        {
                            insertperdb(split[j], Serv);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
          
            // After an empty selection or a failed database, the dialog stays open so the user can
            // try again.
            if (OKtoProceed)
            {
                Close();
            }
        }

        /// <summary>
        /// Rebuilds the menu entries in one database in one transaction; on any error it shows the
        /// exception and clears OKtoProceed, and closing the connection rolls the changes back.
        /// </summary>
        void insertperdb(string DB, string Serv)
        {
            SqlConnection conn = new SqlConnection();
            try
            {
                // Index 0 uses the SQL login typed in the form; otherwise Windows integrated
                // security is used.
                if (rdoType.SelectedIndex == 0)
                {
                    //SQL Step
                    ConnectionString = String.Format("Data Source={0};", Serv);
                    ConnectionString += String.Format("User ID={0};", txtUsername.Text);
                    ConnectionString += String.Format("Password={0};", txtPassword.Text);
                    ConnectionString += String.Format("Initial Catalog={0};", DB);
                }
                else //NT
                {
                    ConnectionString = String.Format("Data Source={0};", Serv);
                    ConnectionString += "Integrated Security=SSPI;";
                    ConnectionString += String.Format("Initial Catalog={0};", DB);
                }

                SqlCommand cmd = new SqlCommand();
                Console.WriteLine("about to create connection");
                conn.ConnectionString = ConnectionString;
                conn.Open();
                cmd.Connection = conn;
                // SqlClient requires every command on a connection with a pending local
                // transaction to have that transaction assigned, so it is set before the first
                // statement.
                cmd.Transaction = conn.BeginTransaction();
                Console.WriteLine("About to delete sql");
                // Deletes agent rows and then tree rows with IDs 80000 to 80999. The IDs inserted
                // below, 80900 and 80902, fall inside that range, so a rerun replaces the entries
                // instead of duplicating them.
                sql = "DELETE from _btblAgentSystemTree WHERE iSystemTreeID >= 80000 and iSystemTreeID < 81000";
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                sql = "DELETE from _btblSystemTree WHERE idSystemTree >= 80000 and idSystemTree < 81000 ";
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();

                // Inserts the parent node 80900 with fixed column values; AddProg later places
                // entry 80902 beneath it.
                sql = "INSERT INTO _btblSystemTree (" +

					"idSystemTree, iOrder, cPackage, cDescription, iType, cObject, cCommand, bAlwaysLoad, cToolbar, cMenu, cMenuName, bMenuSub, bHideNoChild, bAllowDesign, bAdminOnly, bSysNode, iModuleLo,iModuleHi,iForceModulesLo,iForceModulesHi) " +

					"VALUES                    (80900, 0, 'bpSystemTreeXE.bpl', 'Thyme E.A.B', 8, 'TfrmGroupManagerTools', 'Caption=Thyme E.A.B', 0, '', '', '', 1, 0, 1, 0, 0,1,0,0,0)";
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                // The 'S' agent row for 80900 must exist before AddProg runs, because AddProg's
                // INSERT ... SELECT finds its parent through iSystemTreeID = 80900.
                sql="INSERT INTO _btblAgentSystemTree ( " +

			        "iAgentID, cAgentType, iSystemTreeID, iParentAgentSystemTreeID, iOrder, cDescription, cToolbar, cMenu, cMenuName, bMenuSub) " +

                    "VALUES                            (0, 'S', 80900, 1, 30, 'Thyme E.A.B', '', '', '', 1)";

                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            
                AddProg(80902, "Thyme E.A.B", "Enhanced Annuity Billing.exe", Direc, 80900, cmd);
                // The commit happens only after every statement succeeded; an exception before it
                // skips the commit.
                cmd.Transaction.Commit();
          
           
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                OKtoProceed = false;
            }
            finally
            {
                // Runs on success and on failure. Close does nothing on a connection that never
                // opened.
                conn.Close();
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Closes only on Yes; No leaves the form open with nothing written.
            DialogResult answer = MessageBox.Show("This step is necessary for adding the application to evolutions system tree, you will not be able to uses this application without it. Are you sure you want to cancel?", "Please confirm", MessageBoxButtons.YesNo);
            if (answer == DialogResult.Yes)
            {
                this.Close();

            }
        }

        /// <summary>
        /// Credentials are read only when index 0, SQL authentication, is selected, so the boxes
        /// are disabled otherwise.
        /// </summary>
        private void rdoType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rdoType.SelectedIndex == 0)
            {
                //SQL Server
                txtPassword.Enabled = true;
                txtUsername.Enabled = true;
            }
            else
            {
                //NT 
                txtPassword.Enabled = false;
                txtUsername.Enabled = false;
            }
        }


        /// <summary>
        /// Runs each time the database box gains focus.
        /// </summary>
        private void cmboDbase_Enter(object sender, EventArgs e)
        {
            // Cleared first so that re-entering does not append the same databases again.
            cmboDbase.Properties.Items.Clear();
                 if (rdoType.SelectedIndex == 0)
            {
                //SQL Server
                ConnectionString = String.Format("Data Source={0};", cmboServers.EditValue);
                ConnectionString += String.Format("User ID={0};", txtUsername.Text);
                ConnectionString += String.Format("Password={0};", txtPassword.Text);
            }
            else
            {
                //NT 
                ConnectionString = String.Format("Data Source={0};", cmboServers.EditValue);
                ConnectionString += "Integrated Security=SSPI;";
            }
            try
            {
                SqlConnection conn = new SqlConnection(ConnectionString);
                conn.Open();
                // Get the DataTable
                DataTable dtTablesList = conn.GetSchema("Databases");
                conn.Close();
                foreach (DataRow drTable in dtTablesList.Rows)
                {
                    cmboDbase.Properties.Items.Add(drTable[0].ToString());
                }
                cmboDbase.Refresh();
            }
            catch (Exception ex)
            {
                // On any failure the error text is shown, and the list stays empty after the
                // earlier Clear.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Server mode shows and enables grpServer, whose fields cmdInstall_Click reads;
        /// Workstation hides it.
        /// </summary>
        private void rdoAdminStation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rdoAdminStation.SelectedIndex == 0)
            {
                grpServer.Enabled = true;
                grpServer.Visible = true;
            }
            else
            {
                grpServer.Enabled = false;
                grpServer.Visible = false;
            }
        }
        #region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// Wires the Load, Click, Enter and SelectedIndexChanged handlers used above, and sets
        /// grpServer to start disabled.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuForm));
			this.txtfilepath = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmboDbase = new DevExpress.XtraEditors.CheckedComboBoxEdit();
			this.cmdInstall = new DevExpress.XtraEditors.SimpleButton();
			this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new System.Windows.Forms.Label();
			this.cmboServers = new DevExpress.XtraEditors.ComboBoxEdit();
			this.rdoType = new DevExpress.XtraEditors.RadioGroup();
			this.txtUsername = new DevExpress.XtraEditors.TextEdit();
			this.txtPassword = new DevExpress.XtraEditors.TextEdit();
			this.rdoAdminStation = new DevExpress.XtraEditors.RadioGroup();
			this.grpServer = new DevExpress.XtraEditors.GroupControl();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.cmboDbase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmboServers.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rdoType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rdoAdminStation.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpServer)).BeginInit();
			this.grpServer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// txtfilepath
			// 
			this.txtfilepath.Location = new System.Drawing.Point(78, 448);
			this.txtfilepath.Name = "txtfilepath";
			this.txtfilepath.ReadOnly = true;
			this.txtfilepath.Size = new System.Drawing.Size(353, 21);
			this.txtfilepath.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 133);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(103, 13);
			this.label2.TabIndex = 99;
			this.label2.Text = "Evolution Company:";
			// 
			// cmboDbase
			// 
			this.cmboDbase.EditValue = "";
			this.cmboDbase.Location = new System.Drawing.Point(121, 129);
			this.cmboDbase.Name = "cmboDbase";
			this.cmboDbase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmboDbase.Size = new System.Drawing.Size(240, 20);
			this.cmboDbase.TabIndex = 8;
			this.cmboDbase.Enter += new System.EventHandler(this.cmboDbase_Enter);
			// 
			// cmdInstall
			// 
			this.cmdInstall.Location = new System.Drawing.Point(253, 308);
			this.cmdInstall.LookAndFeel.UseDefaultLookAndFeel = false;
			this.cmdInstall.LookAndFeel.UseWindowsXPTheme = true;
			this.cmdInstall.Name = "cmdInstall";
			this.cmdInstall.Size = new System.Drawing.Size(65, 25);
			this.cmdInstall.TabIndex = 9;
			this.cmdInstall.Text = "Next >";
			this.cmdInstall.Click += new System.EventHandler(this.cmdInstall_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(324, 308);
			this.cmdCancel.LookAndFeel.UseDefaultLookAndFeel = false;
			this.cmdCancel.LookAndFeel.UseWindowsXPTheme = true;
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(65, 25);
			this.cmdCancel.TabIndex = 10;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 34);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 13);
			this.label1.TabIndex = 95;
			this.label1.Text = "Server Name:";
			// 
			// cmboServers
			// 
			this.cmboServers.Location = new System.Drawing.Point(121, 30);
			this.cmboServers.Name = "cmboServers";
			this.cmboServers.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmboServers.Properties.Sorted = true;
			this.cmboServers.Size = new System.Drawing.Size(240, 20);
			this.cmboServers.TabIndex = 3;
			// 
			// rdoType
			// 
			this.rdoType.Location = new System.Drawing.Point(121, 54);
			this.rdoType.Name = "rdoType";
			this.rdoType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("SQL", "SQL Authentication"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("NT", "NT Authentication")});
			this.rdoType.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.rdoType.Properties.LookAndFeel.UseWindowsXPTheme = true;
			this.rdoType.Size = new System.Drawing.Size(240, 23);
			this.rdoType.TabIndex = 4;
			this.rdoType.SelectedIndexChanged += new System.EventHandler(this.rdoType_SelectedIndexChanged);
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point(121, 81);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(156, 20);
			this.txtUsername.TabIndex = 5;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(121, 105);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Properties.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(156, 20);
			this.txtPassword.TabIndex = 7;
			// 
			// rdoAdminStation
			// 
			this.rdoAdminStation.Location = new System.Drawing.Point(92, 107);
			this.rdoAdminStation.Name = "rdoAdminStation";
			this.rdoAdminStation.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Server", "Server"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Work", "Workstation")});
			this.rdoAdminStation.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.rdoAdminStation.Properties.LookAndFeel.UseWindowsXPTheme = true;
			this.rdoAdminStation.Size = new System.Drawing.Size(240, 23);
			this.rdoAdminStation.TabIndex = 2;
			this.rdoAdminStation.SelectedIndexChanged += new System.EventHandler(this.rdoAdminStation_SelectedIndexChanged);
			// 
			// grpServer
			// 
			this.grpServer.Controls.Add(this.label6);
			this.grpServer.Controls.Add(this.label5);
			this.grpServer.Controls.Add(this.label4);
			this.grpServer.Controls.Add(this.label1);
			this.grpServer.Controls.Add(this.txtPassword);
			this.grpServer.Controls.Add(this.label2);
			this.grpServer.Controls.Add(this.cmboDbase);
			this.grpServer.Controls.Add(this.cmboServers);
			this.grpServer.Controls.Add(this.rdoType);
			this.grpServer.Controls.Add(this.txtUsername);
			this.grpServer.Enabled = false;
			this.grpServer.Location = new System.Drawing.Point(12, 134);
			this.grpServer.LookAndFeel.UseDefaultLookAndFeel = false;
			this.grpServer.LookAndFeel.UseWindowsXPTheme = true;
			this.grpServer.Name = "grpServer";
			this.grpServer.Size = new System.Drawing.Size(376, 168);
			this.grpServer.TabIndex = 90;
			this.grpServer.Text = "Server Details:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(9, 109);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(79, 13);
			this.label6.TabIndex = 102;
			this.label6.Text = "SQL Password:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(9, 85);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(81, 13);
			this.label5.TabIndex = 101;
			this.label5.Text = "SQL Username:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(9, 59);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(108, 13);
			this.label4.TabIndex = 100;
			this.label4.Text = "Authentication Type:";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::createMenues.Properties.Resources.helping_you_manage_your_business;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(401, 95);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 95;
			this.pictureBox1.TabStop = false;
			// 
			// MenuForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(401, 341);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.rdoAdminStation);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdInstall);
			this.Controls.Add(this.txtfilepath);
			this.Controls.Add(this.grpServer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MenuForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Enhanced Annuity Billing - Creating System Tree Entries...";
			this.Load += new System.EventHandler(this.MenuForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.cmboDbase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmboServers.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rdoType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rdoAdminStation.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpServer)).EndInit();
			this.grpServer.ResumeLayout(false);
			this.grpServer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }


        #endregion
    }
}
