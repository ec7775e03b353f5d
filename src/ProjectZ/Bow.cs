/*
 * Models one bow: its identity, price, base stats and, for each part, an ordered list of upgrades
 * that each carry stat deltas. Construction decodes the JSON, loads stats and upgrades, registers
 * the bow for purchase, and then replays the equipped level stored for each part so the live stats
 * match saved progress. Activation unlocks upgrade levels strictly one at a time and stores the
 * highest one. Equipping moves a part from its current level to a target level by adding or
 * subtracting each upgrade's deltas along the way. The bow also counts how many missions it has
 * started as the current loadout bow, and it creates its 3D model on demand.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cynora.Types.Generic;
using Cynora.Types;
using Cynora.Persistence;

namespace Cynora.ProjectZ 
{
	/// <summary>
	/// Two Bow objects are equal when their Ids match, whatever their other state.
	/// </summary>
	public class Bow : IEquatable<Bow> {
		private RangedType<int> power;
		private RangedType<float> stability;
		private BowSight bowSight;
		private Quiver quiver;
		
		private GameObject model;
		
		/// <summary>
		/// Level n of a part is at index n-1 of its list; level 0 means no upgrade and has no
		/// entry.
		/// </summary>
		private Dictionary<BowComponentCode, List<BowComponentUpgrade>> upgrades;
		/// <summary>
		/// Equipped level per part held in memory; the live stats are always the base stats plus
		/// the deltas of levels 1 through this value.
		/// </summary>
		private Dictionary<BowComponentCode, int> currentEquippedLevel = new Dictionary<BowComponentCode, int>();
		
		public Bow(string jsonData) {
			Init(MiniJSON.jsonDecode(jsonData) as Hashtable);
		}
		
		
		#region Properties
		
		public string Id {
			get;
			protected set;
		}
		
		public string Name {
			get;
			protected set;
		}

		public string RegionId {
			get;
			protected set;
		}
		
		public RangedType<int> Power {
			get{
				return power;
			}
			
			protected set {
				power = value;
			}
		}
		
		public RangedType<float> Stability {
			get {
				return stability;
			}
			
			protected set {
				stability = value;
			}
		}
		
		public BowSight BowSight {
			get {
				return bowSight;
			}
			
			protected set{
				bowSight = value;
			}
		}
		
		public Quiver Quiver {
			get {
				return quiver;
			}
			
			protected set {
				quiver = value;
			}
		}
		
		public Cost Cost {
			get;
			protected set;
		}
		
		public Purchaseable Purchaseable {
			get;
			protected set;
		}
		
		public string ModelPath {
			get;
			protected set;
		}
		
		public int UseCount {
			get;
			private set;
		}
		
		/// <summary>
		/// Builds the model only on the first call, releasing the weapons bundle reference right
		/// after instantiation; later calls reactivate the same instance.
		/// </summary>
		public GameObject AcquireAndActivateModel()
		{
			if(model == null)
			{
				Cynora.ProjectZ.BobTheBuilder.IAssetBundleRef assetBundle = Behaviours.UnityPersistentSingleton<BobTheBuilder.Wendy>.Instance.GetAssetBundleRef(
					Cynora.ProjectZ.BobTheBuilder.AssetBundleId.Weapons);
				
				model = GameObject.Instantiate(assetBundle.LoadAsset<GameObject>(ModelPath)) as GameObject;
				
				Behaviours.UnityPersistentSingleton<BobTheBuilder.Wendy>.Instance.ReleaseAssetBundleRef(assetBundle);
			}
			
			model.SetActive(true);
			return model;
		}
		
		public void DeactivateModel()
		{
			if (model != null)
			{
				model.SetActive(false);
				// Detaches the hidden model so it no longer follows whatever parent it was
				// attached to.
				model.transform.parent = null;
			}
		}
		
		public string ModelImagePath {
			get;
			protected set;
		}
		
		/// <summary>
		/// True only once PurchaseableManager reports this bow's purchaseable as Purchased.
		/// </summary>
		public bool Active{
			get {
				return PurchaseableManager.Instance.GetPurchaseState(Purchaseable) == PurchaseState.Purchased;
			}
		}
		
		public Dictionary<BowComponentCode, List<BowComponentUpgrade>> Upgrades {
			get {
				return upgrades;
			}
			
			protected set {
				upgrades = value;
			}
		}
		
		/// <summary>
		/// Needs an upgrade list for every part code, because GetMaxUpgradeLevel indexes the
		/// upgrades dictionary directly.
		/// </summary>
		public bool FullyUpgraded {
			get {
				foreach(BowComponentCode code in BowComponentCode.GetAllComponents()) {
					if (GetLastActivatedUpgrade(code) != GetMaxUpgradeLevel(code)) {
						return false;
					}
				}
				
				return true;
			}
		}
		
		/// <summary>
		/// Any code not matched here, Flashlight included, returns the stability value.
		/// </summary>
		public BaseValue GetAttributeValue(BowAttributeCode attribute) {
			if (attribute.Equals(BowAttributeCode.BowSight)) {
				return new IntBackedValue(BowSight.Pins.Current);
			} else if (attribute.Equals(BowAttributeCode.Power)) {
				return new IntBackedValue(Power.Current);
			} else if (attribute.Equals(BowAttributeCode.QuiverCapacity)) {
				return new IntBackedValue(Quiver.Capacity.Current);
			
			} else {
				return new FloatBackedValue(Stability.Current);
			}
		}
		
		public BaseValue GetMaxAttributeValue(BowAttributeCode attribute) {
			if (attribute.Equals(BowAttributeCode.BowSight)) {
				return new IntBackedValue(BowSight.Pins.Maximum);
			} else if (attribute.Equals(BowAttributeCode.Power)) {
				return new IntBackedValue(Power.Maximum);
			} else if (attribute.Equals(BowAttributeCode.QuiverCapacity)) {
				return new IntBackedValue(Quiver.Capacity.Maximum);
			
			} else {
				return new FloatBackedValue(Stability.Maximum);
			}
		}

		/// <summary>
		/// Checks run in order: the bow is purchased, this upgrade is purchased, and the level is
		/// exactly one above the last activated level. For example, with level 2 activated, level 3
		/// succeeds and level 4 is refused. A level that is already activated returns true without
		/// being equipped again.
		/// </summary>
		public bool ActivateUpgrade(BowComponentCode component, int level, bool autoEquip = true) {
			if (!Active) {
				string message = string.Format("Attempt to activate upgrade on bow({0}) which was not purchased", Name);
				Debug.LogError(message);
				
				return false;
			}

			// A level of 0 or above the list length throws ArgumentOutOfRangeException here,
			// before any purchase check.
			BowComponentUpgrade upgrade = GetUpgrade(component, level);
			if (PurchaseableManager.Instance.GetPurchaseState(upgrade.Purchaseable) != PurchaseState.Purchased) {
				string message = string.Format("Attempt to activate upgrade({0}, {1}, {2}) which was not purchased", component.FriendlyName, level, Name);
				Debug.LogError(message);

				return false;
			}
			
			if (!IsUpgradeActivated(component, level)) {
				if ((level - 1) == GetLastActivatedUpgrade(component)) {
					SetLastActivatedUpgrade(component, level);
				} else 	{
					string message = string.Format("Attempt to jump head activation of upgrade ({0}, {1}, {2}). Last known upgrade = {3} ", component.FriendlyName, level, Name, GetLastActivatedUpgrade(component));
					Debug.LogError(message);

					return false;
				}
				
				if (autoEquip) {
					EquipUpgrade(component, level);
				}			
			}
				
			return true;
		}
		
		/// <summary>
		/// Level 0 is allowed on an unpurchased bow so that ReplayEquips can reset parts, and level
		/// 0 always passes the activation check because stored levels are never below 0.
		/// </summary>
		public bool EquipUpgrade(BowComponentCode component, int level) {
			if (!Active && level != 0) {
				string message = string.Format("Attempt to equip upgrade on bow({0}) which was not purchased", Name);
				Debug.LogError(message);
				
				return false;
			}
			
			if (!IsUpgradeActivated(component, level)) {
				string message = string.Format("Attempt to equip upgrade({0}, {1}, {2}) which was not activated", component.FriendlyName, level, Name);
				Debug.LogError(message);

				return false;
			}
			
			int currentLevel = currentEquippedLevel[component];
			if (currentLevel == level) {
				return true;
			}
			
			// Example: going from level 1 to 3 walks levels 2 and 3 and adds their deltas; going
			// from 3 to 1 walks levels 3 and 2 and subtracts their deltas, so the stats end up as
			// if only level 1 had been applied.
			int direction = 0;
			int startIndex = 0;
			int endIndex = 0; 
			if (currentLevel < level) {
				direction = 1;
				startIndex = currentLevel + 1;
				endIndex = level;
			} else {
				direction = -1;
				startIndex = currentLevel;
				endIndex = level + 1;
			}
			
			int currentIndex = startIndex;
			while(direction == 1 ? currentIndex <= endIndex : currentIndex >= endIndex) {
				// Level n sits at index n-1, matching GetUpgrade.
				BowComponentUpgrade upgrade = upgrades[component][currentIndex - 1];
				
				if (upgrade.PowerChanged) {
					power.Current += direction * upgrade.PowerDelta;
				}
				
				if (upgrade.StabilityChanged) {
					stability.Current += direction * upgrade.StabilityDelta;
				}
				
				if (upgrade.BowSightChanged) {
					// Sight pins and quiver capacity change through their own setters, which take
					// the new total rather than a delta.
					bowSight.UpgradePins(bowSight.Pins.Current + direction * upgrade.BowSightDelta);
				}
				
				if (upgrade.CapacityChanged) {
					quiver.UpgradeCapacity(quiver.Capacity.Current + direction * upgrade.CapacityDelta);
				}
				
				currentIndex += direction;
			}
			
			// Memory and the store are updated together, so the next launch replays this same
			// level.
			currentEquippedLevel[component] = level;
			SetLastEquippedLevel(component, level);
			
			return true;
		}
		
		/// <summary>
		/// Returns 0 when nothing was ever equipped for this part.
		/// </summary>
		public int GetLastEquippedLevel(BowComponentCode component) {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			if (store.HasKey(BuildKeyForComponentState(component, "equipped"))) {
				return store.GetInt(BuildKeyForComponentState(component, "equipped"), 0);
			}
			
			return 0; 
		}
		
		public int GetLastActivatedUpgrade(BowComponentCode component) {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			if (store.HasKey(BuildKeyForComponentState(component, "activated"))) {
				return store.GetInt(BuildKeyForComponentState(component, "activated"), 0);
			}
			
			return 0;
		}
		
		#endregion
		
		#region Helpers 
		
		public BowComponentUpgrade GetUpgrade(BowComponentCode component, int level) {
			return upgrades[component][level - 1];
		}
		
		public bool IsUpgradeEquipped(BowComponentCode component, int level) {
			// Compares against the stored level, not the in-memory one.
			return level == GetLastEquippedLevel(component);
		}
		
		public bool IsUpgradeActivated(BowComponentCode component, int level) {
			return level <= GetLastActivatedUpgrade(component);
		}
		
		public int GetMaxUpgradeLevel(BowComponentCode component) {
			return upgrades[component].Count;
		}
		
		public float GetBowUpgradePercentage() {
			// Example: 6 parts with 3 levels each give 18 upgrades, and 9 activated gives 50; a
			// bow with no upgrades at all gives 0/0, which is NaN.
			return ((float)GetTotalUnlockedUpgrades() / (float)GetTotalUpgrades()) * 100;
		}
		
		public override bool Equals(object obj)
		{
			if (ReferenceEquals (obj, null)) {
				return false;
			}
			
			Bow otherObject = obj as Bow;
			if (ReferenceEquals (otherObject, null)) {
				return false;
			}
	
			return Equals (otherObject);
		}
		
		/// <summary>
		/// Hashes the Id so that it agrees with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode ();
		}
		
		public bool Equals(Bow other)
		{
			// Bow does not overload ==, so this is a plain reference test against null.
			if(other == null)
				return false;
			
			return Id.Equals(other.Id);
		}
		
		#endregion
		
		#region Private methods
		
		private void Init (Hashtable bowData)
		{
			// The subscription ties this bow to every MissionStarted event; OnMissionStart filters
			// for the current loadout bow.
			Messenger.AddListener<Mission>("MissionStarted", OnMissionStart);
			
			Id = bowData["id"] as string;
			Name = bowData["name"] as string;
			RegionId = bowData["regionId"] as string;
			
			Hashtable costData = bowData["cost"] as Hashtable;
			Cost = Cynora.ProjectZ.Cost.CreateFromConfigData(costData);
			Purchaseable = new Purchaseable(bowData["purchaseable"] as Hashtable);
			
			ModelPath = bowData["modelPrefab"] as string;
			ModelImagePath = bowData["modelImagePath"] as string;

			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			// A bow that has never been used reports 1 here, the same value its first mission
			// start will store.
			UseCount = !store.HasKey(BuildKeyForWeaponUseCount()) ? 1 : store.GetInt (BuildKeyForWeaponUseCount(),0);

			LoadAttributes(bowData["attributes"] as Hashtable);
			LoadUpgrades(bowData["upgrades"] as Hashtable);
			
			// Registration, like the attribute and upgrade loading above it, comes before
			// ReplayEquips, because replaying checks Active and applies deltas onto the loaded
			// base stats.
			PurchaseableManager.Instance.RegisterPurchaseable(Purchaseable, Cost);
			ReplayEquips();
		}
		
		private void LoadAttributes(Hashtable attributes) {
			Hashtable power = attributes["power"] as Hashtable;
			Power = RangedType<int>.ExtractFromHashtable(power, 0, 0);
			
			Hashtable stability = attributes["stability"] as Hashtable;
			Stability = RangedType<float>.ExtractFromHashtable(stability, 0.0f, 100.0f);
			  
			Hashtable bowSight = attributes["bowSight"] as Hashtable;
			BowSight = new BowSight(bowSight);

			Hashtable quiver = attributes["quiver"] as Hashtable;
			Quiver = new Quiver(quiver);
		}
		
		private void LoadUpgrades(Hashtable upgradesData) {
			upgrades = new Dictionary<BowComponentCode, List<BowComponentUpgrade>>();
			
			// Every key must be a known part id, or GetComponent throws; parts missing from the
			// data get no list.
			foreach(DictionaryEntry item in upgradesData) {
				string componentId = item.Key as string;
				BowComponentCode component = BowComponentCode.GetComponent(componentId);
				
				List<BowComponentUpgrade> componentUpgrades = new List<BowComponentUpgrade>();
				foreach(Hashtable upgradeData in item.Value as ArrayList) {
					BowComponentUpgrade upgrade = new BowComponentUpgrade(upgradeData);
					componentUpgrades.Add(upgrade);
				}
				
				upgrades[component] = componentUpgrades;
			}
		}
		
		/// <summary>
		/// Sets every part to 0 first so that EquipUpgrade starts from the base stats and walks up
		/// to the stored level. A stored level above the activated one, or a nonzero level on an
		/// unpurchased bow, is refused with a logged error, and the part stays at 0.
		/// </summary>
		private void ReplayEquips() {
			foreach(BowComponentCode component in BowComponentCode.GetAllComponents()) {
				currentEquippedLevel[component] = 0;
			}
			
			foreach(KeyValuePair<BowComponentCode, List<BowComponentUpgrade>> entry in upgrades) {
				BowComponentCode upgradeComponent = entry.Key;				
				
				int equippedLevel = GetLastEquippedLevel(upgradeComponent);
				EquipUpgrade(upgradeComponent, equippedLevel);
			}
		}
		
		private void SetLastEquippedLevel(BowComponentCode component, int level) {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			
			store.SetInt(BuildKeyForComponentState(component, "equipped"), level);
			store.Save();
		}

		private void SetLastActivatedUpgrade(BowComponentCode component, int level) {
			IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
			
			store.SetInt(BuildKeyForComponentState(component, "activated"), level);
			store.Save();
		}

		private string BuildKeyForComponentState(BowComponentCode component, string state) {
			// Example: a bow with Id b1 and the grip part give the key b1_grip_equipped or
			// b1_grip_activated.
			return Id + "_" + component.Id + "_" + state;
		}

		private void OnMissionStart(Mission mission) {
			if(Loadout.Instance.CurrentBow != null && Loadout.Instance.CurrentBow.Id.Equals(Id))
			{
				IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
				// The first start with no stored key writes 1; after that each start stores the
				// previous value plus one.
				UseCount = !store.HasKey(BuildKeyForWeaponUseCount()) ? 1 : store.GetInt (BuildKeyForWeaponUseCount(),0) + 1;
				
	
				store.SetInt(BuildKeyForWeaponUseCount(), UseCount);
				store.Save();
			}
		}
		
		/// <summary>
		/// Sum of list lengths over every part code; like FullyUpgraded, this needs a list for each
		/// part.
		/// </summary>
		private int GetTotalUpgrades() {
			int totalUpgrades = 0;
			
			foreach(BowComponentCode code in BowComponentCode.GetAllComponents()) {
				totalUpgrades += GetMaxUpgradeLevel(code);
			}
			
			return totalUpgrades;
		}
		
		private int GetTotalUnlockedUpgrades() {
			int totalUnlockedUpgrades = 0;
			
			foreach(BowComponentCode code in BowComponentCode.GetAllComponents()) {
				totalUnlockedUpgrades += GetLastActivatedUpgrade(code);
			}
			
			return totalUnlockedUpgrades;
		}
		
		string BuildKeyForWeaponUseCount ()
		{
			// The Id is followed directly by "Weapon Count", with no separator.
			return Id + "Weapon Count";
		}
		
		#endregion
	}
}
