using pos.ClientEntity.SinglePolicy;
using Xunit;

namespace pos.ClientEntity.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Smoke()
        {
            TestDb.Reset(TestDb.Item("A1", "ST1", 100),
                TestDb.Rule(1, 1, 1, "0.8", "select 1 from tc_sku where style='ST1'"),
                TestDb.Rule(2, 1, 2, "70", "select 1 from tc_sku where style='ST1'"));
            TestDb.Answer<SPChooseForm>(f => TestDb.Press(f, "btnOK"));
            InputSku sku = new InputSku("S01", "A1", false, "", 0);
            Assert.True(sku.IsSkuExist);
            Assert.True(sku.ExecuteAddSinglePolicy());
            Assert.True(sku.ExecuteSinglePolicy(false));
            Assert.Equal(100, sku.OldPrice);
            Assert.Equal(80, sku.NewPrice);
        }
    }
}
