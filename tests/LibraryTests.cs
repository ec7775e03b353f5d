/*
 * Exercises the library's value types, persistence, ticking, GUI behaviours and in-app purchase
 * store layers as xUnit facts, most of them driving frames by hand through Host.Step. The
 * constructor and Dispose reset the shared host, player preferences and Messenger, and the
 * constructor also resets the billing plugin. This keeps state from one fact, such as registered
 * tickables, stored keys or queued plugin answers, out of the next. Several facts broadcast
 * "GamePaused" and "GameResumed" and check that ticking objects hold and then carry on. The store
 * facts share the ItemData table and the Assets lookup, and the billing fact relies on the plugin
 * answering one Host.Step later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cynora.Behaviours;
using Cynora.Exceptions;
using Cynora.Geometry;
using Cynora.GUI.AlertView;
using Cynora.GUI.nGUI;
using Cynora.IAP;
using Cynora.Persistence;
using Cynora.ProjectZ;
using Cynora.ProjectZ.IAP;
using Cynora.Types;
using Cynora.Types.Generic;
using Cynora.Utils;
using UnityEngine;
using Xunit;

public class LibraryTests : IDisposable {
	/// <summary>
	/// xUnit creates a new instance for every fact, so this reset runs before each one.
	/// </summary>
	public LibraryTests() {
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
		GoogleIAB.Reset();
	}

	/// <summary>
	/// Clearing FilePath undoes the redirection made by the persistence fact, so later facts do not
	/// read or write its deleted temporary file.
	/// </summary>
	public void Dispose() {
		Host.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
	}

	[Fact]
	public void RangesWorkInEitherDirection() {
		// A range built high-to-low still contains the values between its ends, so IsInRange does
		// not assume min <= max: 5 lies in 10..0, and 11 does not.
		IntRange down = new IntRange(10, 0);
		Assert.True(down.IsInRange(5));
		Assert.False(down.IsInRange(11));
		// 0.26 of 0..10 is 2.6, and the expected 3 shows the int Lerp does not truncate.
		// InverseLerp goes the other way: 2 on 0..8 is 2/8 = 0.25.
		Assert.Equal(3, new IntRange(0, 10).Lerp(0.26f));
		Assert.Equal(0.25f, new IntRange(0, 8).InverseLerp(2));
		// Twenty draws check that Random on 1..3 stays inside the inclusive bounds; a single draw
		// would rarely catch a result one past the end.
		for (int i = 0; i < 20; i++) {
			int value = new IntRange(1, 3).Random();
			Assert.InRange(value, 1, 3);
		}

		FloatRange floats = new FloatRange(2f, -2f);
		Assert.True(floats.IsInRange(-1.5f));
		// The static overload takes the two ends and then the value; 2.5 lies outside -2..2.
		Assert.False(FloatRange.IsInRange(-2f, 2f, 2.5f));
		// The float Lerp is not rounded: 0.25 of 0..4 is exactly 1, and 2 on 0..4 inverts to 0.5.
		Assert.Equal(1f, new FloatRange(0f, 4f).Lerp(0.25f));
		Assert.Equal(0.5f, new FloatRange(0f, 4f).InverseLerp(2f));
		Assert.InRange(new FloatRange(1f, 2f).Random(), 1f, 2f);
	}

	[Fact]
	public void BackedValuesCompareOnlyWithTheirOwnKind() {
		// CompareTo orders by the wrapped number and is positive when this value is the larger
		// one.
		Assert.True(new IntBackedValue(5).CompareTo(new IntBackedValue(3)) > 0);
		Assert.Equal(0, new FloatBackedValue(1.5f).CompareTo(new FloatBackedValue(1.5f)));
		Assert.True(new FloatBackedValue(1.6f).CompareTo(new FloatBackedValue(1.5f)) > 0);
		Assert.True(new FloatBackedValue(2.25f).CompareTo(new FloatBackedValue(2.75f)) < 0);
		// Comparing an int-backed value with a float-backed one throws in both directions, even
		// when the numbers are equal, so a collection mixing the two kinds cannot be sorted.
		Assert.Throws<InvalidOperationException>(() => new IntBackedValue(1).CompareTo(new FloatBackedValue(1f)));
		Assert.Throws<InvalidOperationException>(() => new FloatBackedValue(1f).CompareTo(new IntBackedValue(1)));
	}

	[Fact]
	public void RangedTypeKeepsCurrentWithinItsLimits() {
		// Current starts at the minimum, 1, and every assignment is clamped: 1 + 10 = 11 becomes
		// 5, and -3 becomes 1.
		RangedType<int> pins = new RangedType<int>(1, 5);
		Assert.Equal(1, pins.Current);
		pins.Current += 10;
		Assert.Equal(5, pins.Current);
		pins.Current = -3;
		Assert.Equal(1, pins.Current);

		// The int stored under "min" is accepted for a float range, and Current starts at that
		// extracted minimum of 20. With no "max" key, the passed maximum of 100 is kept.
		RangedType<float> stability = RangedType<float>.ExtractFromHashtable(new Hashtable { { "min", 20 } }, 0f, 100f);
		Assert.Equal(20f, stability.Current);
		Assert.Equal(100f, stability.Maximum);
		// With only "max" present, the maximum of 40 comes from the table, so the passed maximum
		// of 0 is only a fallback, and Current stays at the passed minimum of 0.
		RangedType<int> power = RangedType<int>.ExtractFromHashtable(new Hashtable { { "max", 40 } }, 0, 0);
		Assert.Equal(40, power.Maximum);
		Assert.Equal(0, power.Current);

		// RangedType rejects object as its type argument at construction.
		Assert.Throws<TypeArgumentException>(() => new RangedType<object>(new object(), new object()));
	}

	[Fact]
	public void CuboidContainsPointsOnAndInsideItsFaces() {
		// Points on a face count as inside. x = 1 lies on the face of the width-2 box around the
		// origin, while x = 1.5 and z = 2.5 fall outside.
		Cuboid box = new Cuboid(new Vector3(0f, 0f, 0f), 2f, 4f, 6f);
		Assert.True(box.Contains(new Vector3(1f, 3f, 2f)));
		Assert.True(box.Contains(new Vector3(-0.5f, 0f, 0f)));
		Assert.False(box.Contains(new Vector3(1.5f, 0f, 0f)));
		Assert.False(box.Contains(new Vector3(0f, 0f, 2.5f)));
	}

	/// <summary>
	/// Concrete subclass that passes itself as the base class's generic argument, so the
	/// version-code behaviour can be instantiated and compared.
	/// </summary>
	private class AppVersion : AbstractVersionCode<AppVersion> {
		public AppVersion(string code) : base(code) {
		}
	}

	[Fact]
	public void VersionCodesParseOrderAndPrint() {
		// Missing minor and patch parts are filled with zero, so "1.2" prints as "1.2.0" and
		// compares equal to it.
		Assert.Equal("1.2.3", new AppVersion("1.2.3").ToString());
		Assert.Equal("1.2.0", new AppVersion("1.2").ToString());
		Assert.Equal("4.0.0", new AppVersion("4").ToString());
		// Parts compare as numbers, not text: 2 < 10 puts 1.2.3 before 1.10. The major part
		// decides first, so 2 is greater than 1.9.9.
		Assert.True(new AppVersion("1.2.3").CompareTo(new AppVersion("1.10")) < 0);
		Assert.True(new AppVersion("2").CompareTo(new AppVersion("1.9.9")) > 0);
		Assert.True(new AppVersion("1.2.4").CompareTo(new AppVersion("1.2.3")) > 0);
		Assert.Equal(0, new AppVersion("1.2").CompareTo(new AppVersion("1.2.0")));
		// Any version is greater than null, and the result is exactly 1.
		Assert.Equal(1, new AppVersion("1").CompareTo(null));
	}

	[Fact]
	public void PersistentStoreKeepsTypedValuesAndSurvivesARestart() {
		// On a fresh store each getter returns the default it is given, and GetDate without one
		// returns default(DateTime).
		IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
		Assert.True(store.GetBool("flag", true));
		Assert.Equal(7, store.GetInt("count", 7));
		Assert.Equal("none", store.GetString("name", "none"));
		Assert.Equal(default(DateTime), store.GetDate("when"));

		DateTime when = new DateTime(2026, 12, 16, 10, 30, 0);
		// Each value type has its own setter and getter. The round trip shows the float and the
		// date, including its time of day, come back unchanged.
		store.SetBool("flag", false);
		store.SetInt("count", 3);
		store.SetFloat("ratio", 0.5f);
		store.SetString("name", "archer");
		store.SetDate("when", when);
		Assert.False(store.GetBool("flag", true));
		Assert.Equal(3, store.GetInt("count"));
		Assert.Equal(0.5f, store.GetFloat("ratio"));
		Assert.Equal("archer", store.GetString("name"));
		Assert.Equal(when, store.GetDate("when"));

		// DeleteKey removes only the named key, and DeleteAll then removes the rest.
		store.DeleteKey("count");
		Assert.False(store.HasKey("count"));
		Assert.True(store.HasKey("name"));
		store.DeleteAll();
		Assert.False(store.HasKey("name"));

		// A fresh GUID in the file name keeps this run from picking up a file left by another.
		string path = Path.Combine(Path.GetTempPath(), "projectz-prefs-" + Guid.NewGuid().ToString("N"));
		try {
			// Assigning FilePath again after Save and taking new store instances models a restart,
			// so the level and the date must come back through the file.
			PlayerPrefs.FilePath = path;
			store.SetInt("level", 4);
			store.SetDate("when", when);
			store.Save();
			PlayerPrefs.FilePath = path;
			Assert.Equal(4, PersistentStoreFactory.GetPersistentStore().GetInt("level"));
			Assert.Equal(when, PersistentStoreFactory.GetPersistentStore().GetDate("when"));
		} finally {
			// The file is removed even when an assertion fails.
			File.Delete(path);
		}
	}

	/// <summary>
	/// Records every TickerTime it receives. With fail set it throws after recording, so the call
	/// is still visible to the fact.
	/// </summary>
	private class CountingTickable : ITickable {
		public List<TickerTime> ticks = new List<TickerTime>();
		public bool fail;

		public void Update(TickerTime time) {
			ticks.Add(time);
			if (fail) {
				throw new InvalidOperationException("tick failed");
			}
		}
	}

	[Fact]
	public void TickerTicksRegisteredTickablesUntilPausedOrUnregistered() {
		// The failing tickable is registered first, yet the one after it still ticks twice, so an
		// exception from one tickable does not stop the rest of the frame.
		CountingTickable failing = new CountingTickable { fail = true };
		CountingTickable tickable = new CountingTickable();
		Ticker.Instance.Register(failing);
		Ticker.Instance.Register(tickable);
		Host.Step(0.5f);
		Host.Step(0.5f);
		Assert.Equal(2, failing.ticks.Count);
		Assert.Equal(2, tickable.ticks.Count);
		// DeltaTime is the frame's step, and TotalTime adds up across ticks: 0.5 + 0.5 = 1.
		Assert.Equal(0.5f, tickable.ticks[1].DeltaTime, 3);
		Assert.Equal(1f, tickable.ticks[1].TotalTime, 3);

		// While paused, the 2 s step produces no tick and is not counted. After resuming, one 0.5
		// s step gives 1 + 0.5 = 1.5, not 3.5.
		Messenger.Broadcast("GamePaused");
		Host.Step(2f);
		Assert.Equal(2, tickable.ticks.Count);
		Messenger.Broadcast("GameResumed");
		Host.Step(0.5f);
		Assert.Equal(3, tickable.ticks.Count);
		Assert.Equal(1.5f, tickable.ticks[2].TotalTime, 3);

		// Once a tickable is unregistered, no further ticks reach it.
		Ticker.Instance.Unregister(tickable);
		Host.Step(0.5f);
		Assert.Equal(3, tickable.ticks.Count);
	}

	/// <summary>
	/// Builds the hierarchy MissionTimer works with: a label object under a parent widget, which
	/// StartTimer can hide. The step lets both components start up before the fact uses them.
	/// </summary>
	private static UILabel BuildTimer(out MissionTimer timer) {
		GameObject widget = new GameObject("TimerWidget");
		GameObject labelObject = new GameObject("Time");
		labelObject.transform.parent = widget.transform;
		UILabel label = labelObject.AddComponent<UILabel>();
		timer = labelObject.AddComponent<MissionTimer>();
		Host.Step(0.1f);
		return label;
	}

	[Fact]
	public void MissionTimerCountsDownAndHoldsWhilePaused() {
		MissionTimer timer;
		UILabel label = BuildTimer(out timer);
		// The label shows whole seconds: 125.4 - 0.1 = 125.3 shows 02:05, and ten more 0.1 s steps
		// reach 124.3, which shows 02:04.
		timer.StartTimer(125.4f);
		Host.Step(0.1f);
		Assert.Equal("02:05", label.text);
		for (int i = 0; i < 10; i++) {
			Host.Step(0.1f);
		}
		Assert.Equal("02:04", label.text);

		// Thirty paused steps, 3 s in all, leave the label alone. The one step after resuming
		// takes 124.3 to 124.2, still 02:04.
		Messenger.Broadcast("GamePaused");
		for (int i = 0; i < 30; i++) {
			Host.Step(0.1f);
		}
		Assert.Equal("02:04", label.text);
		Messenger.Broadcast("GameResumed");
		Host.Step(0.1f);
		Assert.Equal("02:04", label.text);

		// An infinite duration deactivates the timer's parent widget instead of showing a time.
		timer.StartTimer(float.PositiveInfinity);
		Assert.False(timer.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void ViewportFitsItsCameraBetweenTheMarkers() {
		// The expected rect matches the marker positions read as screen pixels on a 1000 x 500
		// screen. x is 100/1000 = 0.1, the bottom y is 100/500 = 0.2, the width is (300 -
		// 100)/1000 = 0.2 and the height is (400 - 100)/500 = 0.6.
		Screen.width = 1000;
		Screen.height = 500;
		GameObject source = new GameObject("Source");
		Camera sourceCamera = source.AddComponent<Camera>();
		GameObject topLeft = new GameObject("TopLeft");
		GameObject bottomRight = new GameObject("BottomRight");
		topLeft.transform.position = new Vector3(100f, 400f, 0f);
		bottomRight.transform.position = new Vector3(300f, 100f, 0f);

		GameObject viewportObject = new GameObject("Viewport");
		Camera viewportCamera = viewportObject.AddComponent<Camera>();
		UIViewport viewport = viewportObject.AddComponent<UIViewport>();
		viewport.sourceCamera = sourceCamera;
		viewport.topLeft = topLeft.transform;
		viewport.bottomRight = bottomRight.transform;
		// orthographicSize is fullSize scaled by the height fraction: 2 x 0.6 = 1.2.
		viewport.fullSize = 2f;
		Host.Step(0.1f);

		Assert.Equal(0.1f, viewportCamera.rect.x, 3);
		Assert.Equal(0.2f, viewportCamera.rect.y, 3);
		Assert.Equal(0.2f, viewportCamera.rect.width, 3);
		Assert.Equal(0.6f, viewportCamera.rect.height, 3);
		Assert.Equal(1.2f, viewportCamera.orthographicSize, 3);
	}

	[Fact]
	public void ScreenshotIsWrittenWhenCIsReleased() {
		// The name carries no extension; the fact expects the screenshot at the name plus ".png".
		string fileName = Path.Combine(Path.GetTempPath(), "projectz-shot-" + Guid.NewGuid().ToString("N"));
		GameObject cameraObject = new GameObject("Camera");
		CameraScreenshot screenshot = cameraObject.AddComponent<CameraScreenshot>();
		screenshot.fileName = fileName;
		// A frame with no key released writes nothing. SetKeyUp makes the next frame see C
		// released.
		Host.Step(0.1f);
		Assert.False(File.Exists(fileName + ".png"));
		Input.SetKeyUp(KeyCode.C);
		Host.Step(0.1f);
		try {
			Assert.True(File.Exists(fileName + ".png"));
		} finally {
			File.Delete(fileName + ".png");
		}
	}

	/// <summary>
	/// AlertView instantiates these prefabs, so each one carries the AlertViewController that the
	/// fact reads back from the clones.
	/// </summary>
	private static GameObject AlertPrefab(string name) {
		GameObject prefab = new GameObject(name);
		prefab.AddComponent<AlertViewController>();
		return prefab;
	}

	[Fact]
	public void AlertViewShowsTheMatchingPrefabAndForwardsClicksToTheLatestCallback() {
		AlertView view = AlertView.Instance;
		view.prefabOneBtnAlertView = AlertPrefab("One");
		view.prefabTwoBtnAlertView = AlertPrefab("Two");
		view.prefabTwoBtnAlertViewLarge = AlertPrefab("TwoLarge");
		view.prefabThreeBtnAlertView = AlertPrefab("Three");
		List<string> clicks = new List<string>();

		// A short title with two buttons picks the plain two-button prefab, a 41-character title
		// picks the large one, and one or three buttons pick their own prefabs. Each Init adds a
		// clone under the view, in call order.
		view.Init("Short title", i => clicks.Add("first " + i), "Ok", "Cancel");
		view.Init(new string('x', 41), i => clicks.Add("large " + i), "Ok", "Cancel");
		view.Init("One", i => clicks.Add("one " + i), "Ok");
		view.Init("Three", i => clicks.Add("three " + i), "A", "B", "C");
		List<AlertViewController> shown = new List<AlertViewController>();
		for (int i = 0; i < view.transform.childCount; i++) {
			shown.Add(view.transform.GetChild(i).GetComponent<AlertViewController>());
		}
		Assert.Equal(new[] { "Two(Clone)", "TwoLarge(Clone)", "One(Clone)", "Three(Clone)" }, shown.ConvertAll(c => c.name));
		Assert.Equal("Short title", shown[0].title);
		Assert.Equal(new[] { "A", "B", "C" }, shown[3].buttonTitles);

		// Clicks reach only the callback of the latest Init, the three-button one. The string
		// overload parses the index, so "2" arrives as 2, and a non-numeric string throws
		// FormatException.
		view.OnButtonClickRecieved("2");
		view.OnButtonClickRecieved(1);
		Assert.Equal(new[] { "three 2", "three 1" }, clicks);
		Assert.Throws<FormatException>(() => view.OnButtonClickRecieved("two"));

		// CreateAlertView returns a bare controller whose UIPanel starts fully transparent at
		// depth 100, on layer 8.
		AlertViewController bare = view.CreateAlertView();
		UIPanel panel = bare.GetComponent<UIPanel>();
		Assert.Equal(0f, panel.alpha);
		Assert.Equal(100, panel.depth);
		Assert.Equal(8, bare.gameObject.layer);
	}

	/// <summary>
	/// Table read by the item constructor. The "type" string picks consumable or non-consumable,
	/// and the "0.99" string becomes the decimal price.
	/// </summary>
	private static Hashtable ItemData(string id, string type) {
		return new Hashtable { { "androidProductId", id }, { "type", type }, { "title", "Pack" }, { "description", "d" },
			{ "price", "0.99" }, { "currencySymbol", "$" }, { "imagePath", "p" }, { "bulletTimeUnits", 3 } };
	}

	/// <summary>
	/// Finds an item by product identifier; List.Find returns null when no item matches.
	/// </summary>
	private class Assets : IIAPAssets {
		public List<IAPItem> AllItems { get; set; }

		public IAPItem GetItem(string productIdentifier) {
			return AllItems.Find(i => i.ProductIdentifier == productIdentifier);
		}
	}

	[Fact]
	public void ItemsAndTransactionsCarryTheStoreData() {
		PowerupsPack pack = new PowerupsPack(ItemData("pack.bt", "consumable"));
		Assert.Equal(IAPItemType.Consumable, pack.Type);
		Assert.Equal(0.99m, pack.Price);
		Assert.Equal(IAPItemType.NonConsumable, new PowerupsPack(ItemData("pack.nc", "non-consumable")).Type);

		// A refunded purchase becomes a Failed transaction.
		GooglePurchase purchase = new GooglePurchase { orderId = "GPA.1", productId = "pack.bt", purchaseState = GooglePurchase.GooglePurchaseState.Refunded };
		IAPTransaction transaction = IAPTransaction.FromGooglePurchase(purchase, pack);
		Assert.Equal(IAPTransactionState.Failed, transaction.State);
		// ToHashtable stores the state as its integer value, which is why the assertion casts the
		// enum.
		Hashtable table = IAPTransaction.Build(pack, "T1", 2, IAPTransactionState.Purchased).ToHashtable();
		Assert.Equal("pack.bt", table["productId"]);
		Assert.Equal(2, table["quantity"]);
		Assert.Equal((int)IAPTransactionState.Purchased, table["state"]);
		// A purchase whose productId differs from the item's identifier is rejected with
		// ArgumentException.
		purchase.productId = "other";
		Assert.Throws<ArgumentException>(() => IAPTransaction.FromGooglePurchase(purchase, pack));

		// verified is checked right after StartVerification returns, so the callback must run
		// before the call returns.
		bool? verified = null;
		IAPReceiptVerifier.BuildVerifier(transaction).StartVerification(ok => verified = ok);
		Assert.True(verified);
	}

	[Fact]
	public void DumbStoreBuysEverythingAndRestoresNothing() {
		PowerupsPack pack = new PowerupsPack(ItemData("pack.bt", "consumable"));
		IAPStoreDumbImpl store = new IAPStoreDumbImpl(new Assets { AllItems = new List<IAPItem> { pack } });
		IAPTransaction bought = null;
		string restoreError = null;
		store.PurchaseSucceeded += (s, t) => bought = t;
		store.RestoreTransactionsFailed += (s, message) => restoreError = message;
		// RefreshAssets moves LastRefreshTime away from DateTime.MinValue.
		store.RefreshAssets();
		Assert.NotEqual(DateTime.MinValue, store.LastRefreshTime);
		// The purchase succeeds at once, with a fixed transaction identifier and the requested
		// quantity.
		store.PurchaseItem(pack, 2);
		Assert.Equal("DUMMY_TRANSACTION_IDENTIFIER", bought.TransactionIdentifier);
		Assert.Equal(2, bought.Quantity);
		// Restoring raises RestoreTransactionsFailed with a message saying purchases are not
		// tracked.
		store.RestoreTransactions();
		Assert.Contains("can't keep track", restoreError);
	}

	[Fact]
	public void GoogleStoreRefreshesPricesAndSettlesOnlyPaidPurchases() {
		PowerupsPack consumable = new PowerupsPack(ItemData("pack.bt", "consumable"));
		PowerupsPack nonConsumable = new PowerupsPack(ItemData("pack.nc", "non-consumable"));
		IAPStoreAndroidImpl store = new IAPStoreAndroidImpl(new Assets { AllItems = new List<IAPItem> { consumable, nonConsumable } }, AndroidKeys.LicenseKey);
		List<string> events = new List<string>();
		store.PurchaseSucceeded += (s, t) => events.Add("bought " + t.Item.ProductIdentifier);
		store.PurchaseCancelled += (s, message) => events.Add("cancelled");
		// The plugin answers on a later frame.
		Assert.False(store.Ready);
		// Ready becomes true only after a frame, when the plugin's setup answer is delivered.
		Host.Step(0.1f);
		Assert.True(store.Ready);

		// Prices arrive in micros, so 2,990,000 becomes 2.99, and the bracketed suffix is cut from
		// the title. The non-consumable has no SKU details and keeps its table price of 0.99.
		GoogleIAB.AddSkuDetails(new GoogleSkuInfo { productId = "pack.bt", title = "Bullet Time (Zombie Game)", priceAmountMicros = 2990000, priceCurrencyCode = "USD" });
		store.RefreshAssets();
		Host.Step(0.1f);
		Assert.Equal(2.99m, consumable.Price);
		Assert.Equal("Bullet Time", consumable.Title);
		Assert.Equal(0.99m, nonConsumable.Price);

		// A bought consumable settles once the store has consumed it, a frame later.
		store.PurchaseItem(consumable);
		// SetNextPurchasePaid covers a single purchase. The unflagged purchase before it is the
		// one reported as cancelled.
		GoogleIAB.SetNextPurchasePaid();
		store.PurchaseItem(consumable);
		GoogleIAB.SetNextPurchasePaid();
		store.PurchaseItem(nonConsumable);
		// After one frame the cancellation and the non-consumable are reported. The paid
		// consumable is reported a frame later, after it has been consumed.
		Host.Step(0.1f);
		Assert.Equal(new[] { "cancelled", "bought pack.nc" }, events);
		Host.Step(0.1f);
		Assert.Equal(new[] { "cancelled", "bought pack.nc", "bought pack.bt" }, events);

		// A second refresh takes the new prices; the consumable was used up at the store and the
		// non-consumable stays owned.
		GoogleIAB.AddSkuDetails(new GoogleSkuInfo { productId = "pack.bt", title = "Bullet Time", priceAmountMicros = 1490000 });
		// Two frames let the refresh answer arrive: 1,490,000 micros gives 1.49, and no further
		// purchase events appear.
		store.RefreshAssets();
		Host.Step(0.1f);
		Host.Step(0.1f);
		Assert.Equal(1.49m, consumable.Price);
		Assert.Equal(new[] { "cancelled", "bought pack.nc", "bought pack.bt" }, events);
	}
}
