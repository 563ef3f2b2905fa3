/*
 * Runs one retail sale from the command line: each scanned code becomes a priced line in a
 * td_saled_dtData table, and the combination and whole-bill policies then reprice those lines. The
 * bill is then printed, totalled and saved. Data moves forward only: the line set goes into the
 * multi policy, its SkuData into the total policy, and the total policy's SkuData becomes the
 * bill. With a card, the VIP variant of each policy is used and the card is stored on the bill.
 */
using System;
using System.Data;
using pos.ClientDataModel;
using pos.ClientEntity;
using pos.ClientEntity.MultiPolicy;
using pos.ClientEntity.TotalPolicy;

namespace pos.Example
{
	/// <summary>
	/// 一笔零售：扫描商品、计算各级策略、保存小票
	/// usage: Sale.exe STORE [--card CARD] CODE...
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			// The minimum is STORE plus one code; with --card, a card value and at least one code
			// must follow it, so four arguments are needed, as in "S01 --card C1 A1".
			if (args.Length < 2 || (args[1] == "--card" && args.Length < 4))
			{
				Console.WriteLine("usage: Sale.exe STORE [--card CARD] CODE...");
				return 1;
			}
			string store = args[0];
			string card = args[1] == "--card" ? args[2] : string.Empty;
			bool hasCard = card.Length != 0;

			// 扫描商品：临时促销、单品策略
			td_saled_dtData lines = new td_saled_dtData();
			DataTable table = lines.Tables[td_saled_dtData.td_saled_dtRowName];
			// Codes start after STORE, or after STORE --card CARD, which is why the index starts
			// at 1 or 3.
			for (int i = hasCard ? 3 : 1; i < args.Length; i++)
			{
				InputSku sku = new InputSku(store, args[i], hasCard, card, 0);
				if (!sku.IsSkuExist)
				{
					Console.WriteLine(args[i] + " not found");
					continue;
				}
				// The temporary promotion runs before the single-item policy, and the line is
				// priced from OldPrice and NewPrice after both have run.
				sku.ExecuteAddSinglePolicy();
				sku.ExecuteSinglePolicy(false);

				DataRow row = table.NewRow();
				// The line number is the count of rows already added, so lines are numbered 0, 1,
				// 2 in the order accepted, and skipped codes leave no gap.
				row[td_saled_dtData.lineFld] = table.Rows.Count;
				row[td_saled_dtData.skuFld] = args[i];
				row[td_saled_dtData.styleFld] = sku.SkuNewRow["style"];
				row[td_saled_dtData.clrFld] = sku.SkuNewRow["clr"];
				row[td_saled_dtData.sizeFld] = sku.SkuNewRow["size"];
				row[td_saled_dtData.qtyFld] = 1;
				row[td_saled_dtData.priceFld] = sku.OldPrice;
				row[td_saled_dtData.fpriceFld] = sku.NewPrice;
				row[td_saled_dtData.amountFld] = sku.NewPrice;
				// The discount is the ratio of new to old price, so 80 over 100 gives 0.8; a zero
				// old price is recorded as 1 rather than divided by.
				row["discount"] = sku.OldPrice == 0 ? 1 : sku.NewPrice / sku.OldPrice;
				row["style_name"] = sku.SkuNewRow["style_name"];
				table.Rows.Add(row);
			}

			// 组合策略、整单策略
			NormalMultiPolciy multi = hasCard ? new VipMultiPolicy(store, lines, card, false, false, 0, null) : new NormalMultiPolciy(store, lines);
			multi.CalcNewPrice();
			// The total policy works on the multi policy's output, so the multi step must have run
			// first.
			NormalTotalPolicy total = hasCard ? new VipTotalPolicy(store, multi.SkuData, card) : new NormalTotalPolicy(store, multi.SkuData);
			total.CalcNewPrice();
			DataSet bill = total.SkuData;

			int qty = 0;
			double amount = 0;
			foreach (DataRow row in bill.Tables[td_saled_dtData.td_saled_dtRowName].Rows)
			{
				Console.WriteLine("{0,-10} {1,10:0.00} {2,10:0.00} {3,10:0.00}", row["sku"], row["price"], row["fprice"], row["amount"]);
				// qty and amount are read back from the repriced bill through their text form, so
				// the totals reflect the policies and not the scan loop.
				qty += int.Parse(row["qty"].ToString());
				amount += double.Parse(row["amount"].ToString());
			}
			Console.WriteLine("total {0:0.00}", amount);

			// 保存小票
			RetailBillInfo info = new RetailBillInfo(bill);
			// The reference number is the store followed by the current time to the second.
			info.curRefNo = store + DateTime.Now.ToString("yyyyMMddHHmmss");
			info.OpDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			info.BillDate = info.OpDate;
			info.StoreId = store;
			info.VipNo = card;
			info.TotalQty = qty;
			info.TotalAmount = amount;
			info.Opr = Environment.UserName;
			info.PayWay = 1;
			info.PayAmount = amount;
			// These builders read the fields set above, so the fields must be filled before they
			// run, and they run before SaveData.
			info.MakeMainData(false);
			info.MakeSkuData();
			info.MakePayData1();
			Console.WriteLine("saved: " + (info.SaveData() ? "yes" : "no"));
			return 0;
		}
	}
}
