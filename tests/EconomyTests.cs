/*
 * Economy on the shipped data: the bow catalogue, buying bows, upgrades, speed-up
 * prices, parts per stat and their icons, the loadout, and the power-up goods with their inventory;
 * then the purchase rules they rest on.
 *
 * The shop's bows, the goods and the inventories are process-wide singletons: tests read counts
 * relative to before, and tests that change a bow's stats or use count work on a fresh Bow built
 * from the same shipped file (equal to the shop's by id, so the shop sells and gives it).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cynora.Persistence;
using Cynora.ProjectZ;
using UnityEngine;
using Xunit;

/// <summary>
/// Construction and Dispose both reset the engine host, wipe PlayerPrefs and clear Messenger
/// listeners. xUnit builds a new instance for each test and calls Dispose after it, so every test
/// starts with an empty wallet and store and leaves them empty.
/// </summary>
public class EconomyTests : IDisposable {
	public EconomyTests() {
		Host.Reset();
		PlayerPrefs.DeleteAll();
		// Built before the listeners are dropped, so the shop's own bows never count mission
		// starts here; only the fresh bows a test builds do.
		Assert.NotNull(BowShop.Instance);
		Messenger.Cleanup();
	}

	public void Dispose() {
		Messenger.Cleanup();
		Host.Reset();
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Builds a separate Bow from the shipped JSON at Resources "Data/Bows/&lt;id&gt;". It picks up
	/// any state already stored for that id, as the reload in the upgrade test shows, but keeps its
	/// own stats apart from the shop's copy.
	/// </summary>
	static Bow LoadBow(string id) {
		return new Bow(Resources.Load<TextAsset>("Data/Bows/" + id).text);
	}

	/// <summary>
	/// Read from the factory on every access; tests use it to check the keys that the economy code
	/// writes.
	/// </summary>
	static IPersistentStore Store {
		get { return PersistentStoreFactory.GetPersistentStore(); }
	}

	/// <summary>
	/// The shop keeps the default kickoff bow out of GetAllBows, yet GetBow still finds it by id.
	/// Lookups return the very instances in the list, and an unknown id gives null.
	/// </summary>
	[Fact]
	public void Catalogue_ListsShopBowsKeepsDefaultApartAndFindsEither() {
		BowShop shop = BowShop.Instance;

		Assert.Equal("kickoff-bow", shop.DefaultBow.Id);
		Assert.Equal(new List<string> { "hunter-bow", "crossfire-bow" }, shop.GetAllBows().ConvertAll(b => b.Id));
		Assert.Same(shop.GetAllBows()[1], shop.GetBow("crossfire-bow"));
		Assert.Same(shop.DefaultBow, shop.GetBow("kickoff-bow"));
		Assert.Null(shop.GetBow("no-such-bow"));
	}

	[Fact]
	public void BuyingBow_SpendsWalletActivatesItAndGiveBowIsFree() {
		BowShop shop = BowShop.Instance;
		Bow hunter = shop.GetBow("hunter-bow");
		Bow crossfire = shop.GetBow("crossfire-bow");
		Assert.False(hunter.Active);

		// 600 gold minus the hunter's gold price leaves 100, so that price is 500; the refusal
		// test confirms that 499 is one short.
		Wallet.Instance.AddGold(600);
		Assert.Equal(PurchaseAttemptResult.Success, shop.PurchaseBow(hunter, PurchaseCurrency.Gold));
		Assert.Equal(100u, Wallet.Instance.Gold);
		Assert.True(hunter.Active);
		// Buying a bow that is already owned is refused before any charge, so gold stays at 100.
		Assert.Equal(PurchaseAttemptResult.AlreadyPurchased, shop.PurchaseBow(hunter, PurchaseCurrency.Gold));
		Assert.Equal(100u, Wallet.Instance.Gold);

		// GiveBow activates a bow without touching either currency.
		Assert.Equal(PurchaseAttemptResult.Success, shop.GiveBow(crossfire));
		Assert.True(crossfire.Active);
		Assert.Equal(100u, Wallet.Instance.Gold);
		Assert.Equal(0u, Wallet.Instance.Cash);
	}

	/// <summary>
	/// Upgrade levels must be bought and then activated in order. Activation moves Power, and the
	/// state is stored so that a bow loaded fresh replays it.
	/// </summary>
	[Fact]
	public void Upgrade_ActivatesLevelByLevelMovesStatsAndReplaysFromStore() {
		Bow bow = LoadBow("hunter-bow");
		BowShop.Instance.GiveBow(bow);
		PurchaseableManager manager = PurchaseableManager.Instance;
		BowComponentCode part = BowComponentCode.BowString;
		int basePower = bow.Power.Current;

		// A level that hasn't been bought can't be activated.
		Assert.False(bow.ActivateUpgrade(part, 1));
		// 300 gold pays for exactly levels 1 and 2 of the string together, leaving 0.
		Wallet.Instance.AddGold(300);
		Assert.Equal(PurchaseAttemptResult.Success, manager.Purchase(bow.GetUpgrade(part, 1).Purchaseable, PurchaseCurrency.Gold));
		Assert.Equal(PurchaseAttemptResult.Success, manager.Purchase(bow.GetUpgrade(part, 2).Purchaseable, PurchaseCurrency.Gold));
		Assert.Equal(0u, Wallet.Instance.Gold);
		// Level 2 is bought but still refused while level 1 is inactive, so levels open one at a
		// time.
		Assert.False(bow.ActivateUpgrade(part, 2));

		Assert.True(bow.ActivateUpgrade(part, 1));
		// Level 1 adds 2 power and level 2 brings the total to +5. Equipping level 1 again drops
		// it back to +2, so the equipped level, not the highest active one, sets the stat.
		Assert.Equal(basePower + 2, bow.Power.Current);
		Assert.True(bow.ActivateUpgrade(part, 2));
		Assert.Equal(basePower + 5, bow.Power.Current);
		Assert.True(bow.EquipUpgrade(part, 1));
		Assert.Equal(basePower + 2, bow.Power.Current);
		Assert.True(bow.EquipUpgrade(part, 2));
		Assert.Equal(basePower + 5, bow.Power.Current);
		// Two active levels out of 12 across all of this bow's parts: 2 / 12 × 100 ≈ 16.667
		// percent, compared to 3 decimals.
		Assert.Equal(2f / 12f * 100f, bow.GetBowUpgradePercentage(), 3);
		Assert.False(bow.FullyUpgraded);

		// A new Bow built from the same file reads the stored activation and equipped level, so it
		// opens at +5 with level 2 equipped.
		Bow reloaded = LoadBow("hunter-bow");
		Assert.Equal(basePower + 5, reloaded.Power.Current);
		Assert.Equal(2, reloaded.GetLastEquippedLevel(part));

		// Buying every level for free and activating them in ascending order reaches FullyUpgraded
		// and 100 percent.
		foreach (BowComponentCode code in BowComponentCode.GetAllComponents()) {
			for (int level = 1; level <= bow.GetMaxUpgradeLevel(code); level++) {
				manager.PurchaseForFree(bow.GetUpgrade(code, level).Purchaseable);
				Assert.True(bow.ActivateUpgrade(code, level));
			}
		}
		Assert.True(bow.FullyUpgraded);
		Assert.Equal(100f, bow.GetBowUpgradePercentage());
		// The shipped deltas add up to each stat's maximum.
		foreach (BowAttributeCode attribute in BowAttributeCode.GetAllAttributes()) {
			Assert.Equal(0, bow.GetAttributeValue(attribute).CompareTo(bow.GetMaxAttributeValue(attribute)));
		}
	}

	/// <summary>
	/// A speed-up has a base cost, taken from the data or derived from the build time, and a
	/// partial cost for the time left, clamped between 0 and that base.
	/// </summary>
	[Fact]
	public void SpeedupPrice_FromDurationOrData_ChargesTimeLeftClamped() {
		Bow bow = BowShop.Instance.GetBow("hunter-bow");
		// 600 s, no price in the data: half a gold per minute.
		BowComponentSpeedupData fromDuration = bow.GetUpgrade(BowComponentCode.BowString, 1).BuildData;
		// 3600 s priced at 20 gold in the data.
		BowComponentSpeedupData fromData = bow.GetUpgrade(BowComponentCode.BowString, 2).BuildData;

		Assert.False(fromDuration.BaseSpeedupCostOverridden);
		Assert.Equal(5u, fromDuration.BaseSpeedupCost.Gold);
		Assert.Equal(8u, bow.GetUpgrade(BowComponentCode.Nock, 1).BuildData.BaseSpeedupCost.Gold);
		// 7 minutes at half a gold each is 3.5, charged as 4. A negative time left costs 0, and 2
		// hours is longer than the 10-minute build, so it is clamped to the 5-gold base.
		Assert.Equal(4u, fromDuration.GetDeprecatedSpeedupCost(TimeSpan.FromMinutes(7)).Gold);
		Assert.Equal(0u, fromDuration.GetDeprecatedSpeedupCost(TimeSpan.FromMinutes(-3)).Gold);
		Assert.Equal(5u, fromDuration.GetDeprecatedSpeedupCost(TimeSpan.FromHours(2)).Gold);

		Assert.True(fromData.BaseSpeedupCostOverridden);
		Assert.Equal(20u, fromData.BaseSpeedupCost.Gold);
		// 10 of the 60 minutes of a 20-gold base is about 3.33, charged as 4, so partial costs
		// round up. 3 hours is clamped to 20.
		Assert.Equal(4u, fromData.GetDeprecatedSpeedupCost(TimeSpan.FromMinutes(10)).Gold);
		Assert.Equal(0u, fromData.GetDeprecatedSpeedupCost(TimeSpan.FromMinutes(-1)).Gold);
		Assert.Equal(20u, fromData.GetDeprecatedSpeedupCost(TimeSpan.FromHours(3)).Gold);
	}

	/// <summary>
	/// Power draws on three parts in this order, and quiver capacity on the quiver alone. Every
	/// bow, the default included, has an icon path ending in "&lt;part id&gt;-&lt;max level&gt;"
	/// for the top level of each part.
	/// </summary>
	[Fact]
	public void PartsPerStat_AndAnIconForEveryPartLevel() {
		BowAttributeAssociatedComponents parts = BowAttributeAssociatedComponents.Instance;
		Assert.Equal(new List<BowComponentCode> { BowComponentCode.BowString, BowComponentCode.Nock, BowComponentCode.DrawWeight },
			parts.GetAssociatedComponentCodes(BowAttributeCode.Power));
		Assert.Equal(new List<BowComponentCode> { BowComponentCode.Quiver }, parts.GetAssociatedComponentCodes(BowAttributeCode.QuiverCapacity));

		BowComponentIconsManager icons = BowComponentIconsManager.Instance;
		List<Bow> bows = new List<Bow>(BowShop.Instance.GetAllBows()) { BowShop.Instance.DefaultBow };
		foreach (Bow bow in bows) {
			foreach (BowComponentCode code in BowComponentCode.GetAllComponents()) {
				Assert.EndsWith(code.Id + "-" + bow.GetMaxUpgradeLevel(code), icons.GetComponentIconPath(code, bow.GetMaxUpgradeLevel(code)));
			}
		}
	}

	[Fact]
	public void Loadout_KeepsCurrentBowAndCountsOnlyItsMissionStarts() {
		Bow hunter = LoadBow("hunter-bow");
		Bow crossfire = LoadBow("crossfire-bow");

		Loadout.Instance.CurrentBow = hunter;
		// Setting the current bow writes its id under "loadout_currentBow".
		Assert.Equal("hunter-bow", Store.GetString("loadout_currentBow"));
		Messenger.Broadcast<Mission>("MissionStarted", null);
		Messenger.Broadcast<Mission>("MissionStarted", null);
		// Hunter counts each broadcast. The count is kept in the store by id, so a third hunter
		// loaded from the file also reads 2.
		Assert.Equal(2, hunter.UseCount);
		Assert.Equal(1, crossfire.UseCount);
		Assert.Equal(2, LoadBow("hunter-bow").UseCount);
		// The shop's bows are at 1 use each.
		Assert.Same(hunter, BowShop.Instance.GetMostUsedBow());

		// OwnedBows lists only bows that were given or bought, so it stays empty until crossfire
		// is given.
		Assert.Empty(Loadout.Instance.OwnedBows);
		BowShop.Instance.GiveBow(crossfire);
		Assert.Equal(new List<string> { "crossfire-bow" }, Loadout.Instance.OwnedBows.ConvertAll(b => b.Id));

		// Clearing the current bow stores an empty string, since the fallback "x" is not returned.
		// With no current bow, GetMostUsedBow gives null.
		Loadout.Instance.CurrentBow = null;
		Assert.Equal("", Store.GetString("loadout_currentBow", "x"));
		Assert.Null(BowShop.Instance.GetMostUsedBow());
	}

	/// <summary>
	/// Goods bought with gold and with cash are paid from the wallet. The inventory writes its
	/// counts to the store, and PowerupsInventory reads the same counts.
	/// </summary>
	[Fact]
	public void PowerupGoods_LoadSellAndInventoryCountsThem() {
		VirtualGoodManager goods = VirtualGoodManager.Instance;
		Wallet.Instance.AddGold(100);
		Wallet.Instance.AddCash(5);
		PurchaseableManager manager = PurchaseableManager.Instance;
		Assert.Equal(PurchaseAttemptResult.Success, manager.Purchase(goods.RadarPacks[0].Purchaseable, PurchaseCurrency.Gold));
		// Combo pack 1 costs exactly the 5 cash that was added, leaving 0.
		Assert.Equal(PurchaseAttemptResult.Success, manager.Purchase(goods.ComboPacks[1].Purchaseable, PurchaseCurrency.Cash));
		Assert.Equal(100u - goods.RadarPacks[0].Cost.Gold, Wallet.Instance.Gold);
		Assert.Equal(0u, Wallet.Instance.Cash);

		VirtualGoodsInventory inventory = VirtualGoodsInventory.Instance;
		// Counts are read after the purchases and checked relative to these values, because the
		// inventory is shared across tests.
		uint bulletTime = inventory.Count(VirtualGoodsCode.BulletTime);
		uint radar = inventory.Count(VirtualGoodsCode.Radar);
		inventory.Add(goods.BulletTimeSingle);
		inventory.Add(goods.BulletTimePacks[0]);
		inventory.Add(goods.ComboPacks[0]);
		// The single, the first bullet-time pack and the first combo pack together add 9
		// bullet-time units and 3 radar units. The bullet-time total is persisted under
		// "VirtualGoodsInventory.bullet-time".
		Assert.Equal(bulletTime + 9, inventory.Count(VirtualGoodsCode.BulletTime));
		Assert.Equal(radar + 3, inventory.Count(VirtualGoodsCode.Radar));
		Assert.Equal((int)(bulletTime + 9), Store.GetInt("VirtualGoodsInventory.bullet-time"));
		Assert.Equal(bulletTime + 9, PowerupsInventory.Instance.Count(PowerupType.BulletTime));
		Assert.Equal(radar + 3, PowerupsInventory.Instance.Count(PowerupType.Radar));

		// Removing more than is held fails and leaves the count as it was; removing exactly
		// everything succeeds and drains it to 0.
		Assert.False(inventory.Remove(VirtualGoodsCode.Radar, radar + 4));
		Assert.Equal(radar + 3, inventory.Count(VirtualGoodsCode.Radar));
		Assert.True(inventory.Remove(VirtualGoodsCode.Radar, radar + 3));
		Assert.Equal(0u, PowerupsInventory.Instance.Count(PowerupType.Radar));
	}

	// Purchase rules

	[Fact]
	public void Purchase_RefusesWithoutSpending_ForEachFailure() {
		// Every refusal below has to leave the 499 gold and 4 cash untouched.
		BowShop shop = BowShop.Instance;
		PurchaseableManager manager = PurchaseableManager.Instance;
		Bow hunter = shop.GetBow("hunter-bow");
		// 499 gold is one under the hunter's 500 price, and 4 cash also falls short of its cash
		// price.
		Wallet.Instance.AddGold(499);
		Wallet.Instance.AddCash(4);

		Assert.Equal(PurchaseAttemptResult.NotEnoughGold, shop.PurchaseBow(hunter, PurchaseCurrency.Gold));
		Assert.Equal(PurchaseAttemptResult.NotEnoughCash, shop.PurchaseBow(hunter, PurchaseCurrency.Cash));
		// Crossfire is sold for cash only; the kickoff bow's upgrades for gold only.
		Assert.Equal(PurchaseAttemptResult.GoldNotSupported, shop.PurchaseBow(shop.GetBow("crossfire-bow"), PurchaseCurrency.Gold));
		Assert.Equal(PurchaseAttemptResult.CashNotSupported,
			manager.Purchase(shop.DefaultBow.GetUpgrade(BowComponentCode.Grip, 1).Purchaseable, PurchaseCurrency.Cash));
		// Buying the default bow, giving null, and buying or granting for free an item the manager
		// never registered all end in IndeterminateFailure.
		Assert.Equal(PurchaseAttemptResult.IndeterminateFailure, shop.PurchaseBow(shop.DefaultBow, PurchaseCurrency.Gold));
		Assert.Equal(PurchaseAttemptResult.IndeterminateFailure, shop.GiveBow(null));
		Purchaseable unknown = new Purchaseable(new Hashtable { { "id", "never-registered" }, { "type", "NonConsumable" } });
		Assert.Equal(PurchaseAttemptResult.IndeterminateFailure, manager.Purchase(unknown, PurchaseCurrency.Gold));
		Assert.Equal(PurchaseAttemptResult.IndeterminateFailure, manager.PurchaseForFree(unknown));

		Assert.Equal(499u, Wallet.Instance.Gold);
		Assert.Equal(4u, Wallet.Instance.Cash);
		Assert.False(hunter.Active);
		Assert.Equal(PurchaseAttemptResult.Success, shop.GiveBow(hunter));
		Assert.Equal(PurchaseAttemptResult.AlreadyPurchased, shop.GiveBow(hunter));
		// Ownership is checked before funds: the owned hunter reports AlreadyPurchased even though
		// there is too little cash.
		Assert.Equal(PurchaseAttemptResult.AlreadyPurchased, shop.PurchaseBow(hunter, PurchaseCurrency.Cash));
		Assert.Equal(4u, Wallet.Instance.Cash);
	}

	/// <summary>
	/// A speed-up purchaseable is consumable. 50 gold buys it twice at 20 each, leaving 10, its
	/// state stays NotPurchased, and the third try lacks the gold.
	/// </summary>
	[Fact]
	public void Purchase_ConsumableSellsAgainAndNeverReadsOwned() {
		Purchaseable skip = BowShop.Instance.GetBow("hunter-bow").GetUpgrade(BowComponentCode.Grip, 2).BuildData.SpeedupPurchaseable;
		Wallet.Instance.AddGold(50);

		Assert.Equal(PurchaseAttemptResult.Success, PurchaseableManager.Instance.Purchase(skip, PurchaseCurrency.Gold));
		Assert.Equal(PurchaseAttemptResult.Success, PurchaseableManager.Instance.Purchase(skip, PurchaseCurrency.Gold));
		Assert.Equal(10u, Wallet.Instance.Gold);
		Assert.Equal(PurchaseState.NotPurchased, PurchaseableManager.Instance.GetPurchaseState(skip));
		Assert.Equal(PurchaseAttemptResult.NotEnoughGold, PurchaseableManager.Instance.Purchase(skip, PurchaseCurrency.Gold));
	}

	/// <summary>
	/// An energy refill costs 10 gold. 15 gold leaves 5 after one refill, and a second refill is
	/// refused with the wallet unchanged.
	/// </summary>
	[Fact]
	public void PurchaseEnergy_SpendsTheRefillGoldOrRefuses() {
		Wallet.Instance.AddGold(15);

		Assert.Equal(PurchaseAttemptResult.Success, PurchaseableManager.Instance.PurchaseEnergy());
		Assert.Equal(5u, Wallet.Instance.Gold);
		Assert.Equal(PurchaseAttemptResult.NotEnoughGold, PurchaseableManager.Instance.PurchaseEnergy());
		Assert.Equal(5u, Wallet.Instance.Gold);
	}

	/// <summary>
	/// A level bought for free on a bow that isn't owned yet still can't be activated.
	/// </summary>
	[Fact]
	public void Upgrade_RefusedOnUnboughtBowAndUnactivatedLevel() {
		Bow bow = LoadBow("crossfire-bow");
		PurchaseableManager.Instance.PurchaseForFree(bow.GetUpgrade(BowComponentCode.Quiver, 1).Purchaseable);
		Assert.False(bow.ActivateUpgrade(BowComponentCode.Quiver, 1));

		BowShop.Instance.GiveBow(bow);
		int capacity = bow.Quiver.Capacity.Current;
		Assert.False(bow.EquipUpgrade(BowComponentCode.Quiver, 1));
		// Passing false activates the level without equipping it. Capacity stays unchanged until
		// EquipUpgrade adds 3.
		Assert.True(bow.ActivateUpgrade(BowComponentCode.Quiver, 1, false));
		Assert.Equal(capacity, bow.Quiver.Capacity.Current);
		Assert.True(bow.EquipUpgrade(BowComponentCode.Quiver, 1));
		Assert.Equal(capacity + 3, bow.Quiver.Capacity.Current);
	}
}
