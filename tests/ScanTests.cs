/*
 * Drives InputSku, the object made for one scanned item, through its steps. The constructor loads
 * the item row and its list or store price, ExecuteAddSinglePolicy applies temporary promotions,
 * and ExecuteSinglePolicy then applies single-item rules. The order matters, because the rules
 * start from the promoted price. Member cards change which rules hold and add card rates. When
 * more than one promotion or rule fits, an SPChooseForm opens and is answered by a handler queued
 * beforehand.
 */
using System;
using System.IO;
using System.Windows.Forms;
using pos.ClientEntity.SinglePolicy;
using Xunit;

namespace pos.ClientEntity.Tests
{
    /// <summary>
    /// Item scan, temporary promotions, single-item rules and their member forms, through InputSku.
    /// </summary>
    public class ScanTests
    {
        private static InputSku Scan(string sku, string card = "")
        {
            // A non-empty card makes the scan a member scan.
            InputSku item = new InputSku("S01", sku, card.Length != 0, card, 0);
            // Both steps must report success, so a case using Scan fails on any query error.
            Assert.True(item.ExecuteAddSinglePolicy());
            Assert.True(item.ExecuteSinglePolicy(false));
            return item;
        }

        /// <summary>
        /// Answers the single-rule dialog with the grid's second row.
        /// </summary>
        private static void ChooseSecondRow()
        {
            // Has to be queued before the scan that opens the form.
            TestDb.Answer<SPChooseForm>(form =>
            {
                ((DataGrid)form.Controls.Find("spGrid", true)[0]).CurrentRowIndex = 1;
                TestDb.Press(form, "btnOK");
            });
        }

        [Fact]
        public void ScanLoadsTheItemWithNamesAndStorePrice()
        {
            // tc_store links S01 to B01, which has its own price of 90 for ST1.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100),
                "update tc_style set attrib2='X2', attrib5='X5' where style='ST1'",
                "insert into tc_attrib values ('2','X2','Cotton')",
                "insert into tc_store values ('S01','Store 1','B01','')",
                "insert into tc_styleprice (style, store, fprice) values ('ST1','B01',90)");

            InputSku item = new InputSku("S01", "A1", false, "", 0);
            Assert.True(item.IsSkuExist);
            // attrib2 is replaced by its name from tc_attrib; attrib5 has no such row and keeps
            // its code.
            Assert.Equal("Name ST1", item.SkuNewRow["style_name"]);
            Assert.Equal("Cotton", item.SkuNewRow["attrib2"]);
            Assert.Equal("X5", item.SkuNewRow["attrib5"]);
            Assert.Equal("B1", item.SkuNewRow["attrib1"]);
            Assert.Equal(100, item.OldPrice);
            Assert.Equal("100", item.SkuNewRow["fprice"].ToString());

            // A last argument of 2 prices the item at 0.
            InputSku free = new InputSku("S01", "A1", false, "", 2);
            Assert.Equal(0, free.NewPrice);
            Assert.Equal("0", free.SkuNewRow["fprice"].ToString());

            // The sixth argument reads the store's price, 90; once that row is gone, the list
            // price of 100 is used.
            Assert.Equal(90, new InputSku("S01", "A1", false, "", 0, true).OldPrice);
            TestDb.Exec("delete from tc_styleprice where store='B01'");
            Assert.Equal(100, new InputSku("S01", "A1", false, "", 0, true).OldPrice);

            // An unknown code is not an error: there is no row and no query error, and the
            // promotion step returns false.
            InputSku unknown = new InputSku("S01", "ZZ", false, "", 0);
            Assert.False(unknown.IsSkuExist);
            Assert.False(unknown.IsQueryDbError);
            Assert.Null(unknown.SkuNewRow);
            Assert.False(unknown.ExecuteAddSinglePolicy());

            // a failed query is a query error, and goes into the log beside the program
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log");
            if (File.Exists(log)) File.Delete(log);
            // Dropping tc_style makes the constructor's query fail. The rule step then returns
            // false, and the log holds the database message.
            TestDb.Exec("drop table tc_style");
            InputSku failed = new InputSku("S01", "A1", false, "", 0);
            Assert.True(failed.IsQueryDbError);
            Assert.False(failed.ExecuteSinglePolicy(false));
            Assert.Contains("no such table: tc_style", File.ReadAllText(log));
        }

        [Fact]
        public void RentalModeSkipsThePolicySetup()
        {
            // With this sys_parm row the constructor still loads the item but builds neither
            // policy object.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), "insert into sys_parm values ('6228','yes')");
            InputSku item = new InputSku("S01", "A1", false, "", 0);
            Assert.True(item.IsSkuExist);
            Assert.Null(item.SinglePolicyObject);
            Assert.Null(item._addsinglePolicy);
        }

        [Fact]
        public void TemporaryPromotionsPriceTheItem()
        {
            // A5 has two promotions and so opens the choice form. A2's promotion runs only through
            // January 2026, and A4's carries a 1 in the slot after the value.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Item("A2", "ST2", 100), TestDb.Item("A3", "ST3", 100),
                TestDb.Item("A4", "ST4", 100), TestDb.Item("A5", "ST5", 100), TestDb.Members,
                TestDb.Promo(1, "A1", 1, 0.8), TestDb.Promo(2, "A2", 2, 70, 0, "2026-01-01 00:00:00", "2026-01-31 23:59:59"),
                TestDb.Promo(3, "A3", 3, 15), TestDb.Promo(4, "A4", 1, 0.8, 1),
                TestDb.Promo(5, "A5", 1, 0.5), TestDb.Promo(6, "A5", 2, 60));

            // Style 1 applies a rate: 100 × 0.8 = 80.
            InputSku item = new InputSku("S01", "A1", false, "", 0);
            Assert.True(item.ExecuteAddSinglePolicy());
            Assert.Equal(80, item.NewPrice, 6);
            Assert.True(item.IsexeaddPolicy);
            Assert.True(item._addsinglePolicy.HasNormalPolicy);

            item = new InputSku("S01", "A2", false, "", 0);
            // The time argument replaces the current time. Mid-January is inside A2's window (70);
            // February is not, so the price stays 100 and IsexeaddPolicy is false, though the step
            // still returns true.
            Assert.True(item.ExecuteAddSinglePolicy("2026-01-15 10:00:00"));
            Assert.Equal(70, item.NewPrice);
            Assert.True(item.ExecuteAddSinglePolicy("2026-02-15 10:00:00"));
            Assert.Equal(100, item.NewPrice);
            Assert.False(item.IsexeaddPolicy);

            item = new InputSku("S01", "A3", false, "", 0);
            // Style 3 subtracts: 100 − 15 = 85.
            item.ExecuteAddSinglePolicy();
            Assert.Equal(85, item.NewPrice);

            // a member's promotion price also takes the second rate, unless novipdisc is 1
            item = new InputSku("S01", "A1", true, "C1", 0);
            // For card C1, A1's 80 halves to 40 and the promotion's name is kept; A4's 1 keeps it
            // at 80.
            item.ExecuteAddSinglePolicy();
            Assert.Equal(40, item.NewPrice, 6);
            Assert.Equal("Promo 1", item._posdisName);
            item = new InputSku("S01", "A4", true, "C1", 0);
            item.ExecuteAddSinglePolicy();
            Assert.Equal(80, item.NewPrice, 6);

            // The second row is A5's fixed 60, which also goes into the row's fprice.
            ChooseSecondRow();
            item = new InputSku("S01", "A5", false, "", 0);
            item.ExecuteAddSinglePolicy();
            Assert.Equal(60, item.NewPrice);
            Assert.Equal("60", item.SkuNewRow["fprice"].ToString());
        }

        [Fact]
        public void SingleItemRulesPriceTheItem()
        {
            // Rule 2 needs a customer, so it does not hold without a card. Rule 5 is dated out,
            // and A3 has two rules: a fixed 70 and a 25 reduction.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Item("A2", "ST2", 100), TestDb.Item("A3", "ST3", 100),
                TestDb.Item("A4", "ST4", 100),
                TestDb.Rule(1, 1, 1, "0.8", "select 1 from tc_sku where style='ST1'"),
                TestDb.Rule(2, 1, 2, "10", "select 1 from tc_sku where style='ST2'", "select 1 from tc_customer"),
                TestDb.Rule(3, 1, 2, "70", "select 1 from tc_sku where style='ST3'"),
                TestDb.Rule(4, 1, 3, "25", "select 1 from tc_sku where style='ST3'"),
                TestDb.Rule(5, 1, 1, "0.5", "select 1 from tc_sku where style='ST4'"),
                "update tc_posdiscount set Dateend='2001-01-01 00:00:00' where id=5",
                TestDb.Promo(1, "A1", 3, 20));

            // A1's promotion takes 20 off (80), and rule 1 then multiplies: 80 × 0.8 = 64.
            InputSku item = Scan("A1");
            Assert.Equal(64, item.NewPrice, 6);
            Assert.True(item.HasSinglePolciy);
            Assert.Equal(100, Scan("A2").NewPrice);
            Assert.False(Scan("A2").HasSinglePolciy);
            Assert.Equal(100, Scan("A4").NewPrice);

            item = new InputSku("S01", "A1", false, "", 0);
            // With June 2026 as the time, rule 1 holds (64); in 1999 it does not, and the promoted
            // 80 stands.
            item.ExecuteAddSinglePolicy("2026-06-01 10:00:00");
            Assert.True(item.ExecuteSinglePolicy(false, "2026-06-01 10:00:00"));
            Assert.Equal(64, item.NewPrice, 6);
            item.ExecuteSinglePolicy(false, "1999-06-01 10:00:00");
            Assert.Equal(80, item.NewPrice);

            // Choosing the second row applies the 25 reduction: 100 − 25 = 75.
            ChooseSecondRow();
            Assert.Equal(75, Scan("A3").NewPrice);

            // a bill recalled with its rules already applied keeps its price
            item = new InputSku("S01", "A3", false, "", 0);
            item.ExecuteAddSinglePolicy();
            item.ExecuteSinglePolicy(true);
            Assert.Equal(100, item.NewPrice);
        }

        [Fact]
        public void MemberSingleItemRulesTakeTheCardRates()
        {
            // Rule 1 has no member condition, and rule 2 carries a 1 in the last slot. Rules 3 and
            // 4 cover the same style for member types 2 and 1.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Item("A2", "ST2", 100), TestDb.Item("A3", "ST3", 100),
                TestDb.Item("A4", "ST4", 100), TestDb.Members,
                TestDb.Rule(1, 1, 1, "0.8", "select 1 from tc_sku where style='ST2'"),
                TestDb.Rule(2, 1, 2, "70", "select 1 from tc_sku where style='ST3'", "", 1),
                TestDb.Rule(3, 1, 1, "0.5", "select 1 from tc_sku where style='ST4'", "select 1 from tc_customer where disc_type=2"),
                TestDb.Rule(4, 1, 1, "0.6", "select 1 from tc_sku where style='ST4'", "select 1 from tc_customer where disc_type=1"));

            // No rule covers ST1, so C1's card rate alone applies: 90, recorded as comtactful 0.9.
            InputSku item = Scan("A1", "C1");
            Assert.Equal(90, item.NewPrice, 6);
            Assert.Equal(0.9, item.comtactful);
            // a recalled bill keeps its price, and no member rate passes on to the combination rules
            item = new InputSku("S01", "A1", true, "C1", 0);
            item.ExecuteAddSinglePolicy();
            item.ExecuteSinglePolicy(true);
            Assert.Equal(100, item.NewPrice);
            Assert.Equal(1, item.comtactful);
            // After rule 1's 0.8, C1's bill is halved again: 100 × 0.8 × 0.5 = 40. Rule 2, with
            // its 1, stays at the fixed 70.
            Assert.Equal(40, Scan("A2", "C1").NewPrice, 4);
            Assert.Equal(70, Scan("A3", "C1").NewPrice, 6);
            // rule 3 is for type 2 only: C1 gets rule 4, C2 (no rates for the brand) gets rule 3
            Assert.Equal(30, Scan("A4", "C1").NewPrice, 4);
            Assert.Equal(50, Scan("A4", "C2").NewPrice, 4);
        }
    }
}
