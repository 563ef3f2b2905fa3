/*
 * xUnit tests for the lookup classes: members by card or vip number, stores, users, and store
 * promotion policies by kind and register. Each test resets the test database with TestDb,
 * optionally adding rows, and then checks both found and not-found keys. An unknown key is
 * expected to leave the query-error flag unset, which separates not found from a failed query.
 */
using pos.ClientEntity.VipInfo;
using Xunit;

namespace pos.ClientEntity.Tests
{
    /// <summary>
    /// Member, store, user and store-rule lookups.
    /// </summary>
    public class LookupTests
    {
        [Fact]
        public void MemberLookupReadsCardTypeAndRates()
        {
            // Card C3 is added to the standard member rows and is expected to be invalid for brand
            // B1.
            TestDb.Reset(TestDb.Members, "insert into tc_customer values ('C3','V3',1,0,'0003','2001-01-01 00:00:00')");

            VipInfoIns member = new VipInfoIns("C1", "b1");
            Assert.False(member.IsError);
            Assert.Equal(1, member.DisType);
            Assert.Equal("Gold", member.DisTypeName);
            Assert.Equal("V1", member.VipNo);
            Assert.True(member.IsVipValid);
            Assert.Equal("男", member.SexName);
            Assert.Equal(0.9, member.TypeInfo.NormalDis);
            Assert.Equal(0.5, member.TypeInfo.TwiceDis);
            Assert.Equal(1000, member.TypeInfo.UpAmount);

            Assert.False(new VipInfoIns("C3", "B1").IsVipValid);
            // Built from the card alone, this lookup is expected to return the type name with a
            // normal discount of 1, so no brand rate applies.
            VipInfoIns typeOnly = new VipInfoIns("C2");
            Assert.Equal("Silver", typeOnly.TypeInfo.TypeName);
            Assert.Equal(1, typeOnly.TypeInfo.NormalDis);

            VipInfoByVipNo byNo = new VipInfoByVipNo("V2");
            Assert.True(byNo.IsVipExist);
            Assert.Equal("C2", byNo.CardNo);

            // An unknown card is not treated as an error; it gets DisType -1 and is invalid.
            VipInfoIns unknown = new VipInfoIns("ZZ", "B1");
            Assert.False(unknown.IsError);
            Assert.False(unknown.IsVipValid);
            Assert.Equal(-1, unknown.DisType);
            Assert.False(new VipInfoByVipNo("ZZ").IsVipExist);
        }

        [Fact]
        public void StoreLookupReadsNameAndBuyers()
        {
            TestDb.Reset("insert into tc_store values ('S01','Store 1','B01','Buyer 1')");
            StoreInfo store = new StoreInfo("S01");
            Assert.True(store.IsStoreExist);
            Assert.Equal("Store 1", store.StoreName);
            Assert.Equal("B01", store.BuyerId);
            Assert.Equal("Buyer 1", store.Storebuyer);

            // An unknown store leaves IsStoreExist false without setting IsQueryError.
            StoreInfo unknown = new StoreInfo("S99");
            Assert.False(unknown.IsStoreExist);
            Assert.False(unknown.IsQueryError);
        }

        [Fact]
        public void UserLookupReadsNameAndPlainPassword()
        {
            TestDb.Reset("insert into sys_user values ('U1','Ann','secret')");
            UserInfo user = new UserInfo("U1");
            Assert.True(user.IsUserExist);
            Assert.Equal("Ann", user.UserName);
            Assert.Equal("secret", user.Password);

            UserInfo unknown = new UserInfo("U9");
            Assert.False(unknown.IsUserExist);
            Assert.False(unknown.IsQueryError);
        }

        [Fact]
        public void StoreRulesComeByKindAndRegister()
        {
            // By id, rules 1, 2 and 5 are single-item, 3 and 6 are combination and 4 is
            // whole-bill; rule 5 belongs to S02. Rule 1 is tied to register P1, rules 2 and 6 to
            // P2, and the rest to no register.
            TestDb.Reset(TestDb.Rule(1, 1, 1, "0.9", ""), TestDb.Rule(2, 1, 1, "0.8", ""), TestDb.Rule(3, 2, 1, "0.9", ""),
                TestDb.Rule(4, 3, 1, "0.9", ""), TestDb.Rule(5, 1, 1, "0.9", "", "", 0, "S02"), TestDb.Rule(6, 2, 1, "0.9", ""),
                TestDb.Promo(1, "A1", 1, 0.9), "update tc_posdiscount set posid='P1' where id=1",
                "update tc_posdiscount set posid='P2' where id in (2, 6)");

            // Kind 1 returns the two S01 single-item rules and excludes rule 5 of S02; kinds 2 and
            // 3 fill MpData and TpData instead.
            Assert.Equal(2, new PosDisInfo("S01", 1).SpData.Tables[0].Rows.Count);
            Assert.Equal(2, new PosDisInfo("S01", 2).MpData.Tables[0].Rows.Count);
            Assert.Equal(1, new PosDisInfo("S01", 3).TpData.Tables[0].Rows.Count);
            // Kind 4 reads the temporary item promotions into SkuData.
            Assert.Equal("A1", new PosDisInfo("S01", 4).SkuData.Tables[0].Rows[0]["sku"]);
            // Without a kind, all five S01 rules land in AllTypeData and the per-kind sets stay
            // null.
            PosDisInfo all = new PosDisInfo("S01");
            Assert.Equal(5, all.AllTypeData.Tables[0].Rows.Count);
            Assert.Null(all.SpData);

            // With a register, rules tied to other registers drop out: P1 gets rule 1 but not rule
            // 2, and for combinations P1 gets only the unassigned rule 3, while P2 gets rules 3
            // and 6.
            PosDisInfo register = new PosDisInfo("S01", 1, "P1");
            Assert.Single(register.SpData.Tables[0].Rows);
            // tc_posdiscountData defines id as text and Fill keeps existing column types, hence
            // the string comparison.
            Assert.Equal("1", register.SpData.Tables[0].Rows[0]["id"]);
            Assert.Equal("3", new PosDisInfo("S01", 2, "P1").MpData.Tables[0].Rows[0]["id"]);
            Assert.Equal(2, new PosDisInfo("S01", 2, "P2").MpData.Tables[0].Rows.Count);
        }
    }
}
