/*
 * Exercises combination rules end to end. Each test resets the test database with items and rule
 * rows, builds a NormalMultiPolciy or VipMultiPolicy over the sale lines of one store, runs
 * CalcNewPrice and reads the prices back from SkuData. The calculation can open dialogs: the rule
 * choice, the member-type form and the exchange form. Each is answered by a handler registered
 * through TestDb.Answer before the call that shows it, so the handler has to be queued first. Each
 * case uses its own store code, so the rules of one case never match another.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;
using pos.ClientEntity.MultiPolicy;
using Xunit;

namespace pos.ClientEntity.Tests
{
    /// <summary>
    /// Combination rules, member-type discounts, exchange purchases and the rule list dialog.
    /// </summary>
    public class MultiPolicyTests
    {
        /// <summary>
        /// Holds when the ST1 lines together reach a quantity of two; with one unit per line, A1
        /// and A2 both have to be on the bill.
        /// </summary>
        private const string Shirts = "td_saled_dt.qty >= 2 and tc_style.style = 'ST1'";

        /// <summary>
        /// Every combination row is built with the fixed 2 and 0 shown here; the single-item rules
        /// in ScanTests pass 1 in the second slot.
        /// </summary>
        private static string Combination(int id, int exestyle, string execontent, string condition, string store, string vipcondition = "")
        {
            return TestDb.Rule(id, 2, exestyle, execontent, condition, vipcondition, 0, store);
        }

        /// <summary>
        /// Fails the test on a query error, so any case that returns from here had its rule rows
        /// read.
        /// </summary>
        private static DataSet Calc(string store, DataSet lines)
        {
            NormalMultiPolciy policy = new NormalMultiPolciy(store, lines);
            policy.CalcNewPrice();
            Assert.False(policy.IsQueryError);
            return policy.SkuData;
        }

        /// <summary>
        /// Registers the answer for the next exchange form, so it has to run before the call that
        /// opens that form, as with the S01 Calc below.
        /// </summary>
        private static void Exchange(params string[] codes)
        {
            TestDb.Answer<SkuChangeForMPForm>(form =>
            {
                foreach (string code in codes)
                    TestDb.Type(form, code);
                TestDb.Press(form, "btnOk");
            });
        }

        [Fact]
        public void CombinationRulesPriceTheLinesTheyMeet()
        {
            // Stores Q, S, R and S01 each see only their own rules, so every block below tests one
            // execution style: 1 multiplies by a rate, 2 sets a total, 3 takes off an amount and 4
            // adds an exchanged item.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Item("A2", "ST1", 200), TestDb.Item("B1", "ST2", 100),
                TestDb.Item("C1", "ST3", 30),
                Combination(1, 1, "0.9", Shirts, "Q"),
                Combination(2, 2, "240", "td_saled_dt.amount >= 300 and tc_style.style = 'ST1'", "S"),
                Combination(3, 3, "35", "td_saled_dt.amount >= 200?td_saled_dt.amount < 500 and tc_style.style = 'ST1'", "R"),
                Combination(4, 1, "0.5", "td_saled_dt.amount >= 301 and tc_style.style = 'ST1'", "R"),
                Combination(5, 4, "select 50 from tc_sku where tc_sku.style='ST3'", Shirts, "S01"));

            // A1 and A2 meet Shirts together, so A1 becomes 100 × 0.9 = 90; B1 is style ST2 and
            // keeps 100. Alone, A1 has quantity one and stays at 100.
            DataSet data = Calc("Q", TestDb.Lines("A1 A2 B1", 100, 100, 100));
            Assert.Equal(90, TestDb.Fprice(data, "A1"));
            Assert.Equal(0.9, TestDb.Line(data, "A2")["discount"]);
            Assert.Equal(100, TestDb.Fprice(data, "B1"));
            data = Calc("Q", TestDb.Lines("A1 B1", 100, 100));
            Assert.Equal(100, TestDb.Fprice(data, "A1"));

            // The ST1 amount, 100 + 200 = 300, reaches rule 2, whose 240 is spread by price: 240 ×
            // 100/300 = 80 and 240 × 200/300 = 160.
            data = Calc("S", TestDb.Lines("A1 A2", 100, 200));
            Assert.Equal(80, TestDb.Fprice(data, "A1"));
            Assert.Equal(160, TestDb.Fprice(data, "A2"));
            NormalMultiPolciy scaled = new NormalMultiPolciy("S", TestDb.Lines("A1 A2", 100, 200));
            // The argument scales the rule's result, so the halved 240 gives 40 and 80.
            scaled.CalcNewPrice(0.5);
            Assert.Equal(40, TestDb.Fprice(scaled.SkuData, "A1"));
            Assert.Equal(80, TestDb.Fprice(scaled.SkuData, "A2"));

            // the reduction is shared over the rule's own lines; the last takes the remainder
            data = Calc("R", TestDb.Lines("B1 A1 A2", 100, 100, 200));
            // Only A1 and A2 (300 together) count toward the range. 300 is inside [200, 500) but
            // below rule 4's 301. A1's share is 35 × 100/300 = 11.67, kept as 11, so A1 is 89; A2
            // takes the remaining 24 and is 176.
            Assert.Equal(89, TestDb.Fprice(data, "A1"));
            Assert.Equal(176, TestDb.Fprice(data, "A2"));
            Assert.Equal(100, TestDb.Fprice(data, "B1"));

            // The exchange form opened by rule 5 takes C1, which is style ST3 and so meets the
            // rule's query. The added line keeps its list price 30 in price and gets the query's
            // 50 as fprice.
            Exchange("C1");
            data = Calc("S01", TestDb.Lines("A1 A2", 100, 200));
            DataRow added = TestDb.Line(data, "C1");
            Assert.Equal(30.0, added["price"]);
            Assert.Equal(50.0, added["fprice"]);
            // Status text that the calculation sets on an exchanged line.
            Assert.Equal("换货", added["MyStatusText"]);
            Assert.Equal(3, data.Tables[0].Rows.Count);

            // a failed rule query leaves the lines as they are
            TestDb.Exec("drop table tc_posdiscount");
            NormalMultiPolciy failed = new NormalMultiPolciy("S01", TestDb.Lines("A1", 100));
            failed.CalcNewPrice();
            Assert.True(failed.IsQueryError);
            Assert.Equal(100, TestDb.Fprice(failed.SkuData, "A1"));
        }

        [Fact]
        public void MemberCombinationRulesCheckTheCard()
        {
            // Only C1's customer row has disc_type 1, so the member condition holds for card C1
            // and not for C2, and the 0.5 reaches only the C1 bill.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Members,
                Combination(1, 1, "0.5", "td_saled_dt.qty >= 1 and tc_style.style = 'ST1'", "S01", "select 1 from tc_customer where disc_type=1"));

            VipMultiPolicy gold = new VipMultiPolicy("S01", TestDb.Lines("A1", 100), "C1", false, false, 0, null);
            gold.CalcNewPrice();
            Assert.Equal(50, TestDb.Fprice(gold.SkuData, "A1"));
            VipMultiPolicy silver = new VipMultiPolicy("S01", TestDb.Lines("A1", 100), "C2", false, false, 0, null);
            silver.CalcNewPrice();
            Assert.Equal(100, TestDb.Fprice(silver.SkuData, "A1"));
        }

        [Fact]
        public void RulesSharingALineAreChosenAndTheOthersAllApply()
        {
            const string any = "td_saled_dt.qty >= 1 and tc_style.style = ";
            // Rules 1 and 2 compete for A1, while rules 3 and 4 each have a line to themselves.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Item("B1", "ST2", 100), TestDb.Item("C1", "ST3", 100),
                Combination(1, 1, "0.9", any + "'ST1'", "S01"), Combination(2, 1, "0.8", any + "'ST1'", "S01"),
                Combination(3, 1, "0.5", any + "'ST2'", "S01"), Combination(4, 1, "0.4", any + "'ST3'", "S01"));

            MPolicyRecInfo[] kept = null;
            // Picking the grid's second row chooses rule 2. The handler also saves RetValidMps,
            // which holds only the chosen rule, yet rules 3 and 4 still price B1 and C1.
            TestDb.Answer<MPChooseForm>(form =>
            {
                ((DataGrid)form.Controls.Find("policyGrid", true)[0]).CurrentRowIndex = 1;
                TestDb.Press(form, "btnOk");
                kept = form.RetValidMps;
            });
            DataSet data = Calc("S01", TestDb.Lines("A1 B1 C1", 100, 100, 100));
            Assert.Single(kept);
            Assert.Equal("2", kept[0].MPId);
            Assert.Equal(80, TestDb.Fprice(data, "A1"));
            Assert.Equal(50, TestDb.Fprice(data, "B1"));
            Assert.Equal(40, TestDb.Fprice(data, "C1"));

            // Confirming without moving the grid takes the first row, rule 1, so A1 gets 90; a
            // scale of 1 leaves every result as it is.
            TestDb.Answer<MPChooseForm>(form => TestDb.Press(form, "btnOk"));
            NormalMultiPolciy scaled = new NormalMultiPolciy("S01", TestDb.Lines("A1 B1 C1", 100, 100, 100));
            scaled.CalcNewPrice(1);
            Assert.Equal(90, TestDb.Fprice(scaled.SkuData, "A1"));
            Assert.Equal(50, TestDb.Fprice(scaled.SkuData, "B1"));
            Assert.Equal(40, TestDb.Fprice(scaled.SkuData, "C1"));
        }

        [Fact]
        public void MemberTypeDiscountAppliesToLinesAtListPrice()
        {
            // Member type 1 has one row, so it applies directly; type 2 has two rows and opens the
            // choice form.
            TestDb.Reset("insert into TDefDiscount values (1, 1, 0.9, 0.5), (2, 2, 0.8, 1), (3, 2, 0.5, 0.5)");

            DataSet lines = TestDb.Lines("A1 B1", 100, 100);
            TestDb.Line(lines, "B1")["fprice"] = 80;
            NormalMultiPolciy policy = new NormalMultiPolciy("S01", lines);
            // The row's two rates multiply, 100 × 0.9 × 0.5 = 45, and with one unit the amount
            // follows fprice. B1 already sells below list at 80 and is left alone.
            policy.CalcNewPrice("1");
            Assert.Equal(45, TestDb.Fprice(policy.SkuData, "A1"), 6);
            Assert.Equal(45, (double)TestDb.Line(policy.SkuData, "A1")["amount"], 6);
            Assert.Equal(80, TestDb.Fprice(policy.SkuData, "B1"));

            DialogResult afterNo = DialogResult.Cancel;
            // A message is shown first and is closed. Cancel leaves DialogResult at None, so the
            // form stays open until the second row (0.5 and 0.5) is confirmed: 100 × 0.5 × 0.5 =
            // 25.
            TestDb.Answer<MdicountForm>(form =>
            {
                TestDb.CloseMessage();
                TestDb.Press(form, "btnCancel");
                afterNo = form.DialogResult;
                ((DataGrid)form.Controls.Find("skuGrid", true)[0]).CurrentRowIndex = 1;
                TestDb.Press(form, "btnOk");
            });
            policy = new NormalMultiPolciy("S01", TestDb.Lines("A1", 100));
            policy.CalcNewPrice("2");
            Assert.Equal(DialogResult.None, afterNo);
            Assert.Equal(25, TestDb.Fprice(policy.SkuData, "A1"));
        }

        [Fact]
        public void ExchangeAddsAQualifyingItemAtTheConditionPrice()
        {
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Item("C1", "ST3", 30), TestDb.Item("D1", "ST4", 30));
            // Registered ahead, so a message shown while the codes are typed gets closed.
            TestDb.CloseMessage();

            SkuChangeForMPForm form = new SkuChangeForMPForm(TestDb.Lines("A1", 100), "S01",
                "select 50 from tc_sku where tc_sku.style='ST3'", 0, "Exchange", true, 2, null);
            // D1 is style ST4 and fails the ST3 query, so it adds no line. XC1 and C101 both end
            // up as C1 lines after A1, and the last one carries the query's 50.
            Exchange("D1", "XC1", "C101");
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            DataTable lines = form.RetData.Tables["td_saled_dt"];
            Assert.Equal(3, lines.Rows.Count);
            Assert.Null(TestDb.Line(form.RetData, "D1"));
            Assert.Equal("C1", lines.Rows[1]["sku"]);
            Assert.Equal("C1", lines.Rows[2]["sku"]);
            Assert.Equal(50.0, lines.Rows[2]["fprice"]);
            Assert.Equal("Sam", lines.Rows[2]["sales"]);

            // With an extension list the text is cut back to C1, which exists; without one the
            // text is kept whole.
            SortedList extensions = new SortedList();
            extensions.Add("a", 3);
            CheckSkuExtInfo extended = new CheckSkuExtInfo("C1-XL", false, 0, extensions);
            Assert.Equal("C1", extended.SkuText);
            Assert.True(extended.IsSkuExist);
            Assert.Equal("C1-XL", new CheckSkuExtInfo("C1-XL", false, 0, null).SkuText);
            Assert.True(new CheckSkuExtInfo("C1", false, 0, null).IsSkuExist);
            // XC1 is found through the outside-code lookup; Z9 is not.
            Assert.True(new CheckSkuOutInfo("XC1", true, 0, null).IsSkuOutExist);
            Assert.False(new CheckSkuOutInfo("Z9", true, 0, null).IsSkuOutExist);

            // with alternatives joined by '|' the line takes the price of the one that holds
            form = new SkuChangeForMPForm(TestDb.Lines("A1", 100), "S01",
                "select 40 from tc_sku where tc_sku.style='ST4'|select 50 from tc_sku where tc_sku.style='ST3'", 0, "Exchange", false, 0, null);
            // The ST4 query does not hold for C1 but the ST3 one does, so 50 becomes the price
            // and, for one unit, the amount.
            Exchange("C1");
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.Equal(50.0, TestDb.Line(form.RetData, "C1")["fprice"]);
            Assert.Equal(50.0, TestDb.Line(form.RetData, "C1")["amount"]);
        }

        [Fact]
        public void RuleListShowsTheLinesOfTheSelectedRule()
        {
            MPolicyRecInfo first = new MPolicyRecInfo("7");
            first.IsMPValid = true;
            first.AddSku("0");
            first.AddSku("1");
            MPolicyRecInfo invalid = new MPolicyRecInfo("8");
            MPolicyRecInfo second = new MPolicyRecInfo("9");
            second.IsMPValid = true;
            second.AddSku("2");

            // The null and the invalid rule are left out of the list. The first listed rule is
            // selected when the form shows, so its two lines appear, and selecting rule 9 switches
            // the list to its single line.
            using (MPListForm form = new MPListForm(new MPolicyRecInfo[] { first, null, invalid, second }))
            {
                form.Show();
                ListBox rules = (ListBox)form.Controls.Find("lbPolicy", true)[0];
                ListBox lines = (ListBox)form.Controls.Find("lbSkus", true)[0];
                Assert.Equal(new object[] { "7", "9" }, new ArrayList(rules.Items).ToArray());
                Assert.Equal(2, lines.Items.Count);
                rules.SelectedIndex = 1;
                Assert.Equal("2", lines.Items[0]);
                form.Close();
            }
        }
    }
}
