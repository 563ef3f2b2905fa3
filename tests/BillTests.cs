/*
 * xUnit tests for RetailBillInfo saving, hanging up and export strings, and for CustomPrint
 * starting an external process. Each database test resets the test database through TestDb and
 * builds line data with TestDb.Lines. It then fills a bill with fixed header values, calls the
 * Make methods before saving, and reads the tables back to compare them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using pos.ClientDataModel;
using Xunit;

namespace pos.ClientEntity.Tests
{
    /// <summary>
    /// Saving the retail bill, its export strings, and the external program.
    /// </summary>
    public class BillTests
    {
        /// <summary>
        /// These fixed header values drive the assertions: a total of 250 from two lines, a payment
        /// of 300 plus a ticket of 50, and a remark containing a comma for the export test.
        /// </summary>
        private static RetailBillInfo NewBill(DataSet lines)
        {
            RetailBillInfo bill = new RetailBillInfo(lines);
            bill.curRefNo = "R1";
            bill.OpDate = "2026-12-14 10:00:00";
            bill.BillDate = "2026-12-14";
            bill.StoreId = "S01";
            bill.VipNo = "C1";
            bill.TotalQty = 2;
            bill.TotalAmount = 250;
            bill.Opr = "U1";
            bill.PayWay = 1;
            bill.PayAmount = 300;
            bill.TicketAmount = 50;
            bill.Remark = "gift, wrapped";
            return bill;
        }

        private static DataSet Lines()
        {
            // Two lines, A1 at 100 and A2 at 150; the status text and hand flag are set because
            // the line export string includes them.
            DataSet lines = TestDb.Lines("A1 A2", 100, 150);
            foreach (DataRow row in lines.Tables[0].Rows)
            {
                row["MyStatusText"] = "正常";
                row["Ishand"] = 0;
            }
            return lines;
        }

        [Fact]
        public void SaveWritesTheBillItsLinesAndPayments()
        {
            TestDb.Reset();
            DataSet lines = Lines();
            lines.Tables[0].Rows[0]["line"] = 7;
            lines.Tables[0].Rows.Add(null, 9, "A9", 1, 10, 10, 10);
            // Accepting first means Delete below marks the third row Deleted instead of removing
            // an added row outright, so the save has to skip it, leaving two saved lines.
            lines.AcceptChanges();
            lines.Tables[0].Rows[2].Delete();

            RetailBillInfo bill = NewBill(lines);
            bill.MakeMainData(false);
            bill.MakeSkuData();
            bill.MakePayData1();
            Assert.True(bill.SaveData());

            DataTable main = TestDb.Query("select * from td_saled");
            Assert.Single(main.Rows);
            Assert.Equal("R1", main.Rows[0]["ref_no"]);
            // A normal save is expected to set state 1, while a hung bill is expected to set 0, as
            // checked below.
            Assert.Equal("1", main.Rows[0]["state"].ToString());
            Assert.Equal("250", main.Rows[0]["t_amount"].ToString());
            DataTable dt = TestDb.Query("select * from td_saled_dt order by line");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("R1", dt.Rows[1]["ref_no"]);
            Assert.Equal("0", dt.Rows[0]["line"].ToString());
            Assert.Equal("150", dt.Rows[1]["amount"].ToString());
            DataTable pay = TestDb.Query("select * from td_saled_dt1 order by line");
            // The payway 1 row carries the 300 paid, and the ticket amount becomes a second row
            // with payway -1 and 50.
            Assert.Equal("300", pay.Rows[0]["paynum"].ToString());
            Assert.Equal("-1", pay.Rows[1]["payway"].ToString());
            Assert.Equal("50", pay.Rows[1]["paynum"].ToString());

            RetailBillInfo hung = NewBill(Lines());
            hung.curRefNo = "R2";
            // Passing true builds the header as a hung bill, which HangUpData then saves.
            hung.MakeMainData(true);
            Assert.True(hung.HangUpData());
            Assert.Equal("0", TestDb.Query("select state from td_saled where ref_no='R2'").Rows[0][0].ToString());
        }

        [Fact]
        public void CardOffsetPaymentsAreSavedWithTheBillOrNothingIs()
        {
            TestDb.Reset();
            // The offset payments start with blank ref_no and line, which the save is expected to
            // fill with R3 and with 0 and 1.
            DataSet ys = new DataSet();
            DataTable offsets = ys.Tables.Add("td_saled_dt1ys");
            foreach (string column in new[] { "ref_no", "line", "payway", "paynum" })
                offsets.Columns.Add(column);
            offsets.Rows.Add(null, null, 5, 20);
            offsets.Rows.Add(null, null, 6, 30);

            // The same data built with false below is expected to be refused by SaveDataYS.
            RetailBillInfo bill = new RetailBillInfo(Lines(), new td_saled_dt1Data(), ys, true);
            bill.curRefNo = "R3";
            bill.OpDate = bill.BillDate = "2026-12-14 10:00:00";
            bill.MakeMainData(false);
            bill.MakeSkuData();
            bill.MakePayDataYS();
            Assert.True(bill.SaveDataYS());
            DataTable saved = TestDb.Query("select * from td_saled_dt1ys order by line");
            Assert.Equal(2, saved.Rows.Count);
            Assert.Equal("R3", saved.Rows[1]["ref_no"]);
            Assert.Equal("1", saved.Rows[1]["line"].ToString());
            Assert.Equal("30", saved.Rows[1]["paynum"].ToString());

            Assert.False(new RetailBillInfo(Lines(), new td_saled_dt1Data(), ys, false).SaveDataYS());

            // a table the database lacks fails the save, and nothing of the bill is written
            TestDb.Reset();
            // The unknown table is only detected during the save, after earlier tables may already
            // have been inserted, so empty tables afterwards show that the transaction was
            // discarded.
            ys.Tables.Add("td_unknown").Columns.Add("ref_no");
            Assert.False(bill.SaveDataYS());
            Assert.Equal(0, TestDb.Query("select * from td_saled").Rows.Count);
            Assert.Equal(0, TestDb.Query("select * from td_saled_dt").Rows.Count);
        }

        [Fact]
        public void ExportStringsJoinTheFieldsAndReplaceCommas()
        {
            RetailBillInfo bill = NewBill(Lines());
            bill.MakeMainDataDB();
            // Header fields are joined by commas in a fixed order, and the comma inside the remark
            // becomes a full-width comma so the field count stays intact.
            Assert.Equal("2026-12-14,S01,C1,250,U1,2026-12-14 10:00:00,300,1,gift， wrapped,R1", bill.strMainData);

            // MakePayData1 builds the payment rows that MakePayDataDB exports below.
            bill.MakePayData1();
            bill.MakeSkuDataDB();
            // Lines are joined by # and fields by commas: sku, qty, price, fprice, amount, style
            // name, status text and hand flag.
            Assert.Equal("A1,1,100,100,100,Sam,正常,0#A2,1,150,150,150,Sam,正常,0", bill.strSkuDtData);
            bill.MakePayDataDB();
            // Each payment gives its payway, the amount twice and a position counted from 1.
            Assert.Equal("1,300,300,1#-1,50,50,2", bill.strPayDtData);
            bill.MakeCountDataDB("C1", "1", "2026-12-14", "250", "300", "2", "U,1");
            // The values pass through in argument order, and the comma in the last one is
            // replaced.
            Assert.Equal("C1,1,2026-12-14,250,300,2,U，1", bill.strCountData);
        }

        [Fact]
        public void ExternalProgramStartsWithItsArguments()
        {
            string file = Path.Combine(Path.GetTempPath(), "pos-print-" + Guid.NewGuid().ToString("N"));
            // The test polls for the file because it does not assume the command has finished when
            // StartProcess returns.
            Assert.True(new CustomPrint().StartProcess("/bin/sh", "-c \"echo printed > " + file + "\""));
            for (int i = 0; i < 100 && !File.Exists(file); i++)
                Thread.Sleep(50);
            // This further pause lets the write complete after the file first appears.
            Thread.Sleep(100);
            Assert.Equal("printed", File.ReadAllText(file).Trim());
            File.Delete(file);

            // A missing program surfaces as the Win32Exception from starting the process, not as a
            // false return.
            Assert.Throws<Win32Exception>(() => new CustomPrint().StartProcess("/no/such/program", ""));
        }
    }
}
