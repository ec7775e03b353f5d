/*
 * Base for humans that zombies can target: health drops on hits from live zombies, current
 * attackers are tracked, and the animator is switched off while any attacker remains. Messenger
 * handlers are added in OnEnable and removed in OnDisable, so they run only while the object is
 * enabled. Kill-cam and bullet-time events scale animator.speed by multiplying and dividing, and a
 * flag stops bullet time from being applied or removed twice.
 */
using UnityEngine;
using System.Collections.Generic;
using Cynora.Behaviours;

namespace Cynora.ProjectZ
{
	public abstract class AbstractHumanController : CharacterControllerBase, IZombieTargetable 
	{
		private const int DEFAULT_MAX_HEALTH = 3;

		private int health;
		protected HashSet<GameObject> attackers = new HashSet<GameObject>();

        private Callback<Mission> onQuestStarted;

		protected override void Awake()
		{
			base.Awake();

			// Goes through the virtual MaxHealth, so a subclass override sets the starting health.
			Health = MaxHealth;
			Targetable = true;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

            // The lambda is kept in a field so that OnDisable removes the same delegate instance;
            // a fresh lambda there would not match and the listener would stay.
            onQuestStarted = (Mission quest) => OnQuestStarted(quest);

			Messenger.AddListener<GameObject, ZombieType, ZombiePart>("ZombieDead", OnZombieDeath);
			Messenger.AddListener<Mission>("MissionStarted", onQuestStarted);
			Messenger.AddListener<KillCamOptions>("KillCamStart", OnKillCamStart);
			Messenger.AddListener<KillCamOptions>("KillCamEnd", OnKillCamEnd);
            Messenger.AddListener<BulletTimeConfig>("BulletTimeEnabled", OnBulletTimeEnabled);
            Messenger.AddListener<BulletTimeConfig>("BulletTimeDisabled", OnBulletTimeDisabled);
		}

		public virtual bool Alive
		{
			get
			{
				return health > 0;
			}
		}
		
		public virtual int Health
		{
			get {
				return health;
			}

			protected set {
				// Clamped at zero, so Alive turns false exactly when health reaches 0.
				health = Mathf.Max (value, 0);
			}
		}

		public virtual int MaxHealth
		{
			get { 
				return DEFAULT_MAX_HEALTH;
			}
		}
		
		public virtual bool Targetable
		{
			get;
			protected set;
		}

		public virtual GameObject TargetObject
		{
			get
			{
				return gameObject;
			}
		}

        protected virtual bool BulletTimeApplied
        {
            get;
            set;
        }
		
		#region zombie attack logic

		public virtual void Hit(GameObject attacker)
		{
			if (!Alive)
			{
				return;
			}

			ZombieLegacyController zombie = attacker.GetComponent<ZombieLegacyController>();

			// Only a live ZombieLegacyController does damage; any other attacker is ignored. With
			// 3 health, three such hits drop it to 0 and call Die.
			if (zombie != null && zombie.Alive)
			{
				Health -= 1;
				// Being a set, a zombie that hits many times is recorded once; it leaves only when
				// the ZombieDead event for it arrives.
				attackers.Add(attacker);

				if (Health == 0)
				{
					Die(attacker, TargetDeathReason.KilledByZombie);
				}
			}
		}

		public virtual void HitByArrow(GameObject arrow)
		{
			if (!Alive)
			{
				return;
			}

            // An arrow kills outright, whatever health remains.
            Die(arrow, TargetDeathReason.KilledByArrow);
		}
		
		protected virtual void Die(GameObject attacker, TargetDeathReason deathReason)
		{
			Health = 0;
			OnDeath(attacker, deathReason);
		}

		protected virtual void Update()
		{
			if (Paused)
			{
				return;
			}

			// Runs every unpaused frame, so the animator stays disabled until the last attacker is
			// removed on its death.
			if (attackers.Count > 0)
			{
				OnUnderZombieAttack();
			}
			else
			{
				OnZombieAttackDone();
			}
		}

		protected virtual void OnQuestStarted(Mission quest)
		{

		}
		
		protected virtual void OnDeath(GameObject attacker, TargetDeathReason deathReason)
		{
			//custom logic here
		}
		
		protected virtual void OnUnderZombieAttack()
		{
			animator.enabled = false;
		}
		
		protected virtual void OnZombieAttackDone()
		{
			animator.enabled = true;
		}
		
		private void OnKillCamStart(KillCamOptions options)
		{
            // Bullet time is removed first so that the two slow-downs don't stack. E.g. with speed
            // 1 and bullet factor 0.5, speed goes back to 1, then a kill-cam factor of 0.2 gives
            // 0.2, and KillCamEnd returns it to 1.
            BulletTimeManager bulletTimeManager = UnityPersistentSingleton<PowerupsManager>.Instance.BulletTimeManager;

            if (bulletTimeManager.IsBulletTimeEnabled)
            { 
                RemoveBulletTimeEffect(bulletTimeManager.BulletTimeConfig);
            }
            
            animator.speed *= options.slowDownFactor;
		}
		
		private void OnKillCamEnd(KillCamOptions options)
		{
			// The same factor must come from start and end, or the speed drifts away from its
			// earlier value.
			animator.speed /= options.slowDownFactor;
		}

        private void OnBulletTimeEnabled(BulletTimeConfig config)
        {
            ApplyBulletTimeEffect(config);
        }

        private void OnBulletTimeDisabled(BulletTimeConfig config)
        {
            RemoveBulletTimeEffect(config);
        }

        private void ApplyBulletTimeEffect(BulletTimeConfig config)
        {
            // The flag makes repeated enable events harmless, so the speed is multiplied only once
            // per activation.
            if (BulletTimeApplied)
            {
                return;
            }

            BulletTimeApplied = true;
            animator.speed *= config.SpeedFactor;
        }

        private void RemoveBulletTimeEffect(BulletTimeConfig config)
        {
            if (!BulletTimeApplied)
            {
                return;
            }

            BulletTimeApplied = false;
            // Dividing by the same SpeedFactor undoes the earlier multiply, restoring the speed as
            // it was.
            animator.speed /= config.SpeedFactor;
        }

		protected void OnZombieDeath(GameObject zombieObj, ZombieType zombieType, ZombiePart zombiePart)
		{
			attackers.Remove(zombieObj);
		}
		
		#endregion

		protected override void OnDisable()
		{
			Messenger.RemoveListener<GameObject, ZombieType, ZombiePart>("ZombieDead", OnZombieDeath);
			Messenger.RemoveListener<Mission>("MissionStarted", onQuestStarted);
			Messenger.RemoveListener<KillCamOptions>("KillCamStart", OnKillCamStart);
			Messenger.RemoveListener<KillCamOptions>("KillCamEnd", OnKillCamEnd);
            Messenger.RemoveListener<BulletTimeConfig>("BulletTimeEnabled", OnBulletTimeEnabled);
            Messenger.RemoveListener<BulletTimeConfig>("BulletTimeDisabled", OnBulletTimeDisabled);

			base.OnDisable();
		}

		protected virtual void OnDestroy()
		{
			attackers.Clear();
			// After this the set is null, so no hit or ZombieDead event may reach this object
			// anymore.
			attackers = null;
		}
	}
}
