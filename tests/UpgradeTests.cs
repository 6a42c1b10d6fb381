/*
 * Drives frmUpdate against SQLite database files. Each test builds an old database from a script
 * and copies LoadMasterDB.mdb beside it. It then runs the form on its own STA thread and reads the
 * new file back as text to compare. Show owns the message loop and closes every other window, and
 * Choose feeds the old path into the form. Execute, Select and Rows reach the files directly
 * through Mono.Data.Sqlite, not through the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using TransferDatabase;
using Xunit;

public class UpgradeTests
{
    // An old database: sizes in Length, Width and Height, the goods code beside its name, two
    // blocks of one task, and a password with a quote.
    const string OldDatabase = @"
create table ContainerInfo (ID guid, Name varchar(50), Length real, Width real, Height real);
insert into ContainerInfo values ('{11111111-1111-1111-1111-111111111111}', '大木箱', 9.6, 2.4, 2.6);
insert into ContainerInfo values ('{22222222-2222-2222-2222-222222222222}', '木托盘', 1.2, 1, 0.15);
insert into ContainerInfo values ('{33333333-3333-3333-3333-333333333333}', '小卡车', 4.2, 1.8, 1.7);
create table GoodsInfo (ID guid, Code varchar(50), Name varchar(50), Length int, Width real, Height real);
insert into GoodsInfo values ('{44444444-4444-4444-4444-444444444444}', 'G-001', '冰箱', 70, 60.5, 180);
create table PackedBlock (TaskRef guid, ContainerRef guid, BlockIndex int, PackedTime date);
insert into PackedBlock values ('{55555555-5555-5555-5555-555555555555}', '{11111111-1111-1111-1111-111111111111}', 1, '2026-01-02 03:04:05');
insert into PackedBlock values ('{55555555-5555-5555-5555-555555555555}', '{22222222-2222-2222-2222-222222222222}', 2, '2026-01-03 04:05:06');
create table Users (UserName varchar(50), Password varchar(50), IsAdmin bit);
insert into Users values ('admin', 'it''s', 1);";

    readonly string oldFile;
    readonly string newFile;

    // Each test works in a folder of its own, with a fresh LoadMasterDB.mdb from the build.
    public UpgradeTests()
    {
        string folder = Path.Combine(Path.GetTempPath(), "upgrade-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LoadMasterDB.mdb"), Path.Combine(folder, "LoadMasterDB.mdb"));
        // Relative paths opened from here on resolve into this folder, where the copied
        // LoadMasterDB.mdb sits.
        Environment.CurrentDirectory = folder;
        newFile = Path.Combine(folder, "LoadMasterDB.mdb");
        oldFile = Path.Combine(folder, "old.mdb");
        // The connection in Execute does not set FailIfMissing, so opening it creates old.mdb
        // before the script runs.
        Execute(oldFile, OldDatabase);
    }

    [Fact]
    public void StartWithAPathUpgradesThatDatabase()
    {
        // A null action: the rows checked below must have been moved just by constructing the form
        // with the path and showing it.
        Show(() => new frmUpdate(oldFile), null);

        // Old Length, Width and Height become InnerZ, InnerX and InnerY, and the same again for
        // Out: 9.6, 2.4, 2.6 reads back as 2.4|2.6|9.6 twice.
        Assert.Equal("大木箱|-1|2.4|2.6|9.6|2.4|2.6|9.6;木托盘|1|1|0.15|1.2|1|0.15|1.2;小卡车|-2|1.8|1.7|4.2|1.8|1.7|4.2",
            Rows(newFile, "select Name, Type, InnerX, InnerY, InnerZ, OutX, OutY, OutZ from ContainerInfo order by ID"));
        // The old Code lands in Name and the old Name in Description.
        Assert.Equal("G-001|冰箱|70|60.5|180", Rows(newFile, "select Name, Description, Length, Width, Height from GoodsInfo"));
        // Guids come back without braces, and PackedTime prints through the invariant culture, so
        // '2026-01-02 03:04:05' reads as 01/02/2026 03:04:05.
        Assert.Equal("11111111-1111-1111-1111-111111111111|1|01/02/2026 03:04:05;22222222-2222-2222-2222-222222222222|2|01/03/2026 04:05:06",
            Rows(newFile, "select ContainerRef, BlockIndex, PackedTime from PackedBlock order by BlockIndex"));
        // The doubled quote in 'it''s' must arrive as one quote, and the bit 1 reads back as True.
        Assert.Equal("admin|it's|True", Rows(newFile, "select * from Users"));
    }

    [Fact]
    public void ChooseThenUpgradeWorksOnACopy()
    {
        Show(() => new frmUpdate(), form =>
        {
            Choose(form);
            ((Button)form.Controls["btnUpdate"]).PerformClick();
        });

        Assert.Equal("大木箱|-1|9.6;木托盘|1|1.2;小卡车|-2|4.2", Rows(newFile, "select Name, Type, OutZ from ContainerInfo order by ID"));
        // The old file keeps its five original columns, so the upgrade changed only the new file.
        Assert.Equal(5, Select(oldFile, "select * from ContainerInfo").Columns.Count);
    }

    [Fact]
    public void ChoosingTheFileTwiceStillMovesEveryRow()
    {
        Show(() => new frmUpdate(), form =>
        {
            Choose(form);
            // A second Choose must not queue the rows again: the assert below finds each of the
            // three containers once.
            Choose(form);
            form.CheckColumnType();
        });

        Assert.Equal("大木箱|9.6;木托盘|1.2;小卡车|4.2", Rows(newFile, "select Name, InnerZ from ContainerInfo order by ID"));
    }

    [Fact]
    public void StartWithAMissingPathFallsBackToChoosingTheFile()
    {
        Show(() =>
        {
            // The missing file makes the form fall back to choosing; the box is filled before the
            // form shows, and the unanswered dialog keeps that path.
            frmUpdate form = new frmUpdate(oldFile + ".missing");
            form.Controls["txtDataPath"].Text = oldFile;
            return form;
        }, null);

        Assert.Equal("大木箱|9.6;木托盘|1.2;小卡车|4.2", Rows(newFile, "select Name, InnerZ from ContainerInfo order by ID"));
    }

    [Fact]
    public void GetSameTableMatchesExactNames()
    {
        // Only the exact spelling counts: goodsinfo is dropped, and the result keeps the order of
        // the first list.
        List<string> same = new frmUpdate().GetSameTable(new List<string> { "Users", "goodsinfo", "GoodsInfo", "Other" }, new List<string> { "GoodsInfo", "Users" });

        Assert.Equal(new[] { "Users", "GoodsInfo" }, same);
    }

    [Fact]
    public void GetSameColumnIgnoresCaseAndNamesUsersColumnsOnce()
    {
        // Users is rebuilt with its columns in other casings and an Age column that the expected
        // result leaves out.
        Execute(oldFile, "drop table Users; create table Users (username varchar(50), PASSWORD varchar(50), Age int);");

        Show(() => new frmUpdate(), form =>
        {
            Choose(form);
            // Columns found in both tables come bracketed and comma-joined in the old table's
            // order; Code is not among them.
            Assert.Equal("[ID],[Name],[Length],[Width],[Height]", form.GetSameColumn("GoodsInfo"));
            // Names keep the old table's casing and each appears once.
            Assert.Equal("[username],[PASSWORD]", form.GetSameColumn("Users"));
        });
    }

    [Fact]
    public void ConvertToOleDBTypeMapsTypeNames()
    {
        string[] types = { "System.Guid", "System.Int32", "System.Int64", "System.Single", "System.Double", "System.String", "System.DateTime", "System.Decimal" };

        Assert.Equal(new[] { "guid", "int", "int", "single", "double", "varchar", "date", "decimal" }, types.Select(new frmUpdate().ConvertToOleDBType));
    }

    [Fact]
    public void MoveOldDataToNewInsertsOrUpdatesByKey()
    {
        // The new file already holds container 1111… under another name and a block with index 9,
        // so the move must update rather than add.
        Execute(newFile, @"insert into ContainerInfo (ID, Name, Type) values ('{11111111-1111-1111-1111-111111111111}', '旧名', 0);
insert into PackedBlock values ('{55555555-5555-5555-5555-555555555555}', '{11111111-1111-1111-1111-111111111111}', 9, '2020-01-01 00:00:00');
create table TaskNote (TaskRef guid, Note varchar(50));");
        Execute(oldFile, "create table TaskNote (TaskRef guid, Note varchar(50)); insert into TaskNote values ('{55555555-5555-5555-5555-555555555555}', '加急');");

        Show(() => new frmUpdate(), form =>
        {
            Choose(form);
            form.MoveOldDataToNew();
        });

        // Three names, not four: the existing ID took the old name instead of gaining a second
        // row.
        Assert.Equal("大木箱;木托盘;小卡车", Rows(newFile, "select Name from ContainerInfo order by ID"));
        // Only the old block remains for that container; the prefilled row with index 9 is gone.
        Assert.Equal("1|01/02/2026 03:04:05", Rows(newFile, "select BlockIndex, PackedTime from PackedBlock where ContainerRef = '{11111111-1111-1111-1111-111111111111}'"));
        // A TaskRef table of two columns takes the old row whole.
        Assert.Equal("55555555-5555-5555-5555-555555555555|加急", Rows(newFile, "select * from TaskNote"));
    }

    [Fact]
    public void ConvertContainerTypeClassifiesByNameInOrder()
    {
        Execute(newFile, @"insert into ContainerInfo (ID, Name, Type) values
('{00000000-0000-0000-0000-000000000001}', '箱', 0), ('{00000000-0000-0000-0000-000000000002}', '铁柜', 0),
('{00000000-0000-0000-0000-000000000003}', '木板', 0), ('{00000000-0000-0000-0000-000000000004}', '小卡车', 0),
('{00000000-0000-0000-0000-000000000005}', '大卡车箱子', 0);");

        Show(() => new frmUpdate(), form => form.ConvertContainerType());

        // Expected types in ID order: 箱 and 铁柜 -1, 木板 1, 小卡车 -2, 大卡车箱子 -1.
        Assert.Equal("箱|-1;铁柜|-1;木板|1;小卡车|-2;大卡车箱子|-1", Rows(newFile, "select Name, Type from ContainerInfo order by ID"));
    }

    // Puts the old database's path into the path box, then clicks 指定旧数据库位置; the file dialog
    // is closed unanswered, which keeps that path.
    void Choose(frmUpdate form)
    {
        form.Controls["txtDataPath"].Text = oldFile;
        ((Button)form.Controls["btnOpen"]).PerformClick();
    }

    // Runs the form as Program does, on a thread of its own, and calls shown once it is up. Every
    // dialog and message box that it opens is closed unanswered, so no test waits on one.
    static void Show(Func<frmUpdate> make, Action<frmUpdate> shown)
    {
        // Set on the UI thread, then rethrown on the test thread after Join, so a failed assert
        // inside shown fails the test with its own stack trace.
        ExceptionDispatchInfo failure = null;
        Thread ui = new Thread(() =>
        {
            frmUpdate form = make();
            // A Windows Forms timer ticks on this thread's message loop, which modal dialogs keep
            // pumping, so it can close them every 100 ms.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                // ToList copies the list first, because closing a form changes
                // Application.OpenForms while it is being walked.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(open => open != form).ToList())
                {
                    dialog.Close();
                }
            };
            closer.Start();
            form.Shown += (s, e) =>
            {
                try
                {
                    shown?.Invoke(form);
                }
                catch (Exception exception)
                {
                    failure = ExceptionDispatchInfo.Capture(exception);
                }
                // Closing the main form ends Application.Run, letting the thread finish and Join
                // return.
                form.Close();
            };
            Application.Run(form);
            closer.Dispose();
        });
        // Windows Forms and its file dialogs need a single-threaded apartment.
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        ui.Join();
        failure?.Throw();
    }

    static void Execute(string file, string sql)
    {
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
        using (SqliteCommand command = new SqliteCommand(sql, connection))
        {
            connection.Open();
            command.ExecuteNonQuery();
        }
    }

    static DataTable Select(string file, string sql)
    {
        DataTable table = new DataTable();
        using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
        {
            new SqliteDataAdapter(sql, connection).Fill(table);
        }
        return table;
    }

    // The rows as text, a row's values joined by | and the rows by ;.
    static string Rows(string file, string sql)
    {
        // The invariant culture fixes the text: doubles print with a dot, dates as MM/dd/yyyy
        // HH:mm:ss, booleans as True.
        return string.Join(";", Select(file, sql).Rows.Cast<DataRow>()
            .Select(row => string.Join("|", row.ItemArray.Select(value => Convert.ToString(value, CultureInfo.InvariantCulture)))));
    }
}
