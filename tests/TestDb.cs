using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using pos.ClientDataModel;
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
        /// An item of a style (brand attrib1) with the style's price in store S01.
        /// </summary>
        public static string Item(string sku, string style, double price, string brand = "B1")
        {
            return "insert into tc_sku (sku, style, clr, size, ClrName, SizeName, skuout) values ('" + sku + "','" + style + "','01','M','Red','Medium','X" + sku + "');"
                + "insert or ignore into tc_style (style, style_name, attrib1) values ('" + style + "','Name " + style + "','" + brand + "');"
                + "insert into tc_styleprice (style, store, fprice) values ('" + style + "','S01'," + price + ");";
        }

        /// <summary>
        /// Member card C1 of type 1 (Gold) and C2 of type 2, both valid; type 1 has the rates 0.9 and 0.5 for brand B1.
        /// </summary>
        public const string Members = "insert into tc_customer values ('C1','V1',1,1,'0001','2099-12-31 23:59:59'),('C2','V2',2,0,'0002','2099-12-31 23:59:59');"
            + "insert into tc_vip values (1,'Gold',1000),(2,'Silver',500);"
            + "insert into tc_custlevelbrand values (1,'B1',0.9,0.5);";

        /// <summary>
        /// A temporary promotion of an item in store S01.
        /// </summary>
        public static string Promo(int flowno, string sku, int exetype, double execontent, int novipdisc = 0,
            string begin = Begin, string end = End)
        {
            return "insert into TDefPosDisSku values (" + flowno + ",'Promo " + flowno + "','" + begin + "','" + end + "',"
                + exetype + "," + execontent + "," + novipdisc + ",'S01','" + sku + "')";
        }

        /// <summary>
        /// Sale lines at list price, one of each code, with the given prices.
        /// </summary>
        public static td_saled_dtData Lines(string skus, params double[] prices)
        {
            td_saled_dtData data = new td_saled_dtData();
            DataTable table = data.Tables["td_saled_dt"];
            string[] codes = skus.Split(' ');
            for (int i = 0; i < codes.Length; i++)
                table.Rows.Add(null, i, codes[i], 1, prices[i], prices[i], prices[i], 1, "Sam");
            return data;
        }

        /// <summary>
        /// The live line of a code.
        /// </summary>
        public static DataRow Line(DataSet data, string sku)
        {
            foreach (DataRow row in data.Tables["td_saled_dt"].Rows)
                if (row.RowState != DataRowState.Deleted && row["sku"].ToString() == sku)
                    return row;
            return null;
        }

        public static double Fprice(DataSet data, string sku)
        {
            return double.Parse(Line(data, sku)["fprice"].ToString());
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
            return Answer(form => form is T, form => answer((T)form));
        }

        /// <summary>
        /// Starts a timer that closes the next message box.
        /// </summary>
        public static Timer CloseMessage()
        {
            return Answer(form => form.GetType().Name == "MessageBoxForm", form => form.Close());
        }

        private static Timer Answer(Predicate<Form> match, Action<Form> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (match(form) && form.Visible)
                    {
                        timer.Stop();
                        answer(form);
                        return;
                    }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Types a code into the exchange dialog and presses Enter.
        /// </summary>
        public static void Type(Form form, string code)
        {
            TextBox box = (TextBox)form.Controls.Find("tbSku", true)[0];
            box.Text = code;
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(box, new object[] { new KeyPressEventArgs('\r') });
        }

        public static void Press(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }
    }
}
