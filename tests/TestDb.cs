using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using pos.ClientLogic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pos.ClientEntity.Tests
{
    /// <summary>
    /// The test database, made anew from the shipped schema, and the answers to the cashier's dialogs.
    /// </summary>
    public static class TestDb
    {
        public const string Begin = "2000-01-01 00:00:00";
        public const string End = "2099-12-31 23:59:59";

        /// <summary>
        /// Makes the database from schema.sql, then runs each statement given.
        /// </summary>
        public static void Reset(params string[] statements)
        {
            string file = DataAccess.ConnectionString.Substring("Data Source=".Length);
            if (File.Exists(file)) File.Delete(file);
            Exec(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
            foreach (string sql in statements) Exec(sql);
        }

        public static void Exec(string sql)
        {
            using (SqliteConnection conn = new SqliteConnection(DataAccess.ConnectionString))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public static DataTable Query(string sql)
        {
            DataTable table = new DataTable();
            using (SqliteConnection conn = new SqliteConnection(DataAccess.ConnectionString))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(sql, conn))
                adapter.Fill(table);
            return table;
        }

        /// <summary>
        /// An item: its style (brand attrib1), its price in the store.
        /// </summary>
        public static string Item(string sku, string style, double price, string store = "S01", string brand = "B1")
        {
            return "insert into tc_sku (sku, style, clr, size, ClrName, SizeName) values ('" + sku + "','" + style + "','01','M','Red','Medium');"
                + "insert or ignore into tc_style (style, style_name, attrib1) values ('" + style + "','Name " + style + "','" + brand + "');"
                + "insert into tc_styleprice (style, store, fprice) values ('" + style + "','" + store + "'," + price + ");";
        }

        public static string Rule(int id, int distype, int exestyle, string execontent, string skucondition,
            string vipcondition = "", int novipdiscount = 0, string store = "S01")
        {
            return "insert into tc_posdiscount (id, name, Message, Datebegin, Dateend, Vipcondition, Skucondition, Exestyle, Execontent, Novipdiscount, distype, store) values ("
                + id + ",'Rule " + id + "','Message " + id + "','" + Begin + "','" + End + "','" + vipcondition.Replace("'", "''") + "','"
                + skucondition.Replace("'", "''") + "'," + exestyle + ",'" + execontent.Replace("'", "''") + "'," + novipdiscount + "," + distype + ",'" + store + "')";
        }

        /// <summary>
        /// Starts a timer that, once a dialog of type T is open, hands it to answer.
        /// </summary>
        public static Timer Answer<T>(Action<T> answer) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form is T && form.Visible)
                    {
                        timer.Stop();
                        answer((T)form);
                        return;
                    }
            };
            timer.Start();
            return timer;
        }

        public static void Press(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }
    }
}
