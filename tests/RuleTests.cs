/*
 * Tests the pieces the rule jobs are built from: the whole-bill and combination condition parsers,
 * the helpers that spread a reduction or a target total over sale lines, the per-style price
 * formulas, the date-window checks, and the choice between combination rules that share lines. The
 * spreading cases trace how each line gets a whole-number share with the fraction dropped, while
 * the last line changed takes what is left, so the totals come out exact. Most cases build objects
 * directly; only the amount-range case goes through the test database and only the last case
 * answers a dialog.
 */
using System;
using System.Collections;
using System.Data;
using pos.ClientEntity.MultiPolicy;
using pos.ClientEntity.SinglePolicy;
using pos.ClientEntity.TotalPolicy;
using Xunit;

namespace pos.ClientEntity.Tests
{
    /// <summary>
    /// The condition parsers, the spreading of an amount over lines, the price rules and the
    /// combination-rule choice that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void WholeBillConditionsParseTheirOperatorAndValue()
        {
            // The text is split at the comparison. >= gives BigAndEqual, and 3 goes to QtyValue
            // because the quantity flag is set.
            TPQtyAmountSplitItem qty = new TPQtyAmountSplitItem("td_saled.t_qty>=3", true, false);
            Assert.False(qty.IsError);
            Assert.Equal(pos.ClientEntity.TotalPolicy.QAOperater.BigAndEqual, qty.CurOperator);
            Assert.Equal(3, qty.QtyValue);
            Assert.Equal(pos.ClientEntity.TotalPolicy.QAOperater.NotEqual, new TPQtyAmountSplitItem("td_saled.t_qty<>2", true, false).CurOperator);
            Assert.Equal(pos.ClientEntity.TotalPolicy.QAOperater.Smaller, new TPQtyAmountSplitItem("td_saled.t_qty<9", true, false).CurOperator);
            // With the amount flag set the value is read as a number with a fraction, so 99.5
            // survives.
            TPQtyAmountSplitItem amount = new TPQtyAmountSplitItem("td_saled.t_amount<=99.5", false, true);
            Assert.Equal(pos.ClientEntity.TotalPolicy.QAOperater.SmallAndEqual, amount.CurOperator);
            Assert.Equal(99.5, amount.AmountValue);
            // No operator, or neither flag set, marks the item as an error.
            Assert.True(new TPQtyAmountSplitItem("td_saled.t_qty", true, false).IsError);
            Assert.True(new TPQtyAmountSplitItem("td_saled.t_qty=1", false, false).IsError);

            // Parts are split at ' and ' with their spaces removed, and each part sets its own
            // kind flag; no part names special prices, so NoSpecial stays false.
            TPItem item = new TPItem("td_saled.t_qty >= 2 and td_saled.t_amount > 100 and td_saled_dt.ifdiscount = 0");
            Assert.Equal(new[] { "td_saled.t_qty>=2", "td_saled.t_amount>100", "td_saled_dt.ifdiscount=0" }, item.SubItemsText);
            Assert.True(item.SITypeObj.Qty && item.SITypeObj.Amount && item.SITypeObj.NoDiscount);
            Assert.False(item.SITypeObj.NoSpecial);
            // A style-attribute part is of no known kind, and an empty item condition is an error.
            Assert.Equal(TPSIType.None, new TPSubItem("tc_style.attrib1='A'").SubSiType);
            Assert.True(new TPSkuCondition("").IsError);
        }

        [Fact]
        public void CombinationItemsSplitIntoTheirKeyAndItemConditions()
        {
            // MySplit pulls out the part that starts with the key and joins the rest with ' and '.
            // A comma range stays one part wherever it stands, and a text without the key gives
            // null.
            Assert.Equal(new[] { "td_saled_dt.qty>=2", "tc_style.attrib1='A'" },
                MyString.MySplit("td_saled_dt.qty>=2 and tc_style.attrib1='A'", "td_saled_dt.qty"));
            Assert.Equal(new[] { "td_saled_dt.amount>=100,td_saled_dt.amount<500", "tc_style.attrib1='A' and tc_sku.clr='01'" },
                MyString.MySplit("tc_style.attrib1='A' and td_saled_dt.amount>=100,td_saled_dt.amount<500 and tc_sku.clr='01'", "td_saled_dt.amount"));
            Assert.Null(MyString.MySplit("tc_style.attrib1='A' and tc_sku.clr='01'", "td_saled_dt.qty"));

            // Surrounding and inner spaces are removed before the split, so the parts compare
            // without spaces.
            MPItem item = new MPItem(" tc_style.attrib1 = 'A' and td_saled_dt.amount > 100 ");
            Assert.NotNull(item.GetCondtions());
            Assert.True(item.HasAmount);
            Assert.Equal("td_saled_dt.amount>100", item.QtyAmountText);
            Assert.Equal("tc_style.attrib1='A'", item.SkuConditionText);

            // An item may test quantity or amount but not both; with both it yields no conditions
            // and is marked as an error.
            MPItem both = new MPItem("td_saled_dt.qty > 1 and td_saled_dt.amount > 100");
            Assert.Null(both.GetCondtions());
            Assert.True(both.ErrorItem);
            // With a second comma part the condition is an error; the single part is accepted, and
            // its item reports the quantity test.
            Assert.True(new MPSkuCondition("td_saled_dt.qty > 1 and tc_sku.clr = '01',td_saled_dt.qty > 1").ErrorCondition);
            MPSkuCondition two = new MPSkuCondition("td_saled_dt.qty > 1 and tc_sku.clr = '01'");
            Assert.False(two.ErrorCondition);
            Assert.True(two.MyItems[0].HasQty);

            // A comma range fills both bounds, >= 100 and < 500. IsError1 is false only when a
            // second bound was parsed, so a single bound such as qty=2 leaves it true.
            SubQtyAmountItem range = new SubQtyAmountItem("td_saled_dt.amount>=100,td_saled_dt.amount<500", false, true);
            Assert.Equal(pos.ClientEntity.MultiPolicy.QAOperater.BigAndEqual, range.CurOperator);
            Assert.Equal(100, range.AmountValue);
            Assert.False(range.IsError1);
            Assert.Equal(pos.ClientEntity.MultiPolicy.QAOperater.Smaller, range.CurOperator1);
            Assert.Equal(500, range.AmountValue1);
            SubQtyAmountItem qty = new SubQtyAmountItem("td_saled_dt.qty=2", true, false);
            Assert.Equal(pos.ClientEntity.MultiPolicy.QAOperater.Equal, qty.CurOperator);
            Assert.Equal(2, qty.QtyValue);
            Assert.True(qty.IsError1);
            Assert.True(new SubQtyAmountItem("td_saled_dt.qty", true, false).IsError);
        }

        [Fact]
        public void AmountRangesDecideWhetherACombinationRuleHolds()
        {
            // Each rule sits in its own store so each range is tested alone; all four halve the
            // ST1 lines when they hold.
            TestDb.Reset(TestDb.Item("A1", "ST1", 100), TestDb.Item("A2", "ST1", 200), TestDb.Item("A3", "ST1", 300),
                TestDb.Rule(1, 2, 1, "0.5", "td_saled_dt.amount >= 200?td_saled_dt.amount < 500 and tc_style.style = 'ST1'", "", 0, "S01"),
                TestDb.Rule(2, 2, 1, "0.5", "td_saled_dt.amount <> 100?td_saled_dt.amount <> 200 and tc_style.style = 'ST1'", "", 0, "NE"),
                TestDb.Rule(3, 2, 1, "0.5", "td_saled_dt.amount >= 200?td_saled_dt.amount <> 250 and tc_style.style = 'ST1'", "", 0, "GE"),
                TestDb.Rule(4, 2, 1, "0.5", "td_saled_dt.amount <= 500?td_saled_dt.amount <> 250 and tc_style.style = 'ST1'", "", 0, "LE"));

            // A1 + A2 = 300 falls in [200, 500) and halves A1 to 50. A1 alone (100) is below the
            // range and A1 + A2 + A3 (600) is above it, so both stay at 100.
            NormalMultiPolciy inside = new NormalMultiPolciy("S01", TestDb.Lines("A1 A2", 100, 200));
            inside.CalcNewPrice();
            Assert.Equal(50, TestDb.Fprice(inside.SkuData, "A1"));
            NormalMultiPolciy below = new NormalMultiPolciy("S01", TestDb.Lines("A1", 100));
            below.CalcNewPrice();
            Assert.Equal(100, TestDb.Fprice(below.SkuData, "A1"));
            NormalMultiPolciy above = new NormalMultiPolciy("S01", TestDb.Lines("A1 A2 A3", 100, 200, 300));
            above.CalcNewPrice();
            Assert.Equal(100, TestDb.Fprice(above.SkuData, "A1"));

            // a not-equal bound holds for any other amount and fails on its own value
            foreach (string store in new[] { "NE", "GE", "LE" })
            {
                // 300 meets every rule: it differs from 100, 200 and 250 and lies within >= 200
                // and <= 500.
                NormalMultiPolciy other = new NormalMultiPolciy(store, TestDb.Lines("A3", 300));
                other.CalcNewPrice();
                Assert.Equal(150, TestDb.Fprice(other.SkuData, "A3"));
            }
            // 200 equals NE's second bound, so the rule fails.
            NormalMultiPolciy excluded = new NormalMultiPolciy("NE", TestDb.Lines("A2", 200));
            excluded.CalcNewPrice();
            Assert.Equal(200, TestDb.Fprice(excluded.SkuData, "A2"));
        }

        [Fact]
        public void AmountsAreSpreadOverLinesWithTheRemainderOnTheLast()
        {
            DataSet lines = TestDb.Lines("A1 A2 A3", 100, 100, 100);
            ArrayList all = new ArrayList(new[] { "0", "1", "2" });
            // A total of 0 returns false and changes nothing. With 300, each line's share of 10 is
            // 10 × 100/300 = 3.33, kept as 3, giving 97 and 97. The last line takes 10 − 6 = 4,
            // giving 96 and a discount of 96/100.
            Assert.False(TotalPolicyHelper.ExecutePolicyContent_MinusAmount(10, lines.Tables[0], 0, all));
            Assert.Equal(100, TestDb.Fprice(lines, "A1"));
            Assert.True(TotalPolicyHelper.ExecutePolicyContent_MinusAmount(10, lines.Tables[0], 300, all));
            Assert.Equal(97, TestDb.Fprice(lines, "A1"));
            Assert.Equal(97, TestDb.Fprice(lines, "A2"));
            Assert.Equal(96, TestDb.Fprice(lines, "A3"));
            Assert.Equal(0.96, (double)TestDb.Line(lines, "A3")["discount"], 6);

            DataRow row = TestDb.Lines("A1", 100).Tables[0].Rows[0];
            row["qty"] = 0;
            // A zero quantity sets fprice and discount to 0.
            TotalPolicyHelper.SetSkuRowAmount(row);
            Assert.Equal(0.0, row["fprice"]);
            Assert.Equal(0.0, row["discount"]);

            // single-item mode leaves out lines already discounted
            lines = TestDb.Lines("A1 A2 A3", 100, 100, 100);
            TestDb.Line(lines, "A2")["fprice"] = 90;
            // A2 already sells at 90 and is left out. A1 and A3 (200 in all) each take 20 ×
            // 100/200 = 10. A zero total returns false.
            Assert.True(MultiPolicyHelper.ExecutePolicyContent_MinusAmount(20, all, lines.Tables[0], 200, false));
            Assert.Equal(90, TestDb.Fprice(lines, "A1"));
            Assert.Equal(90, TestDb.Fprice(lines, "A2"));
            Assert.Equal(90, TestDb.Fprice(lines, "A3"));
            Assert.False(MultiPolicyHelper.ExecutePolicyContent_MinusAmount(20, all, lines.Tables[0], 0, true));
            // with a line left out, the last line changed still takes the remainder
            lines = TestDb.Lines("A1 A2 A3", 100, 100, 100);
            TestDb.Line(lines, "A2")["fprice"] = 90;
            // 25 × 100/200 = 12.5 is kept as 12, so A1 is 88; A3, the last line changed, takes the
            // other 13 and is 87.
            Assert.True(MultiPolicyHelper.ExecutePolicyContent_MinusAmount(25, all, lines.Tables[0], 200, false));
            Assert.Equal(88, TestDb.Fprice(lines, "A1"));
            Assert.Equal(87, TestDb.Fprice(lines, "A3"));
            lines = TestDb.Lines("A1 A2 A3", 100, 100, 100);
            TestDb.Line(lines, "A2")["fprice"] = 90;
            // A target of 175 for the two lines worth 200 is the same 25 reduction, so A3 again
            // ends at 87.
            Assert.True(MultiPolicyHelper.ExecutePolicyContent_SpecialAmount(175, all, lines.Tables[0], false));
            Assert.Equal(87, TestDb.Fprice(lines, "A3"));

            lines = TestDb.Lines("A1 A2", 100, 200);
            // For a target of 200 on lines worth 300, A1's reduction is 100 × 100/300 = 33.33,
            // kept as 33, so A1 is 67; A2 takes the other 67 and is 133.
            Assert.True(MultiPolicyHelper.ExecutePolicyContent_SpecialAmount(200, new ArrayList(new[] { "0", "1" }), lines.Tables[0], true));
            Assert.Equal(67, TestDb.Fprice(lines, "A1"));
            Assert.Equal(133, TestDb.Fprice(lines, "A2"));
            // Bringing 67 + 133 = 200 down to 100, A1 loses 100 × 67/200 = 33.5, kept as 33, so A1
            // is 34; A2 ends at 66.
            Assert.True(TotalPolicyHelper.ExecutePolicyContent_SpecialAmount(100, lines.Tables[0], 200, new ArrayList(new[] { "0", "1" })));
            Assert.Equal(34, TestDb.Fprice(lines, "A1"));
            Assert.Equal(66, TestDb.Fprice(lines, "A2"));
            Assert.True(TotalPolicyHelper.ExecutePolicyContent_MinusAmount(6, lines.Tables[0], 66, new ArrayList(new[] { "1" })));
            Assert.Equal(34, TestDb.Fprice(lines, "A1"));
            Assert.Equal(60, TestDb.Fprice(lines, "A2"));
        }

        [Fact]
        public void PriceRulesAndDateWindows()
        {
            // Execution style 1 multiplies the price by the value, 2 sets it, 3 subtracts it, 4
            // gives 0, and any other style leaves the price as it is.
            Assert.Equal(40, SinglePolicyHelp.ExecutePolicyContent(1, 0.8, 50));
            Assert.Equal(30, SinglePolicyHelp.ExecutePolicyContent(2, 30, 50));
            Assert.Equal(45, SinglePolicyHelp.ExecutePolicyContent(3, 5, 50));
            Assert.Equal(0, SinglePolicyHelp.ExecutePolicyContent(4, 5, 50));
            Assert.Equal(50, SinglePolicyHelp.ExecutePolicyContent(9, 5, 50));
            // The combination helper sets the price for style 2 but leaves it unchanged for style
            // 3.
            Assert.Equal(30, MultiPolicyHelper.ExecutePolicyContent(2, 30, 50));
            Assert.Equal(50, MultiPolicyHelper.ExecutePolicyContent(3, 5, 50));
            Assert.Equal(0, TotalPolicyHelper.ExecutePolicyContent(4, 5, 50));
            Assert.Equal(40, TotalPolicyHelper.ExecutePolicyContent(1, 0.8, 50));

            // The window holds only when the current time lies between its start and its end.
            string past = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
            string future = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
            Assert.True(SinglePolicyHelp.CheckPolicyValid(past, future));
            Assert.False(SinglePolicyHelp.CheckPolicyValid(future, future));
            Assert.False(MultiPolicyHelper.CheckPolicyValid(past, past));
            Assert.True(TotalPolicyHelper.CheckPolicyValid(past, future));
            // A start that is not a date throws FormatException instead of counting as invalid.
            Assert.Throws<FormatException>(() => TotalPolicyHelper.CheckPolicyValid("never", future));
        }

        [Fact]
        public void ChoosingARuleKeepsItAndTheRulesItDoesNotCompeteWith()
        {
            // line 1 offers A and B, line 2 offers B and C; D shares no line
            SkuRecInfo line1 = new SkuRecInfo("A1", 1);
            line1.AddMP("A");
            line1.AddMP("B");
            SkuRecInfo line2 = new SkuRecInfo("A2", 2);
            line2.AddMP("B");
            line2.AddMP("C");
            // Rule i records line index i as text, so C's first line is "2".
            MPolicyRecInfo[] rules = new MPolicyRecInfo[4];
            string[] ids = { "A", "B", "C", "D" };
            for (int i = 0; i < 4; i++)
            {
                rules[i] = new MPolicyRecInfo(ids[i]);
                rules[i].AddSku(i.ToString());
            }

            MPChooseForm form = new MPChooseForm(new[] { line1, line2 }, rules);
            // Confirming without moving the grid takes its first row.
            TestDb.Answer<MPChooseForm>(open => TestDb.Press(open, "btnOk"));
            form.ShowDialog();
            Assert.Equal("A", form.PolicyId);
            Assert.Equal(new[] { "A", "C", "D" }, Array.ConvertAll(form.RetValidMps, rule => rule.MPId));
            Assert.Equal("2", form.RetValidMps[1].SkuAL[0]);
        }
    }
}
