/*
 * Upgrades an old Access database to the LoadMasterDB.mdb schema and copies its data across. On
 * Load the form reads the new database's table names. If a path was passed to the constructor, it
 * then runs the whole upgrade and closes; otherwise the user picks a file with btnOpen and starts
 * the upgrade with btnUpdate. The upgrade first alters the old database (CheckColumnType): shared
 * column names get the new types, and columns derived from Length, Width, Height and, in
 * goodsinfo, code are added. It then copies each row of every table present in both databases
 * (MoveOldDataToNew), updating rows whose first-column key already exists and inserting the rest,
 * and finally sets ContainerInfo.type from container names. All SQL is built as strings and sent
 * through the two AccessDBClass connections held in fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Data.OleDb;
using AccessDB;

namespace TransferDatabase
{
    public partial class frmUpdate : Form
    {
        /// <summary>
        /// Schema rows returned by SelectTableName for each database; only their TABLE_NAME column
        /// is read, to fill tablesOld and tablesNew.
        /// </summary>
        private DataTable GetOldTablesName;
        private DataTable GetNewTablesName;
        /// <summary>
        /// mydbOld points either at the path given to the constructor or at the copy btnOpen makes
        /// at c:\database.mdb. CheckColumnType alters whichever one it is, so only the btnOpen
        /// route leaves the chosen file itself unchanged.
        /// </summary>
        private AccessDBClass mydbOld;
        private AccessDBClass mydbNew;
        /// <summary>
        /// Table names of each database; GetSameTable intersects them to decide which tables are
        /// upgraded and copied. Both lists are created in frmUpdate_Load, so nothing may use them
        /// before the form has loaded.
        /// </summary>
        private List<string> tablesOld;
        private List<string> tablesNew;
        /// <summary>
        /// Set only by the path constructor; a non-empty value makes frmUpdate_Load run the upgrade
        /// at once and close the form.
        /// </summary>
        private string dataPath = "";

        /// <summary>
        /// startTime is set in btnUpdate_Click before the upgrade and endTime in loadFiles after
        /// it; their difference sizes the progress bar.
        /// </summary>
        DateTime startTime;
        DateTime endTime;

        public frmUpdate()
        {
            InitializeComponent();
        }

        public frmUpdate(string path)
        {
            InitializeComponent();
            this.dataPath = path;
        }

        /// <summary>
        /// Lets the user pick an .mdb, copies it over c:\database.mdb, opens the copy as mydbOld
        /// and reloads tablesOld from its table names. A cancelled dialog keeps whatever path is
        /// already in the text box, so the copy step runs again for that path. Any exception
        /// reaching the outer catch is shown and also deletes the copy and c:\database.ldb.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // 选择数据库
                OpenFileDialog openfile = new OpenFileDialog();
                openfile.Filter = "(*.mdb)|*.mdb";
                if (openfile.ShowDialog() == DialogResult.OK)
                {
                    this.txtDataPath.Text = openfile.FileName;
                }

                //取得全部表名
                if (txtDataPath.Text.Trim() != "" && txtDataPath.Text.Trim() != null)
                {
                    // The extension test is case-sensitive and takes the text from the last dot
                    // on, so ".MDB" is skipped with no message. A path with no dot makes Substring
                    // throw, which lands in the outer catch.
                    if (txtDataPath.Text.Substring(txtDataPath.Text.LastIndexOf(".")) == ".mdb" || txtDataPath.Text.Substring(txtDataPath.Text.LastIndexOf(".")) == ".mdf")
                    {
                        if (txtDataPath.Text != "")
                        {
                            // Overwrites any earlier copy; every later change made by
                            // CheckColumnType goes to this copy, not to the file the user chose.
                            File.Copy(txtDataPath.Text, @"c:\database.mdb", true);
                            mydbOld = new AccessDBClass(@"c:\database.mdb");
                            try
                            {
                                GetOldTablesName = mydbOld.SelectTableName();
                            }
                            catch
                            {
                                // When the table names can't be read, Update Request.txt from the
                                // application folder is opened with its default program.
                                // GetOldTablesName then still holds its previous rows, so
                                // tablesOld is rebuilt from those.
                                System.Diagnostics.Process.Start(Application.StartupPath + "\\Update Request.txt");
                            }
                            // Cleared, so that choosing a file again lists its names once.
                            this.tablesOld.Clear();
                            if (GetOldTablesName.Rows.Count > 0)
                            {
                                for (int i = 0; i < GetOldTablesName.Rows.Count; i++)
                                {
                                    this.tablesOld.Add(GetOldTablesName.Rows[i]["TABLE_NAME"].ToString());
                                }
                            }
                        }
                    }
                }

                this.pbProgress.Visible = true;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                File.Delete(@"c:\database.ldb");
                File.Delete(@"c:\database.mdb");
            }
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs the upgrade synchronously on the UI thread in this order: CheckColumnType (which
        /// itself calls MoveOldDataToNew and ConvertContainerType), ConvertContainerType again,
        /// then loadFiles to animate the bar and close both connections. Only an empty text box is
        /// refused; a typed path is not opened here, so the upgrade uses whichever mydbOld was last
        /// opened.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (this.txtDataPath.Text == "")
            {
                MessageBox.Show("please select a database");
            }
            else
            {      
                this.pbProgress.Visible = true; 
                // The two-second pause blocks the UI thread and happens before startTime is taken,
                // so it is not part of the measured time.
                Thread.Sleep(2000);
                startTime = DateTime.Now;
                CheckColumnType();
                // ConvertContainerType also runs at the end of MoveOldDataToNew. It sets types
                // from names only, so a second run gives the same result.
                ConvertContainerType();
                this.loadFiles();
                // The form closes after the upgrade; with no path given, it stays open.
                this.Close();
            }
        }

        /// <summary>
        /// Animates pbProgress from the upgrade's timing, then closes both connections, so it must
        /// run after all database work. TimeSpan.Milliseconds is only the 0–999 millisecond part of
        /// the span, not its total. For a 3.25 s upgrade it gives 250, so Maximum is 250000 and the
        /// loop calls PerformStep 250001 times, with Value held at Maximum once reached.
        /// </summary>
        public void loadFiles()
        {
            this.btnCancel.Enabled = false;
            endTime = DateTime.Now;
            TimeSpan ts = endTime - startTime;
            int i;
            pbProgress.Minimum = 20;
            pbProgress.Maximum = ts.Milliseconds * 1000;
            pbProgress.Step = 1;
            for (i = 0; i <= pbProgress.Maximum; i++)
            {
                pbProgress.PerformStep();
            }
            Thread.Sleep(200);
            // Resetting Maximum to 0 and hiding the bar returns it to the state the designer gives
            // it.
            pbProgress.Maximum = 0;
            pbProgress.Visible = false;
            this.btnCancel.Enabled = true;
            mydbNew.Close();
            mydbOld.Close();
        }

        /// <summary>
        /// Creates the lists and tables every other method relies on, then opens LoadMasterDB.mdb
        /// as mydbNew and collects its table names.
        /// </summary>
        private void frmUpdate_Load(object sender, EventArgs e)
        {
            this.tablesNew = new List<string>();
            this.tablesOld = new List<string>();
            this.GetOldTablesName = new DataTable();
            this.GetNewTablesName = new DataTable();

            // get tables in loadmaster
            try
            {
                mydbNew = new AccessDBClass(@"LoadMasterDB.mdb");
                GetNewTablesName = mydbNew.SelectTableName();
            }
            catch (Exception exp)
            {
                // On failure the error is shown and GetNewTablesName stays the empty table made
                // above, so tablesNew stays empty and no table counts as shared.
                MessageBox.Show(exp.Message);
            }

            if (GetNewTablesName.Rows.Count > 0)
            {
                for (int i = 0; i < GetNewTablesName.Rows.Count; i++)
                {
                    this.tablesNew.Add(GetNewTablesName.Rows[i]["TABLE_NAME"].ToString());

                }
            }
            // With a path from the constructor, the upgrade runs here with no user input. The path
            // is opened directly, so CheckColumnType alters that file itself rather than a copy.
            if (this.dataPath.Length > 0)
            {
                // open old database   
                try
                {
                    mydbOld = new AccessDBClass(this.dataPath);
                    GetOldTablesName = mydbOld.SelectTableName();
                }
                catch
                {
                    MessageBox.Show("请选择需要更新的数据库", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The fallback fills tablesOld and GetOldTablesName for the chosen file, so
                    // tablesOld is cleared before the loop below adds those names.
                    this.btnOpen_Click(sender, e);
                }
                this.tablesOld.Clear();
                if (GetOldTablesName.Rows.Count > 0)
                {
                    for (int i = 0; i < GetOldTablesName.Rows.Count; i++)
                    {
                        this.tablesOld.Add(GetOldTablesName.Rows[i]["TABLE_NAME"].ToString());

                    }
                }

                // select data from old databse and insert into new database    
                try
                {
                    // Unlike btnUpdate_Click, loadFiles is not called here, so the progress bar is
                    // not shown and mydbOld is not closed. The form closes whether the upgrade
                    // succeeds or throws.
                    CheckColumnType();
                    ConvertContainerType();
                    this.Close();
                }
                catch
                {
                    this.Close();
                }
            }

        }

        //判断老数据库和新数据库中要访问的表承不存在
        public List<string> GetSameTable(List<string> oldDataBase, List<string> newDataBase)
        {
            // Keeps each old name that equals a new name exactly, case included, in old-list
            // order; each equal entry in newDataBase adds the name once more. Old [Users, Box]
            // against new [box, Users] gives [Users].
            List<string> result = new List<string>();
            for (int i = 0; i < oldDataBase.Count; i++)
            {
                for (int j = 0; j < newDataBase.Count; j++)
                {
                    if (oldDataBase[i] == newDataBase[j])
                    {
                        result.Add(oldDataBase[i]);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the column list for MoveOldDataToNew's SELECT: old column names, bracketed and in
        /// old-table order, that match a new column ignoring case. Old Id, Name, Size against new
        /// ID, Name gives "[Id],[Name]". Both tables are read in full only to get their columns.
        /// </summary>
        public string GetSameColumn(string table)
        {
            string result = "";
            DataTable oldTable = mydbOld.SelectToDataTable("select * from " + table);
            DataTable newTable = mydbNew.SelectToDataTable("select * from " + table);
            for (int i = 0; i < oldTable.Columns.Count; i++)
            {
                for (int j = 0; j < newTable.Columns.Count; j++)
                {
                    if (table.ToLower() == "users")
                    {
                        if (oldTable.Columns[i].ToString().ToLower() == newTable.Columns[j].ToString().ToLower())
                        {
                            result = result + "[" + oldTable.Columns[i].ToString() + "],";
                        }
                    }
                    else if (oldTable.Columns[i].ToString().ToLower() == newTable.Columns[j].ToString().ToLower())
                    {
                        result = result + "[" + oldTable.Columns[i].ToString() + "],";
                    }
                }
            }
            // Cuts the trailing comma. With no shared column the string is empty, LastIndexOf
            // returns -1 and Substring throws ArgumentOutOfRangeException, ending MoveOldDataToNew
            // in its catch.
            return result.Substring(0, result.LastIndexOf(","));

        }

        //判断两个表中相同列的数据类型是否相同
        public void CheckColumnType()
        {
            // Prepares the old database for copying. For each shared table, every old column that
            // matches a new column by name (ignoring case) but has a different .NET type is
            // altered to the new type, and columns the new schema derives from old ones are added
            // and filled. It ends by calling MoveOldDataToNew, so the copy sees the altered
            // schema. One catch covers the whole loop, so any exception stops the remaining tables
            // and skips the copy.
            DataTable oldTable = new DataTable();
            DataTable newTable = new DataTable();
            List<string> sametables = GetSameTable(this.tablesOld, this.tablesNew);

            try
            {
                for (int i = 0; i < sametables.Count; i++)
                {
                    // Both tables are read in full only for their column types. The column list is
                    // fixed here, so columns added below are not revisited in this pass.
                    oldTable = mydbOld.SelectToDataTable("select * from " + sametables[i]);

                    newTable = mydbNew.SelectToDataTable("select * from " + sametables[i]);

                    for (int j = 0; j < oldTable.Columns.Count; j++)
                    {
                        for (int k = 0; k < newTable.Columns.Count; k++)
                        {

                            if (oldTable.Columns[j].DataType != newTable.Columns[k].DataType)
                            {
                                if (oldTable.Columns[j].ToString().ToLower() == newTable.Columns[k].ToString().ToLower())
                                {
                                    // If old Qty is Int32 and new Qty is Double, this gives "alter
                                    // table T alter column Qty double". A type ConvertToOleDBType
                                    // doesn't list becomes decimal.
                                    string sqlstrChange = "alter table " + sametables[i] + " alter column " + oldTable.Columns[j].ToString() + " " + ConvertToOleDBType(newTable.Columns[k].DataType.ToString());
                                    mydbOld.ExcuteSQL(sqlstrChange);
                                }
                            }
                        }

                        // Outside goodsinfo, an old column named exactly Length, Width or Height
                        // (case-sensitive) gains an Inner and an Out single column seeded with its
                        // value: Z for Length, X for Width and Y for Height.
                        if (sametables[i].ToLower() != "goodsinfo")
                        {
                            if (oldTable.Columns[j].ToString() == "Length")
                            {
                                string sqlAddInner = "alter table " + sametables[i] + " add InnerZ single,OutZ single ";
                                string sqlstr = "update " + sametables[i] + " set InnerZ=Length,OutZ=length ";
                                mydbOld.ExcuteSQL(sqlAddInner);
                                mydbOld.ExecuteSQLNonquery(sqlstr);
                            }
                            if (oldTable.Columns[j].ToString() == "Width")
                            {
                                string sqlAddInner = "alter table " + sametables[i] + " add InnerX single,OutX single";
                                string sqlstr = "update " + sametables[i] + " set InnerX=width,OutX=width ";
                                mydbOld.ExcuteSQL(sqlAddInner);
                                mydbOld.ExecuteSQLNonquery(sqlstr);
                            }
                            if (oldTable.Columns[j].ToString() == "Height")
                            {
                                string sqlAddInner = "alter table " + sametables[i] + " add InnerY single,OutY single ";
                                string sqlstr = "update " + sametables[i] + " set InnerY=Height,OutY=Height ";
                                mydbOld.ExcuteSQL(sqlAddInner);
                                mydbOld.ExecuteSQLNonquery(sqlstr);
                            }


                        }
                        else
                        {
                            // In goodsinfo, a code column adds Description, copies name into it
                            // and then overwrites name with code. The order matters: swapping the
                            // two updates would lose the old name.
                            if (oldTable.Columns[j].ToString().ToLower() == "code")
                            {
                                string sqlAddDescription = "alter table " + sametables[i] + " add Description memo";
                                string sqlstr = "update " + sametables[i] + " set Description=name ";
                                string sqlstrCopy = "update " + sametables[i] + " set  name=code";
                                mydbOld.ExcuteSQL(sqlAddDescription);
                                mydbOld.ExecuteSQLNonquery(sqlstr);
                                mydbOld.ExecuteSQLNonquery(sqlstrCopy);
                            }
                        }
                    }
                }
                //数据类型转换之后进行数据转移
                MoveOldDataToNew();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //数据转移来，写一个方法，判断更行数据库或者插入到哪个表中，然后把哪个表中相同的列做成list哈组集合，执行
        public void MoveOldDataToNew()
        {
            // Copies each shared table row by row into mydbNew. Each row's values become SQL
            // literals in s1, and s2 holds the matching bracketed column names. s1[0] serves as
            // the key and is compared with the new table's first column: a row whose key already
            // exists is updated column by column; otherwise a row is inserted with placeholder
            // values and then updated column by column. newTable is read once per table, so rows
            // inserted for earlier old rows are not in keysNew when later old rows are checked.
            DataTable oldTable = new DataTable();
            DataTable newTable = new DataTable();
            List<string> sametables = new List<string>();
            string oldColumn = "";
            string valueInsert = "";

            try
            {
                sametables = GetSameTable(this.tablesOld, this.tablesNew);
                for (int i = 0; i < sametables.Count; i++)
                {
                    oldColumn = GetSameColumn(sametables[i]);
                    oldTable = mydbOld.SelectToDataTable("select " + oldColumn + " from " + sametables[i]);
                    newTable = mydbNew.SelectToDataTable("select * from " + sametables[i]);
                    if (oldTable.Rows.Count > 0)
                    {
                        for (int j = 0; j < oldTable.Rows.Count; j++)
                        {
                            List<string> rowValues = new List<string>();

                            for (int k = 0; k < oldTable.Columns.Count; k++)
                            {
                                // The literal form follows the old column type: Guid as '{...}';
                                // Int32, Int64, Single, Boolean and Double as bare ToString text;
                                // everything else, dates and decimals included, quoted through
                                // QuoteText. A null value gives empty text.
                                string typeStr = ConvertToOleDBType(oldTable.Columns[k].DataType.ToString());

                                if (typeStr == "guid")
                                {
                                    rowValues.Add("'{" + oldTable.Rows[j][k] + "}'");
                                }

                                else if (typeStr == "int" || typeStr == "single" || typeStr == "bit" || typeStr == "double")
                                {
                                    rowValues.Add(oldTable.Rows[j][k].ToString());
                                }
                                else
                                {
                                    rowValues.Add(QuoteText(oldTable.Rows[j][k].ToString()));
                                }

                            }
                            // s1 and s2 line up by index because both follow the column order of
                            // oldColumn.
                            string[] s1 = rowValues.ToArray();
                            string[] s2 = oldColumn.Split(',');
                            List<string> keysNew = new List<string>();
                            valueInsert = "";
                            // Builds placeholders for new columns 1 onward; column 0 is filled
                            // from s1[0]. Numbers and bits get 0, dates get the current time in
                            // the current culture's format, and anything else gets '0'. New
                            // columns Int32, DateTime, String give "0,'<now>','0'".
                            for (int k = 1; k < newTable.Columns.Count; k++)
                            {
                                string typestr = ConvertToOleDBType(newTable.Columns[k].DataType.ToString());
                                if (typestr == "int" || typestr == "single" || typestr == "bit" || typestr == "double")
                                {
                                    valueInsert = valueInsert + 0 + ",";
                                    continue;
                                }
                                if (typestr == "date")
                                {
                                    valueInsert = valueInsert + "'" + DateTime.Now + "',";
                                    continue;
                                }
                                valueInsert = valueInsert + "'" + 0 + "',";
                            }
                            // If the new table has only one column, the loop adds nothing,
                            // LastIndexOf returns -1 and Substring throws, ending the copy in the
                            // catch.
                            valueInsert = valueInsert.Substring(0, valueInsert.LastIndexOf(","));

                            // keysNew gains one entry per new row, so keysNew[k] always belongs to
                            // newTable row k. Keys are written in the same literal form as s1 so
                            // that the string compare can match.
                            for (int k = 0; k < newTable.Rows.Count; k++)
                            {
                                if (newTable.Columns[0].DataType.ToString() == "System.Guid")
                                {
                                    keysNew.Add("'{" + newTable.Rows[k][0].ToString() + "}'");    
                                }
                                else
                                {
                                    keysNew.Add(QuoteText(newTable.Rows[k][0].ToString()));
                                }

                                // An existing key means every shared column, key included, is
                                // updated with one UPDATE each. Tables whose first new column is
                                // taskref also match on the second column, using s1[1].
                                if (keysNew[k] == s1[0])
                                {
                                    if (newTable.Columns[0].ToString().ToLower() == "taskref")
                                    {
                                        for (int f = 0; f < s1.Length; f++)
                                        {
                                            // Boolean values reach s1 unquoted, as True or False;
                                            // a quoted 'True' or 'False' is rewritten as 1 and 0 so
                                            // the SET clause receives a number.
                                            if (s1[f] == "'False'")
                                            {
                                                s1[f] = "0";
                                            }
                                            else if (s1[f] == "'True'")
                                            {
                                                s1[f] = "1";
                                            }
                                            string sqlstr = "update " + sametables[i] + " set " + s2[f] + "=" + s1[f] + " where " + newTable.Columns[0].ToString() + "=" + s1[0] + " and " + newTable.Columns[1].ToString() + "=" + s1[1];
                                            mydbNew.ExecuteSQLNonquery(sqlstr);
                                        }
                                    }
                                    else
                                    {
                                        for (int f = 0; f < s1.Length; f++)
                                        {
                                            if (s1[f] == "'False'")
                                            {
                                                s1[f] = "0";
                                            }
                                            else if (s1[f] == "'True'")
                                            {
                                                s1[f] = "1";
                                            }
                                            string sqlstr = "update " + sametables[i] + " set " + s2[f] + "=" + s1[f] + " where " + newTable.Columns[0].ToString() + "=" + s1[0];
                                            mydbNew.ExecuteSQLNonquery(sqlstr);
                                        }
                                    }
                                }

                            }
                            // No new row had this key, so a row is inserted with s1[0] followed by
                            // the placeholders, and the UPDATEs that follow write the real values
                            // over them.
                            if (!keysNew.Contains(s1[0]))
                            {
                                string sqlstr1 = "";
                                if (newTable.Columns[0].ToString().ToLower() == "taskref")
                                {
                                    if (sametables[i].ToLower() == "packedblock")
                                    {
                                        // packedblock keys on three columns, so s1[1] and s1[2]
                                        // replace the first two placeholders. This skips exactly
                                        // two one-character placeholders: from "0,0,'0'", IndexOf
                                        // gives 1 and position 4, and the result is
                                        // s1[1],s1[2],'0'.
                                        int position = valueInsert.IndexOf(",") + 3;
                                        valueInsert = s1[1] + "," + s1[2] + "," + valueInsert.Substring(position);

                                        sqlstr1 = "insert into " + sametables[i] + " values (" + s1[0] + "," + valueInsert + ")";
                                        mydbNew.ExcuteSQL(sqlstr1);
                                        for (int f = 0; f < s1.Length; f++)
                                        {
                                            if (s1[f] == "'False'")
                                            {
                                                s1[f] = "0";
                                            }
                                            else if (s1[f] == "'True'")
                                            {
                                                s1[f] = "1";
                                            }
                                            string sqlstr = "update " + sametables[i] + " set " + s2[f] + "=" + s1[f] + " where " + newTable.Columns[0].ToString() + "=" + s1[0] + " and " + newTable.Columns[1].ToString() + "=" + s1[1] + " and " + newTable.Columns[2].ToString() + "=" + s1[2];
                                            mydbNew.ExecuteSQLNonquery(sqlstr);
                                        }
                                    }
                                    else
                                    {
                                        // Drops the first placeholder so s1[1] can fill the second
                                        // column. From "'0',0", IndexOf gives 3 and the substring
                                        // from 4 is "0". With a single placeholder, s1[1] takes its
                                        // place alone.
                                        int position = valueInsert.IndexOf(",") + 1;
                                        valueInsert = s1[1] + (position > 0 ? "," + valueInsert.Substring(position) : "");

                                        sqlstr1 = "insert into " + sametables[i] + " values (" + s1[0] + "," + valueInsert + ")";
                                        mydbNew.ExcuteSQL(sqlstr1);
                                        for (int f = 0; f < s1.Length; f++)
                                        {
                                            if (s1[f] == "'False'")
                                            {
                                                s1[f] = "0";
                                            }
                                            else if (s1[f] == "'True'")
                                            {
                                                s1[f] = "1";
                                            }
                                            string sqlstr = "update " + sametables[i] + " set " + s2[f] + "=" + s1[f] + " where " + newTable.Columns[0].ToString() + "=" + s1[0] + " and " + newTable.Columns[1].ToString() + "=" + s1[1];
                                            mydbNew.ExecuteSQLNonquery(sqlstr);
                                        }
                                    }
                                }
                                else
                                {
                                    sqlstr1 = "insert into " + sametables[i] + " values (" + s1[0] + "," + valueInsert + ")";
                                    mydbNew.ExcuteSQL(sqlstr1);
                                    // The loop starts at 1 because the key column already holds
                                    // s1[0] from the INSERT.
                                    for (int f = 1; f < s1.Length; f++)
                                    {
                                        if (s1[f] == "'False'")
                                        {
                                            s1[f] = "0";
                                        }
                                        else if (s1[f] == "'True'")
                                        {
                                            s1[f] = "1";
                                        }
                                        string sqlstr = "update " + sametables[i] + " set " + s2[f] + "=" + s1[f] + " where " + newTable.Columns[0].ToString() + "=" + s1[0];
                                        mydbNew.ExecuteSQLNonquery(sqlstr);
                                    }
                                }
                            }

                            if (keysNew.Equals(s1[0]))
                            {
                                for (int f = 1; f < s1.Length; f++)
                                {
                                    if (s1[f] == "'False'")
                                    {
                                        s1[f] = "0";
                                    }
                                    else if (s1[f] == "'True'")
                                    {
                                        s1[f] = "1";
                                    }
                                    string sqlstr = "update " + sametables[i] + " set " + s2[f] + "=" + s1[f] + " where " + newTable.Columns[0].ToString() + "=" + s1[0];
                                    mydbNew.ExecuteSQLNonquery(sqlstr);
                                }
                            }

                        }
                    }
                }
                ConvertContainerType();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        //把类箱卡板分类
        public void ConvertContainerType()
        {
            // Sets ContainerInfo.type in the new database from keywords in each container's Name,
            // issuing one UPDATE per matching keyword. A name matching no keyword keeps its stored
            // type. An error shows a message and leaves later rows unchanged.
            DataTable oldTable = new DataTable();
            string ContainerName = "";
            string ContainerID = "";
            try
            {
                oldTable = mydbNew.SelectToDataTable("select * from ContainerInfo");
                for (int i = 0; i < oldTable.Rows.Count; i++)
                {
                    ContainerName = oldTable.Rows[i]["Name"].ToString();
                    // ID is quoted as '{...}', the same Guid literal form MoveOldDataToNew uses.
                    ContainerID = "'{" + oldTable.Rows[i]["ID"].ToString() + "}'";
                    // The text may stand anywhere in the name: "木箱" and "箱" both match. The
                    // checks run in order and each may overwrite type, so a name containing both
                    // 卡车 and 箱子 ends as -1.
                    if (ContainerName.LastIndexOf("箱") >= 0 || ContainerName.LastIndexOf("柜") >= 0)
                    {
                        string strCtype = "update ContainerInfo set type=-1 where ID=" + ContainerID;
                        mydbNew.ExecuteSQLNonquery(strCtype);
                    }
                    if (ContainerName.LastIndexOf("板") >= 0 || ContainerName.LastIndexOf("盘") >= 0)
                    {
                        string strCtype = "update ContainerInfo set type=1 where ID=" + ContainerID;
                        mydbNew.ExecuteSQLNonquery(strCtype);
                    }
                    if (ContainerName.LastIndexOf("卡车") >= 0)
                    {
                        string strCtype = "update ContainerInfo set type=-2 where ID=" + ContainerID;
                        mydbNew.ExecuteSQLNonquery(strCtype);
                    }
                    if (ContainerName.LastIndexOf("箱子") >= 0)
                    {
                        string strCtype = "update ContainerInfo set type=-1 where ID=" + ContainerID;
                        mydbNew.ExecuteSQLNonquery(strCtype);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Doubles every single quote so the text can sit inside an SQL string literal: it's
        /// becomes 'it''s'.
        /// </summary>
        private static string QuoteText(string text)
        {
            return "'" + text.Replace("'", "''") + "'";
        }

        public bool CheckExistRecord(Guid oldID, Guid newID)
        {
            return false;
        }

        /// <summary>
        /// Maps a .NET type name to the keyword used in ALTER COLUMN and to the quoting choice in
        /// MoveOldDataToNew. Int64 also maps to int. Any type not listed falls through to decimal,
        /// and those values are quoted as text.
        /// </summary>
        public string ConvertToOleDBType(string type)
        {
            if (type == "System.Guid")
            {
                return "guid";
            }
            if (type == "System.Int32" || type == "System.Int64")
            {
                return "int";
            }
            if (type == "System.Single")
            {
                return "single";
            }
            if (type == "System.Boolean")
            {
                return "bit";
            }
            if (type == "System.Double")
            {
                return "double";
            }
            if (type == "System.String")
            {
                return "varchar";
            }
            // date is also the value MoveOldDataToNew checks when filling new date columns with
            // the current time.
            if (type == "System.DateTime")
            {
                return "date";
            }
            return "decimal";

        }
        /// <summary>
        /// Closes only mydbNew; mydbOld is closed only in loadFiles.
        /// </summary>
        private void frmUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.mydbNew != null)
            {
                this.mydbNew.Close();
            }

        }

    }
}
