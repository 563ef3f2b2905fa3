/*
 * Checks the whole-bill pricing rules by seeding rules and items through TestDb, running
 * NormalTotalPolicy or VipTotalPolicy on a set of bill lines, and reading the new prices from
 * SkuData. Each test calls TestDb.Reset first, and any dialog answer is registered with
 * TestDb.Answer before the calculation that opens that form.
 */
using System.Data;
using System.Windows.Forms;
using pos.ClientEntity.MultiPolicy;
using pos.ClientEntity.TotalPolicy;
using Xunit;

namespace pos.ClientEntity.Tests
{
    /// <summary>
    /// Whole-bill rules.
    /// </summary>
    public class TotalPolicyTests
    {
        /// <summary>
        /// Builds one whole-bill rule row for store, so each store code in a test selects exactly
        /// one rule.
        /// </summary>
        private static string Bill(int id, int exestyle, string execontent, string condition, string store, string vipcondition = "")
        {
            return TestDb.Rule(id, 3, exestyle, execontent, condition, vipcondition, 0, store);
        }

        /// <summary>
        /// Runs the calculation and fails the test if the rule query reported an error, so every
        /// later assertion sees a completed calculation.
        /// </summary>
        private static DataSet Calc(string store, DataSet lines)
        {
            NormalTotalPolicy policy = new NormalTotalPolicy(store, lines);
            policy.CalcNewPrice();
            Assert.False(policy.IsQueryError);
            return policy.SkuData;
        }

        [Fact]
        public void WholeBillRulesPriceTheBill()
        {
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Item("C1", "ST3", 30),
                Bill(1, 1, "0.9", "td_saled.t_qty >= 2", "Q"),
                Bill(2, 1, "0.5", "td_saled.t_amount >= 1000", "N"),
                Bill(3, 2, "240", "td_saled.t_amount >= 300 and td_saled.t_qty = 2", "S"),
                Bill(4, 3, "35", "td_saled.t_amount > 250", "R"),
                Bill(5, 1, "0.5", "td_saled.t_qty >= 1 and td_saled_dt.ifdiscount = 0", "D"),
                Bill(6, 4, "select 50 from tc_sku where tc_sku.style='ST3'", "td_saled.t_qty >= 1", "S01"),
                Bill(7, 3, "30", "td_saled.t_qty >= 1 and td_saled_dt.ifdiscount = 0", "E"),
                Bill(8, 2, "60", "td_saled.t_qty >= 1 and td_saled_dt.ifdiscount = 0", "E2"));

            DataSet data = Calc("Q", TestDb.Lines("A1 A2", 100, 200));
            Assert.Equal(90, TestDb.Fprice(data, "A1"), 6);
            Assert.Equal(180, (double)TestDb.Line(data, "A2")["amount"], 6);
            // A single item has quantity 1, so the t_qty >= 2 condition fails and the price stays
            // 100.
            Assert.Equal(100, TestDb.Fprice(Calc("Q", TestDb.Lines("A1", 100)), "A1"));
            // The bill totals 300, below the 1000 threshold, so nothing changes.
            Assert.Equal(100, TestDb.Fprice(Calc("N", TestDb.Lines("A1 A2", 100, 200)), "A1"));

            // The bill of 300 is set to 240, split by share: 100 becomes 80 and 200 becomes 160.
            data = Calc("S", TestDb.Lines("A1 A2", 100, 200));
            Assert.Equal(80, TestDb.Fprice(data, "A1"));
            Assert.Equal(160, TestDb.Fprice(data, "A2"));

            // the reduction goes over the lines by amount, the largest last
            data = Calc("R", TestDb.Lines("A2 A1", 200, 100));
            // A1 gives up 11 of the 35 and the largest line, A2, takes the remaining 24, so the
            // cut is exactly 35.
            Assert.Equal(89, TestDb.Fprice(data, "A1"));
            Assert.Equal(176, TestDb.Fprice(data, "A2"));
            // Rows come back with A1 first although the lines were given with A2 first.
            Assert.Equal("A1", data.Tables[0].Rows[0]["sku"]);

            // lines already discounted are left out of a rule that excludes them
            DataSet lines = TestDb.Lines("A1 A2", 100, 200);
            TestDb.Line(lines, "A2")["discount"] = 0.8;
            data = Calc("D", lines);
            // Only A1 qualifies, so halving applies to 100 alone while the discounted A2 keeps
            // 200.
            Assert.Equal(50, TestDb.Fprice(data, "A1"));
            Assert.Equal(200, TestDb.Fprice(data, "A2"));
            data = Calc("E", lines);
            Assert.Equal(70, TestDb.Fprice(data, "A1"));
            Assert.Equal(200, TestDb.Fprice(data, "A2"));
            data = Calc("E2", lines);
            Assert.Equal(60, TestDb.Fprice(data, "A1"));
            Assert.Equal(200, TestDb.Fprice(data, "A2"));
            // With both lines discounted, no line qualifies and A1 keeps 100.
            TestDb.Line(lines, "A1")["discount"] = 0.8;
            Assert.Equal(100, TestDb.Fprice(Calc("D", lines), "A1"));

            // The cashier answers the gift form by entering C1, which then appears at 50.
            TestDb.Answer<SkuChangeForMPForm>(form =>
            {
                TestDb.Type(form, "C1");
                TestDb.Press(form, "btnOk");
            });
            data = Calc("S01", TestDb.Lines("A1", 100));
            Assert.Equal(50.0, TestDb.Line(data, "C1")["fprice"]);
        }

        [Fact]
        public void SeveralValidRulesAreChosenByTheCashier()
        {
            TestDb.Reset(TestDb.Members, Bill(1, 1, "0.9", "td_saled.t_qty >= 1", "S01"),
                Bill(2, 2, "50", "td_saled.t_amount >= 100", "S01", "select 1 from tc_customer where disc_type=1"));

            // without a card the member condition is not checked; cancel answered No keeps the choice open
            DialogResult afterNo = DialogResult.Cancel;
            // The chooser first shows a message to close, then Cancel is pressed, and second-row
            // selection plus OK applies the 50 reduction.
            TestDb.Answer<TPChooseForm>(form =>
            {
                TestDb.CloseMessage();
                TestDb.Press(form, "btnCancel");
                afterNo = form.DialogResult;
                ((DataGrid)form.Controls.Find("policyGrid", true)[0]).CurrentRowIndex = 1;
                TestDb.Press(form, "btnOK");
            });
            Assert.Equal(50, TestDb.Fprice(Calc("S01", TestDb.Lines("A1", 100)), "A1"));
            Assert.Equal(DialogResult.None, afterNo);

            // With card C2 and no chooser answer registered, only the 0.9 rule prices the bill,
            // giving 90.
            VipTotalPolicy silver = new VipTotalPolicy("S01", TestDb.Lines("A1", 100), "C2");
            silver.CalcNewPrice();
            Assert.Equal(90, TestDb.Fprice(silver.SkuData, "A1"), 6);

            // With card C1 the chooser opens, and OK at the default row keeps the 0.9 rule rather
            // than the 50 reduction.
            TestDb.Answer<TPChooseForm>(form => TestDb.Press(form, "btnOK"));
            VipTotalPolicy gold = new VipTotalPolicy("S01", TestDb.Lines("A1", 100), "C1", false, false, 0, null);
            gold.CalcNewPrice();
            Assert.Equal(90, TestDb.Fprice(gold.SkuData, "A1"), 6);
        }
    }
}
