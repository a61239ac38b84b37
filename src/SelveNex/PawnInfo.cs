/*
 * Holds one battle pawn's combat stats and status state, and works out dodging, damage, healing
 * and timed effects against it. Initialize loads stats, type defences, immunities and a hit-chance
 * table from the Entities and BattleConstants tables, and SetLevel then derives health from those
 * values. An attack runs TryDodge, which may set a dodge flag, and then TryHurt, which reads that
 * flag and either shows a miss or computes damage and queues a status effect for EndOfTurn to
 * apply. Bunk effects, resistances and item effects each live in a list with a matching bit mask
 * that the Check methods read. StartNewTurn ticks their durations and deals Overheat and Shocked
 * damage, while StartBattle, EndBattle and RemoveAllEffects reset the per-battle state.
 */
namespace Sellaren.SelveNex
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using DG.Tweening;
	using Google2u;
	using UnityEngine;
	using UnityEngine.Serialization;


	public class PawnInfo : BaseObject
	{
		/// <summary>
		/// Key into the Entities table, read by Initialize. Awake logs a message when it is empty,
		/// because Initialize cannot find a row without it.
		/// </summary>
		[SerializeField]
		protected string m_ID;
		[Tooltip("Used for specific elemental versions, where each type has a different attack type.")]
		[SerializeField]
		public AttackType elementalAttackType;


		[SerializeField]
		protected bool m_canBlock;


		/// <summary>
		/// When false, TryDodge returns false before any roll, so every attack lands.
		/// </summary>
		[SerializeField]
		protected bool m_canDodge = true;


		[SerializeField]
		protected bool m_canFlee;


		[SerializeField]
		protected bool m_canUseItems;


		[FormerlySerializedAs("m_neck")]
		[SerializeField]
		internal Transform neck;


		[FormerlySerializedAs("m_shieldOrbAnchor")]
		[SerializeField]
		internal Transform shieldOrbAnchor;


		[SerializeField]
		Transform m_fist;


		[SerializeField]
		Transform m_lookAtCameraPosition;


		/// <summary>
		/// Used for the collider centre (half of it above the pawn's origin) in DoUpdate, EndBattle
		/// and ResetHandlers.
		/// </summary>
		[SerializeField]
		protected float m_height = 2f;


		[SerializeField]
		protected float m_width = 1f;


		/// <summary>
		/// Passed to the shield orb when it is created and applied again on every DoUpdate.
		/// </summary>
		[SerializeField]
		protected float m_shieldScale = 1f;


		[SerializeField]
		int m_battleCount = 1;

		/// <summary>
		/// Upper bound of the random extra fraction that TryHurt adds to attack power. For example,
		/// 0.2 adds between 0% and 20%, depending on the roll.
		/// </summary>
		float m_randomDamageModifier;

		/// <summary>
		/// StartBattle refills health to full only for pawns where this is false.
		/// </summary>
		protected bool m_isHero = true;
		protected string m_charNameTID;
		protected string m_charTipTID;
		protected string m_charGroupTID;
		protected float m_strength;
		protected int m_level;

		/// <summary>
		/// Base per-attack-type defences loaded by Initialize. The overrides list below holds
		/// item-granted defences, and GetEffectDefenceType checks it first.
		/// </summary>
		protected List<MagicDefenceStats> m_defenceModifiers = new List<MagicDefenceStats>(9);
		protected List<MagicDefenceStats> m_defenceModifiersOverrides = new List<MagicDefenceStats>(9);

		protected int m_baseHP;
		protected int m_hearts;

		/// <summary>
		/// Sum of the strengths of active agility item effects. It is subtracted from the
		/// defender's side of every hit roll, and StartBattle resets it to zero.
		/// </summary>
		int m_extraAgility;

		/// <summary>
		/// Set from the entity row in Initialize, and also read by subclasses and other battle code
		/// in the same assembly.
		/// </summary>
		internal int m_agility;
		internal int m_accuracy;

		int m_defence;
		int m_magicDefence;

		float m_speed;

		/// <summary>
		/// Bunk effects, resistances and item effects each pair with a mask below. The lists carry
		/// durations and instigators, while the masks give constant-time checks.
		/// </summary>
		protected List<BunkEffectModifier> m_bunkEffects = new List<BunkEffectModifier>();
		List<StatsModifier> m_bunkEffectResistances = new List<StatsModifier>();
		List<ItemEffect> m_itemEffects = new List<ItemEffect>();
		bool m_usedAction;

		/// <summary>
		/// Hit-chance table with 21 entries, indexed by the attacker's accuracy minus this pawn's
		/// agility and clamped to the last entry. Initialize fills it as fractions from 0 to 1.
		/// </summary>
		List<float> m_chanceToHit = new List<float>(21);

		internal IBattlePawn m_owner;

		/// <summary>
		/// A bit is set while at least one matching entry is in the list. Removers clear bits with
		/// x ^= (x &amp; type), which clears only the bits present in both values.
		/// </summary>
		BunkEffectType m_bunkEffectsMask;
		BunkEffectType m_bunkEffectResistancesMask;
		ItemEffectType m_itemEffectsMask;
		/// <summary>
		/// Holds the AntiSkronk effect after RemoveItemEffects removes it, so
		/// CheckItemEffect(AntiSkronk) stays true until AntiSkronk() uses it or StartBattle clears
		/// it.
		/// </summary>
		ItemEffect m_antiSkronkItem;
		/// <summary>
		/// Bunk effects this pawn ignores. EndOfTurn checks them before applying a queued effect.
		/// </summary>
		BunkEffectType m_imunities;

		/// <summary>
		/// Set by TryDodge and read by the next TryHurt, which shows a miss instead of dealing
		/// damage and then clears it. StartNewTurn also clears it.
		/// </summary>
		protected bool m_dodgeNextAttack = false;

		/// <summary>
		/// Final damage scale applied late in TryHurt, after blocking, Flumped and decoy reduction.
		/// </summary>
		float m_damageMultiplier = 1f;

		/// <summary>
		/// Duration in turns given to new bunk effects, and also used to refresh an effect that is
		/// already active.
		/// </summary>
		int m_maxBunkEffectDuration = 3;

		/// <summary>
		/// Sum of strength × 0.1 over active SpeedBoost items, added to base speed. For example, a
		/// strength-3 item adds 0.3.
		/// </summary>
		float m_speedBoost;

		/// <summary>
		/// These constants come from BattleConstants in Initialize: damage multipliers for status
		/// effects and the flat speed used while frozen.
		/// </summary>
		float m_flumpedDamageMultiplier;
		float m_electroDamage;
		float m_pooBrainDamageMultiplier;
		float m_overheatDamage;
		float m_freezeSpeed;

		protected Vector3 m_position = Vector3.zero;

		ShieldOrbVFX m_shieldOrbVfx;

		[SerializeField]
		CapsuleCollider m_collider;

		/// <summary>
		/// Only stored and exposed through skipTurn. Nothing else in this class reads it.
		/// </summary>
		bool m_skipTurn;
		/// <summary>
		/// At most one bunk effect waits here. TryApplyBunkEffect refuses new ones while it is set,
		/// and EndOfTurn applies it and then clears it.
		/// </summary>
		protected BunkEffectType m_bunkEffectToApplyAtEndOfTurn;

		/// <summary>
		/// Recorded by TryHurt only when damage is above zero. EndOfAttack shows a type popup from
		/// it and then resets it.
		/// </summary>
		DamageType m_lastDamageType;
		AttackType m_lastAttackType;

		/// <summary>
		/// Set through slowDown. While true, speed returns the frozen speed just as Freeze does.
		/// </summary>
		bool m_slowedDown;

		protected int m_attackGemType = -1; //-1 = no attack gem, 66, 67, 68, 69, 70, 71 = flames, ice, electro, jinx, righteousness, speedy, respectively
		protected ATVFXObject m_attackGemVFX;
		public float healthBarSize = 1;
		public Vector2 healthBarOffset = new Vector2(0f, 0.2f);

		public event BunkEffectsChangedHandler OnBunkEffectsChanged;
		public event StatEffectChangeHandler OnStatEffectChanged;
		public event BunkEffectsRemoved OnBunkEffectsRemoved;

		/// <summary>
		/// Pawn credited for the queued end-of-turn effect. It becomes the instigator of the
		/// applied BunkEffectModifier, whose Overheat or Shocked damage is attributed to that pawn.
		/// </summary>
		IBattlePawn m_bunkEffectInstigator;


		public string ID => m_ID;


		public string charNameTextID => m_charNameTID;


		public string charTipTextID => m_charTipTID;


		public string charGroupID => m_charGroupTID;


		public int level => m_level;


		public virtual float currentStrength => m_strength;


		public int battleCount => m_battleCount;


		/// <summary>
		/// Dead means health is zero or less. Hurt clamps health at 0, so a pawn dies once damage
		/// reaches its remaining health.
		/// </summary>
		public bool isAlive => currentHealth > 0f;


		/// <summary>
		/// While Freeze is active or slowDown is set, the constant freeze speed replaces the whole
		/// value, so any speed boost is ignored. Otherwise the value is base speed plus boost.
		/// </summary>
		public float speed => CheckBunkEffect(BunkEffectType.Freeze) || m_slowedDown ? m_freezeSpeed : m_speed + m_speedBoost;


		public virtual bool isSuperAbilityReady => false;


		public virtual bool usingSuperAbility => false;


		public virtual float superAbilityProgress => 0f;




		public List<BunkEffectModifier> currentBunkEffects => m_bunkEffects;


		public bool canBlock => m_canBlock;


		public bool canFlee => m_canFlee;


		public bool canUseItems { get => m_canUseItems; set => m_canUseItems = value; }


		public float height => m_height;


		public float width => m_width;



		public Vector3 position => m_position;


		public virtual float defenceStrength => 0.5f;


		public virtual float fullBlockChance => 0f;


		public bool skipTurn { get => m_skipTurn; set => m_skipTurn = value; }


		public virtual float attackPower => 0f;


		/// <summary>
		/// Boggled forces accuracy to 0. In the hit roll this lowers the difference and usually
		/// drops the index to 0.
		/// </summary>
		public virtual int accuracy => CheckBunkEffect(BunkEffectType.Boggled) ? 0 : m_accuracy;


		public Transform lookAt => m_lookAtCameraPosition;


		public int totalHearts => m_totalHearts;


		/// <summary>
		/// Rounds up, so any partial heart counts. For example, 50 of 120 health with 4 hearts
		/// gives 0.4167 × 4 = 1.67, which becomes 2.
		/// </summary>
		public int heartsLeft => Mathf.CeilToInt(currentHealthPrcnt * m_totalHearts);


		public float currentHealthPrcnt => currentHealth / maxHealth;


		/// <summary>
		/// Fraction of the current partial heart still filled. With 30 per heart, max 120 and
		/// current 100: lost 20, 20 % 30 = 20, and (30 − 20) / 30 = 0.33. At full health it is 1.
		/// </summary>
		public float healthRemainder => (m_battleHealthPerHeart - (maxHealth - currentHealth) % m_battleHealthPerHeart) / m_battleHealthPerHeart;


		public float battleHealthPerHeart => m_battleHealthPerHeart;


		public virtual bool isBodyPart => false;


		public float damageMultiplier { set => m_damageMultiplier = value; }


		/// <summary>
		/// Health lost, rounded to the nearest whole number because health is stored as a float.
		/// </summary>
		public int lostHealth => Mathf.RoundToInt(maxHealth - currentHealth);


		public bool slowDown { set => m_slowedDown = value; }


		public float reviveAfterBattleHealthPercentage => m_reviveAfterBattleHealthPercentage;

		/// <summary>
		/// Falls back to the name alone if reading the owning scene's name throws.
		/// </summary>
		string ObjectInformation {
			get {
				try
				{
					return "\"" + this.name + "\" in \"" + this.gameObject.scene.name + "\"";
				}
				catch
				{
					return "\"" + this.name + "\"";
				}
			}
		}

		/// <summary>
		/// Set by SetLevel as max health divided by health per heart, rounded up.
		/// </summary>
		protected int m_totalHearts;
		protected float m_healthPerHeart;
		protected float m_battleHealthPerHeart;
		/// <summary>
		/// Current and max health are floats. Hurt clamps current health at 0, and Heal caps it at
		/// the max.
		/// </summary>
		[FormerlySerializedAs("m_currentHealth")]
		internal float currentHealth;
		[FormerlySerializedAs("m_maxHealth")]
		internal float maxHealth;
		float m_reviveAfterBattleHealthPercentage;

		static Dictionary<string, DefenceType> m_defenceTypeMap;
		/// <summary>
		/// Lazily builds a static map from enum names to DefenceType values on first use. A string
		/// that is not an enum name makes the dictionary indexer throw KeyNotFoundException.
		/// </summary>
		static DefenceType GetDefenceType(string defenceTypeStr)
		{
			if (m_defenceTypeMap == null)
			{
				DefenceType[] defenceTypes = (DefenceType[])System.Enum.GetValues(typeof(DefenceType));
				int defenceTypesCount = defenceTypes.Length;
				m_defenceTypeMap = new Dictionary<string, DefenceType>(defenceTypesCount);
				for (int i = 0; i < defenceTypesCount; ++i)
				{
					m_defenceTypeMap.Add(defenceTypes[i].ToString(), defenceTypes[i]);
				}
			}
			return m_defenceTypeMap[defenceTypeStr];
		}

		static Dictionary<string, BunkEffectType> m_bunkEffectTypeMap;
		/// <summary>
		/// Same lazy name-to-value map as GetDefenceType, for BunkEffectType. Initialize uses it to
		/// turn the entity's Immune strings into mask bits.
		/// </summary>
		public static BunkEffectType GetBunkEffectType(string bunkEffectTypeStr)
		{
			if (m_bunkEffectTypeMap == null)
			{
				BunkEffectType[] bunkEffectTypes = (BunkEffectType[])System.Enum.GetValues(typeof(BunkEffectType));
				int bunkEffectTypesCount = bunkEffectTypes.Length;
				m_bunkEffectTypeMap = new Dictionary<string, BunkEffectType>(bunkEffectTypesCount);
				for (int i = 0; i < bunkEffectTypesCount; ++i)
				{
					m_bunkEffectTypeMap.Add(bunkEffectTypes[i].ToString(), bunkEffectTypes[i]);
				}
			}
			return m_bunkEffectTypeMap[bunkEffectTypeStr];
		}

		/// <summary>
		/// The setter ignores the assigned value: any assignment, even false, spends the action.
		/// Only Initialize, StartNewTurn and StartBattle clear the flag.
		/// </summary>
		public bool usedAction {
			get
			{
				return m_usedAction;
			}
			set
			{
				// DoubleTurn alternates its strength on each assignment. If the effect starts at
				// strength 1, the first action sets it to 0 and leaves the turn open, and the
				// second sets it back to 1 and ends it. If it starts at 0, the first action ends
				// the turn.
				if (CheckItemEffect(ItemEffectType.DoubleTurn))
				{
					for (int i = 0; i < m_itemEffects.Count; ++i)
					{
						if (m_itemEffects[i].itemEffectType == ItemEffectType.DoubleTurn)
						{
							if (m_itemEffects[i].strength == 1)
							{
								m_itemEffects[i].strength = 0;
							}
							else
							{
								m_itemEffects[i].strength = 1;
								m_usedAction = true;
							}
							break;
						}
					}
				}
				else
				{
					m_usedAction = true;

					// Each action spent while JamesBaxter is active asks the battle controller for
					// an ally to inspire and gives that ally a one-turn Inspiratopn effect.
					if (CheckItemEffect(ItemEffectType.JamesBaxter))
					{
						var pawn = SelveNexGame.ATInstance.battleController.InspireAlly(m_owner);

						if (pawn != null)
						{
							pawn.info.ApplyItemEffect(m_owner, ItemEffectType.Inspiratopn, 1, 0);
						}
					}
				}
			}
		}


		/// <summary>
		/// Creates the orb object the first time it is read, anchored at shieldOrbAnchor or, if
		/// that is not set, at the neck. DoUpdate reads it every frame, so the orb exists as soon
		/// as updates run.
		/// </summary>
		public ShieldOrbVFX shieldOrb
		{
			get
			{
				if (m_shieldOrbVfx == null)
				{
					var go = new GameObject("Shield Orb");
					m_shieldOrbVfx = go.AddComponent<ShieldOrbVFX>();
					m_shieldOrbVfx.Init(shieldOrbAnchor == null ? neck : shieldOrbAnchor, m_shieldScale);
				}

				return m_shieldOrbVfx;
			}
		}


		protected override void Awake()
		{
			base.Awake();

			if (string.IsNullOrEmpty(m_ID))
			{
				Debug.Log("ID configuration failed in editor and therefore will cause issues in the build.");
			}
		}


		public override void DoUpdate()
		{
			// Disabled pawns, for example after EndBattle, skip position and collider tracking but
			// still set the orb scale below.
			if (enabled)
			{
				if (neck)
				{
					// Uses the neck's horizontal position with the pawn's own height, giving a
					// ground-level point that follows the body.
					m_position = neck.position;
					m_position.y = this.transform.position.y;
				}

				if (m_collider)
				{
					// Moves the collider to the owner's logical position, taken relative to its
					// GameObject and raised by half the height, then converts that offset into the
					// collider's local space.
					m_collider.center = m_collider.transform.InverseTransformVector(m_owner.pos - m_owner.go.transform.position + Vector3.up * (m_height * 0.5f));
				}
			}

			shieldOrb.scale = m_shieldScale;
		}


		public bool CheckBunkEffect(BunkEffectType type)
		{
			return (m_bunkEffectsMask & type) > 0;
		}


		public bool CheckResistance(BunkEffectType type)
		{
			return (m_bunkEffectResistancesMask & type) > 0;
		}


		public bool CheckItemEffect(ItemEffectType type)
		{
			// An AntiSkronk effect that has already been removed still counts while it is held in
			// m_antiSkronkItem.
			if (type == ItemEffectType.AntiSkronk && m_antiSkronkItem != null)
			{
				return true;
			}

			return (m_itemEffectsMask & type) > 0;
		}


		public bool CheckImunity(BunkEffectType type)
		{
			return (m_imunities & type) > 0;
		}


		public void AddImunity(BunkEffectType type)
		{
			m_imunities |= type;
		}


		public void RemoveImunity(BunkEffectType type)
		{
			// Clears only the bits of type that are currently set, leaving the other immunities
			// untouched.
			m_imunities ^= (m_imunities & type);
		}


		void InitializeDefenceModifier(AttackType attackType, string defenceType)
		{
			// "Normal" and names without a BattleConstants row add no entry. For that attack type,
			// GetEffectDefenceType then finds nothing, and the modifier stays 0.
			if (defenceType != "Normal" && BattleConstants.Instance.HasRow(defenceType))
			{
				BattleConstantsRow consts = BattleConstants.Instance.GetRow(defenceType);
				DefenceType type = GetDefenceType(defenceType);
				m_defenceModifiers.Add(new MagicDefenceStats(attackType, type, consts.value));
			}
		}


		/// <summary>
		/// Requires Initialize first, because it uses m_baseHP, m_hearts and m_healthPerHeart.
		/// Example: base HP 2, level 3, 4 segments per heart and 5 hearts give 2×3×4×5 = 120 max
		/// health, which with 30 per heart gives 4 total hearts.
		/// </summary>
		public virtual void SetLevel(int level)
		{
			BattleConstants consts = BattleConstants.Instance;
			BattleConstantsRow segmentsPerHeart = consts.GetRow(BattleConstants.rowIds.SegmentsPerHeart);
			m_level = level;
			int healthPerSegment = (int)segmentsPerHeart.value;
			maxHealth = m_baseHP * m_level * healthPerSegment * m_hearts;
			// Resets current health to full, so calling this mid-battle heals the pawn.
			currentHealth = maxHealth;
			m_totalHearts = Mathf.CeilToInt(currentHealth / m_healthPerHeart);
		}


		public virtual void Initialize(IBattlePawn owner)
		{
			m_owner = owner;

			Entities entities = Entities.Instance;
			EntitiesRow entity = entities.GetRow(m_ID);

			m_strength = entity.strength;
			m_level = entity.level;
			m_baseHP = entity.HP;
			m_hearts = entity.Hearts;
			m_agility = entity.Agility;
			m_accuracy = entity.Accuracy;
			m_defence = entity.Defence;
			m_magicDefence = entity.MagicDefence;
			m_speed = entity.Speed;

			// Builds new lists instead of clearing the old ones, so any item-granted overrides
			// from before are discarded.
			m_defenceModifiers = new List<MagicDefenceStats>(9);
			m_defenceModifiersOverrides = new List<MagicDefenceStats>(9);

			InitializeDefenceModifier(AttackType.Physical, entity.Technical_Physical);
			InitializeDefenceModifier(AttackType.Ice, entity.Technical_Ice);
			InitializeDefenceModifier(AttackType.Flames, entity.Technical_Flames);
			InitializeDefenceModifier(AttackType.Electro, entity.Technical_Electro);
			InitializeDefenceModifier(AttackType.Speedy, entity.Technical_Speedy);
			InitializeDefenceModifier(AttackType.Righteousness, entity.Technical_Righteousness);
			InitializeDefenceModifier(AttackType.Jinx, entity.Technical_Jinx);
			InitializeDefenceModifier(AttackType.Support, entity.Technical_Support);
			InitializeDefenceModifier(AttackType.Ultimate, entity.Technical_Ultimate);

			// Must run before SetLevel, because it sets the per-heart health that SetLevel divides
			// by.
			m_usedAction = false;

			if (m_owner.battleActions != null)
			{
				m_owner.battleActions.Initialize(owner);
			}

			BattleConstants consts = BattleConstants.Instance;
			m_electroDamage = consts.GetRow(BattleConstants.rowIds.ShockedAttackModifier).value;
			m_flumpedDamageMultiplier = consts.GetRow(BattleConstants.rowIds.FlumpedDamageMultiplier).value;
			m_pooBrainDamageMultiplier = consts.GetRow(BattleConstants.rowIds.PooBrainAttackModifier).value;
			m_overheatDamage = consts.GetRow(BattleConstants.rowIds.OverheatAttackModifier).value;
			m_freezeSpeed = consts.GetRow(BattleConstants.rowIds.FreezedSpeedModifier).value;
			// Truncated to an integer before it is stored in the float field.
			m_healthPerHeart = (int) consts.GetRow(BattleConstants.rowIds.HealthPerHeart).value;
			m_randomDamageModifier = consts.GetRow(BattleConstants.rowIds.RandomDamageModifier).value;
			m_reviveAfterBattleHealthPercentage = consts.GetRow(BattleConstants.rowIds.ReviveAfterBattleHealth).value;

			// Rebuilt from the entity's Immune name list. Each name must match a BunkEffectType
			// name, or GetBunkEffectType throws.
			m_imunities = 0;
			List<string> imunities = entity.Immune;
			for (int i = 0, count = imunities.Count; i < count; ++i)
			{
				m_imunities |= GetBunkEffectType(imunities[i]);
			}

			m_chanceToHit = new List<float>(21);
			// Reads 21 consecutive constant rows, ids 7 through 27, as percentages and scales them
			// by 0.01 into probabilities for the hit table.
			for (int i = 7; i <= 27; ++i)
			{
				m_chanceToHit.Add(consts.GetRow((BattleConstants.rowIds)i).value * 0.01f);
			}
		}


		/// <summary>
		/// Returns a damage factor, not a defence value. Example: defence 50 gives (250 − 50) / 250
		/// = 0.8. Any defence of 250 or more is floored at 0.01, so some damage always gets
		/// through.
		/// </summary>
		public float GetDefence(bool melee)
		{
			int def = 0;
			if (melee)
			{
				def = m_defence;
			}
			else
			{
				def = m_magicDefence;
			}

			return Mathf.Max((250f - def) / 250f, 0.01f);
		}

		/// <summary>
		/// Returns only the damage label, using a modifier of zero. When no entry matches the
		/// attack type, the result is DamageType.None.
		/// </summary>
		public DamageType GetRawEffectDefenceType(AttackType attackType)
		{
			float attackModifier = 0f;
			DamageType damageType = DamageType.None;
			GetEffectDefenceType(attackType, ref damageType, ref attackModifier);

			return damageType;
		}

		/// <summary>
		/// Returns whether any entry matched. The first matching override wins, and base modifiers
		/// are consulted only while the modifier is still 0, so an override whose modifier is 0
		/// falls through to the base entry.
		/// </summary>
		public bool GetEffectDefenceType(AttackType attackType, ref DamageType damageType, ref float attackModifier)
		{
			DefenceType defenceType = DefenceType.VeryStrong;
			bool found = false;

			//check overrides first
			for (int i = 0; i < m_defenceModifiersOverrides.Count; ++i)
			{
				if (m_defenceModifiersOverrides[i].attackType == attackType)
				{
					attackModifier = m_defenceModifiersOverrides[i].attackModifier;
					defenceType = m_defenceModifiersOverrides[i].defenceType;
					found = true;
					break;
				}
			}

			if (attackModifier == 0)
			{
				for (int i = 0; i < m_defenceModifiers.Count; ++i)
				{
					if (m_defenceModifiers[i].attackType == attackType)
					{
						attackModifier = m_defenceModifiers[i].attackModifier;
						defenceType = m_defenceModifiers[i].defenceType;
						found = true;
						break;
					}
				}
			}

			if (found)
			{
				// Maps defence to a damage label: weaker defence gives stronger damage.
				// ExtremlyWeak gives Critical, VeryWeak and Weak give Strong, SomeEffect gives
				// Normal, Strong gives Weak and VeryStrong gives VeryWeak. damageType is left
				// unchanged when nothing matched.
				switch (defenceType)
				{
					case DefenceType.ExtremlyWeak:
						damageType = DamageType.Critical;
						break;
					case DefenceType.VeryWeak:
					case DefenceType.Weak:
						damageType = DamageType.Strong;
						break;
					case DefenceType.SomeEffect:
						damageType = DamageType.Normal;
						break;
					case DefenceType.Strong:
						damageType = DamageType.Weak;
						break;
					case DefenceType.VeryStrong:
						damageType = DamageType.VeryWeak;
						break;
				}
			}
			return found;
		}


		/// <summary>
		/// Returns the type bonus as an amount to add, not a multiplier. For example, power 100
		/// with modifier 0.5 gives 50, which TryHurt adds to reach 150. A negative modifier would
		/// lower the total.
		/// </summary>
		public int GetEffectDefence(AttackType attackType, float attackPower, ref DamageType damageType)
		{
			float attackModifier = 0f;
			GetEffectDefenceType(attackType, ref damageType, ref attackModifier);

			return Mathf.FloorToInt(attackPower * attackModifier);
		}


		/// <summary>
		/// Call before TryHurt, which reads the flag set here. Charging, blocking, a decoy in
		/// front, Sleepy, FlipOut, Freeze or active Reverso each rule out a dodge.
		/// </summary>
		public virtual bool TryDodge(AbilityAction ability)
		{
			if (!m_canDodge 
				|| m_owner.bsm.isCharging 
				|| m_owner.bsm.isBlocking
				|| m_owner.battlePosition.decoy != null)
				return false;

			if (CheckBunkEffect(BunkEffectType.Sleepy | BunkEffectType.FlipOut | BunkEffectType.Freeze) 
				|| CheckReversoDust(ability.owner.info, this))
			{
				return false;
			}

			// A non-negative dodgeChance forces the outcome: any value above 0 means dodge, and 0
			// means hit. It is reset to −1 below, so later calls use the roll.
			if (ability.dodgeChance >= 0)
			{
				m_dodgeNextAttack = ability.dodgeChance > 0f;
			}
			else
			{
				int diff = ability.owner.info.accuracy - m_agility - m_extraAgility;
				// Example: accuracy 10 against agility 7 gives index 3. A difference of 0 gives
				// index 1, the same as a difference of 1. A negative difference gives 0, and
				// anything above 20 is clamped to 20.
				int index = Mathf.Min(diff > 0 ? diff : (diff == 0 ? 1 : 0), m_chanceToHit.Count - 1);
				// The attack is dodged when the roll exceeds the table's hit probability.
				m_dodgeNextAttack = SelveNexGame.ATInstance.random.value > m_chanceToHit[index];
			}

			ability.dodgeChance = -1f;

			if (m_dodgeNextAttack)
			{
				m_owner.bsm.Dodge();
			}

			return m_dodgeNextAttack;
		}


		/// <summary>
		/// Same roll as TryDodge without the preconditions or side effects. It only reports whether
		/// a ranged attack should miss.
		/// </summary>
		public bool ShouldMissRangedAttack(AbilityAction ability)
		{
			int diff = ability.owner.info.accuracy - m_agility - m_extraAgility;
			int index = Mathf.Min(diff > 0 ? diff : (diff == 0 ? 1 : 0), m_chanceToHit.Count - 1);
			return SelveNexGame.ATInstance.random.value > m_chanceToHit[index];
		}

		/// <summary>
		/// Returns DamageType.None on a dodge. Otherwise it runs a fixed pipeline: strength ×
		/// ability power, PooBrain, type bonus, random bonus, defence factor, action buff, block,
		/// Flumped, decoy share, damage multiplier, weapon, and finally either healing under
		/// Reverso or damage.
		/// </summary>
		public virtual DamageType TryHurt(AbilityAction ability)
		{
			var attackDamageType = DamageType.None;
			SelveNexGame game = SelveNexGame.ATInstance;


			if (!m_dodgeNextAttack)
			{
				int damage = 0;
				bool isJakeDecoy = false;
				JakePawnInfo jakePawnInfo = null;
				// When a player pawn has a decoy in its battle position, the type bonus, Flumped
				// check, decoy share, damage or healing all go to the party's jake info, and
				// blocking is ignored.
				if (m_owner.team == Team.Player)
				{
					isJakeDecoy = m_owner.battlePosition.decoy != null;
					if (isJakeDecoy)
					{
						jakePawnInfo = game.party.jake.info as JakePawnInfo;
					}
				}

				bool fullyBlocked = false;

				// The full-block roll happens before damage is computed. It only zeroes damage
				// later, on the normal hurt branch, and also skips queuing a bunk effect.
				if (!isJakeDecoy 
					&& m_owner.bsm != null
					&& m_owner.bsm.isBlocking 
					&& fullBlockChance > 0f)
				{
					var chance = game.random.value;
					if (chance < fullBlockChance)
					{
						fullyBlocked = true;
					}
				}

				// Example: ability power 2 and attacker strength 10 give 20. With a type modifier
				// of 0.5 this becomes 30, a random roll adding 10% makes 33, and defence factor
				// 0.8 gives ceil(26.4) = 27.
				float attackPower = ability.abilityPower * ability.owner.info.currentStrength;

				if (ability.owner.info.CheckBunkEffect(BunkEffectType.PooBrain))
					attackPower *= m_pooBrainDamageMultiplier;

				attackDamageType = DamageType.Normal;

				if (isJakeDecoy)
				{
					attackPower += jakePawnInfo.GetEffectDefence(ability.type, attackPower, ref attackDamageType);
				}
				else
				{
					attackPower += GetEffectDefence(ability.type, attackPower, ref attackDamageType);
				}

				float randomModifier = SelveNexGame.ATInstance.random.value * m_randomDamageModifier;
				attackPower += attackPower * randomModifier;

				damage = Mathf.CeilToInt(attackPower * GetDefence(ability.isMelee));

				// A basic attack with BasicAttackBuff, or a special attack with SpecialAttackBuff,
				// multiplies damage by 2.5 and rounds up. For example, 27 becomes 68.
				if (ability.actionType == BattleActionType.BasicAbility && ability.owner.info.CheckItemEffect(ItemEffectType.BasicAttackBuff))
				{
					damage = Mathf.CeilToInt(damage * 2.5f);                    
				}
				else if (ability.actionType == BattleActionType.SpecialAbility && ability.owner.info.CheckItemEffect(ItemEffectType.SpecialAttackBuff))
				{
					damage = Mathf.CeilToInt(damage * 2.5f);
				}

				if (!isJakeDecoy && m_owner.bsm != null && m_owner.bsm.isBlocking)
				{
					// With the default defenceStrength of 0.5, a block halves damage, rounding
					// down.
					damage = Mathf.FloorToInt(damage * (1 - defenceStrength));


				}

				if ((!isJakeDecoy && CheckBunkEffect(BunkEffectType.Flumped))
					|| isJakeDecoy && jakePawnInfo.CheckBunkEffect(BunkEffectType.Flumped))
				{
					// Flumped adds the configured fraction of the current damage on top of it.
					damage += Mathf.FloorToInt(damage * m_flumpedDamageMultiplier);
				}

				if (isJakeDecoy)
				{
					damage -= Mathf.FloorToInt(damage * jakePawnInfo.decoyBlockPercentage);
				}

				damage = Mathf.FloorToInt(damage * m_damageMultiplier);

				if (ability.weapon)
				{
					damage = Mathf.FloorToInt(damage * ability.weapon.damageMultiplier);
				}

				// Reverso on either side turns the computed damage into healing. No bunk effect is
				// queued and the last damage type is not recorded.
				if (CheckReversoDust(ability.owner.info, this))
				{
					if (isJakeDecoy)
					{
						jakePawnInfo.Heal(ability.owner, damage, false);
					}
					else
					{
						Heal(ability.owner, damage, false);
					}
				}
				else if (isJakeDecoy)
				{
					jakePawnInfo.Hurt(ability.owner, damage, attackDamageType);
				}
				else
				{
					if (fullyBlocked)
					{
						damage = 0;
					}
					Hurt(ability.owner, damage, attackDamageType);

					if (damage > 0)
					{
						m_lastDamageType = attackDamageType;
						m_lastAttackType = ability.type;
					}

					// A bunk effect is rolled only if the target survived and the hit was not
					// fully blocked. It is queued for EndOfTurn, not applied now.
					if (!fullyBlocked && isAlive)
					{
						TryApplyBunkEffect(ability);
					}
				}
			}
			else
			{
				// Popup types depend on the dodger's team. Afterwards the dodge flag is cleared,
				// so it affects only one attack.
				if (m_owner.team == Team.Enemy)
				{
					CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.Miss, 0);
				}
				else
				{
					CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.MissEnemy, 0);
				}

				m_dodgeNextAttack = false;
			}
			return attackDamageType;
		}


		public void Kill()
		{
			// Deals damage equal to the remaining health, rounded up, with no instigator, so the
			// normal death handling in Hurt runs.
			Hurt(null, Mathf.CeilToInt(currentHealth), DamageType.Normal);
		}


		protected virtual void Hurt(IBattlePawn instigator, int damage, DamageType damageType = DamageType.Normal)
		{
			int finalDamage = damage;
			bool powerUp = false;

			if (damage > 0)
			{
				// Example: max 100, current 10, damage 70 brings health to −60. Overkill of 60 is
				// more than half of max, so an enemy gets powerUp, and health is then clamped to
				// 0.
				currentHealth = currentHealth - damage;

				if (currentHealth < 0)
				{
					if (-currentHealth > maxHealth / 2f && m_owner.team == Team.Enemy)
					{
						powerUp = true;
					}
					currentHealth = 0;
				}
			}

			// On death every effect, resistance and override is stripped through RemoveAllEffects.
			if (!isAlive)
			{
				RemoveAllEffects();
			}

			if (finalDamage > 0)
			{
				CombatPopUpManager.Instance.ShowDamagePopUp(m_owner, finalDamage, damageType, finalDamage == 0, powerUp);
			}

			// The owner is notified with the unclamped damage even when overkill occurs.
			m_owner.Hurt(instigator, damage, damageType, powerUp);

			if (m_shieldOrbVfx != null)
			{
				m_shieldOrbVfx.OnHurt();
			}

			// Any call clears Sleepy, including one with zero damage from a full block.
			if (CheckBunkEffect(BunkEffectType.Sleepy))
			{
				RemoveBunkEffects(BunkEffectType.Sleepy);
			}
		}

		/// <summary>
		/// Status damage is a share of the target's max health plus its type bonus. Example: max
		/// health 200 and multiplier 0.1 give 20, and an Electro modifier of 0.5 adds 10, for 30.
		/// Reverso turns this into healing, and the popup is always Normal.
		/// </summary>
		void ApplyBunkEffectDamage(IBattlePawn instigator, PawnInfo target, AttackType attackType, float damageMultiplier)
		{
			DamageType damageType = DamageType.Normal;
			float damage = target.maxHealth * damageMultiplier;
			int typedDamage = Mathf.CeilToInt(damage) + target.GetEffectDefence(attackType, damage, ref damageType);

			if (CheckReversoDust(instigator.info, target))
			{
				target.Heal(instigator, Mathf.CeilToInt(typedDamage), false);
			}
			else
			{
				target.Hurt(instigator, typedDamage, DamageType.Normal);
			}
		}


		/// <summary>
		/// With a decoy present, the jake info's Reverso is checked instead of the target's. The
		/// instigator's Reverso counts in both cases.
		/// </summary>
		public static bool CheckReversoDust(PawnInfo instigator, PawnInfo target)
		{
			if (target.m_owner.battlePosition.decoy == null)
			{
				return instigator.CheckItemEffect(ItemEffectType.Reverso) || target.CheckItemEffect(ItemEffectType.Reverso);
			}
			else
			{
				PawnInfo jakeInfo = SelveNexGame.ATInstance.party.jake.info;
				return instigator.CheckItemEffect(ItemEffectType.Reverso) || jakeInfo.CheckItemEffect(ItemEffectType.Reverso);
			}
		}


		/// <summary>
		/// Coroutine that must be run by the caller. It ticks each effect list, where Update
		/// returning true means the entry expired, removes the expired entries by combined mask,
		/// and then resolves damage-over-time effects with a one-second wait after each.
		/// </summary>
		public virtual IEnumerator StartNewTurn()
		{
			BunkEffectType expiredBunkEffects = 0;
			for (int i = 0; i < m_bunkEffects.Count; ++i)
			{
				if (m_bunkEffects[i].Update())
				{
					expiredBunkEffects = expiredBunkEffects | m_bunkEffects[i].bunkEffectType;
				}
			}

			if (expiredBunkEffects > 0)
			{
				RemoveBunkEffects(expiredBunkEffects);
			}

			BunkEffectType expiredResistances = 0;
			for (int i = 0; i < m_bunkEffectResistances.Count; ++i)
			{
				if (m_bunkEffectResistances[i].Update())
				{
					expiredResistances = expiredResistances | m_bunkEffectResistances[i].bunkEffectType;
				}
			}

			if (expiredResistances > 0)
			{
				RemoveResistances(expiredResistances);
			}

			ItemEffectType expiredItemEffects = 0;
			for (int i = 0; i < m_itemEffects.Count; ++i)
			{
				if (m_itemEffects[i].Update())
				{
					expiredItemEffects = expiredItemEffects | m_itemEffects[i].itemEffectType;
				}
			}

			if (expiredItemEffects > 0)
			{
				RemoveItemEffects(expiredItemEffects);
			}

			if (CheckBunkEffect(BunkEffectType.Overheat))
			{
				// Overheat deals Flames damage to this pawn only, credited to the pawn that
				// applied it.
				StatsModifier bunkEffect = m_bunkEffects.Find(a => a.bunkEffectType == BunkEffectType.Overheat);
				ApplyBunkEffectDamage(bunkEffect.instigator, this, AttackType.Flames, m_overheatDamage);

				yield return new WaitForSeconds(1f);
			}

			if (CheckBunkEffect(BunkEffectType.Shocked))
			{
				StatsModifier bunkEffect = m_bunkEffects.Find(a => a.bunkEffectType == BunkEffectType.Shocked);
				// Shocked hits this pawn and then each living neighbour on either side, all as
				// Electro damage.
				ApplyBunkEffectDamage(bunkEffect.instigator, this, AttackType.Electro, m_electroDamage);

				BattleController bc = SelveNexGame.ATInstance.battleController;
				IBattlePawn leftNeightbour = null;
				IBattlePawn rightNeighbour = null;

				bc.GetPawnNeighbours(m_owner, ref leftNeightbour, ref rightNeighbour);

				if (leftNeightbour != null && leftNeightbour.isAlive)
				{
					ApplyBunkEffectDamage(bunkEffect.instigator, leftNeightbour.info, AttackType.Electro, m_electroDamage);
				}

				if (rightNeighbour != null && rightNeighbour.isAlive)
				{
					ApplyBunkEffectDamage(bunkEffect.instigator, rightNeighbour.info, AttackType.Electro, m_electroDamage);
				}

				yield return new WaitForSeconds(1f);
			}

			// The turn's action and dodge state reset only after status damage has resolved.
			m_usedAction = false;

			if (m_owner.battleActions != null)
			{
				m_owner.battleActions.StartNewTurn();
			}

			m_dodgeNextAttack = false;
		}


		/// <summary>
		/// Does not apply anything; it only queues. Blocking, or an effect already waiting, stops a
		/// new one, so the first successful roll in a turn wins.
		/// </summary>
		public virtual void TryApplyBunkEffect(AbilityAction ability)
		{
			if (
				(m_owner.bsm != null && m_owner.bsm.isBlocking ) //Blocking
				||
				m_bunkEffectToApplyAtEndOfTurn != 0 //Bunk effect already waiting to be applied
				)
			{
				return;
			}

			BunkEffectType bunkEffect = ability.bunkEffect;

			// Effects whose numeric value is 256 or more are never queued here.
			if ((int)bunkEffect < 256)
			{
				var value = Singleton<Game>.Instance.random.value;
				// A resistance to All or to this effect halves the chance, and LuckDebuff doubles
				// it. Example: 0.4 becomes 0.2 when resisted, or 0.8 with LuckDebuff alone.
				float resistanceMod = CheckResistance(BunkEffectType.All | bunkEffect) ? 0.5f : 1f;
				float luckDebuffModifier = CheckItemEffect(ItemEffectType.LuckDebuff) ? 2f : 1f;

				if (value < ability.bunkEffectChance * resistanceMod * luckDebuffModifier)
				{
					m_bunkEffectToApplyAtEndOfTurn = bunkEffect;
					m_bunkEffectInstigator = ability.owner;
				}
			}
		}


		/// <summary>
		/// An effect that overlaps an active one only resets that one's duration and shows the
		/// apply popup. Interaction rules below run only when at least one effect is already
		/// active.
		/// </summary>
		public void ApplyBunkEffect(IBattlePawn instigator, BunkEffectType effect)
		{
			if (m_bunkEffects.Count > 0)
			{
				for (int i = 0; i < m_bunkEffects.Count; ++i)
				{
					if ((m_bunkEffects[i].bunkEffectType & effect) > 0)
					{
						m_bunkEffects[i].duration = m_maxBunkEffectDuration;
						//Refresh timer
						CombatPopUpManager.Instance.ShowBunkEffectPopUp(m_owner, effect, CombatPopUpManager.BunkEffectPopUpType.Apply);
						return;
					}
				}

				switch (effect)
				{
					case BunkEffectType.PooBrain:
						RemoveBunkEffects(BunkEffectType.FlipOut);
						break;
					case BunkEffectType.Sleepy:
						// Sleepy fails while Shocked or Overheat is active. When it takes hold it
						// clears PooBrain, Boggled, Flumped and FlipOut.
						if (CheckBunkEffect(BunkEffectType.Sleepy | BunkEffectType.Shocked | BunkEffectType.Overheat))
						{
							CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.NoEffect);
							return;
						}
						RemoveBunkEffects(BunkEffectType.PooBrain | BunkEffectType.Boggled | BunkEffectType.Flumped | BunkEffectType.FlipOut);
						break;
					case BunkEffectType.Boggled:
						RemoveBunkEffects(BunkEffectType.Sleepy);
						break;
					case BunkEffectType.Shocked:
						RemoveBunkEffects(BunkEffectType.Sleepy);
						break;
					case BunkEffectType.Flumped:
						RemoveBunkEffects(BunkEffectType.Sleepy);
						break;
					case BunkEffectType.FlipOut:
						RemoveBunkEffects(BunkEffectType.PooBrain | BunkEffectType.Sleepy);
						break;
					case BunkEffectType.Freeze:
						// Freeze and Overheat cancel each other: applying either one while the
						// other is active removes the active one, and neither is added.
						if (CheckBunkEffect(BunkEffectType.Overheat))
						{
							RemoveBunkEffects(BunkEffectType.Overheat);
							return;
						}
						break;
					case BunkEffectType.Overheat:
						if (CheckBunkEffect(BunkEffectType.Freeze))
						{
							RemoveBunkEffects(BunkEffectType.Freeze);
							return;
						}
						break;
				}
			}

			// No more than two bunk effects stay active: adding a third drops the oldest first.
			if (m_bunkEffects.Count == 2)
			{
				RemoveBunkEffects(m_bunkEffects[0].bunkEffectType);
			}

			StatModifierType statModifierType = GetStatModifierTypeForBunkEffect(effect);

			CombatPopUpManager.Instance.ShowBunkEffectPopUp(m_owner, effect, CombatPopUpManager.BunkEffectPopUpType.Apply);
			// New effects are always negative buffs with the full maximum duration. The mask bit
			// is set right after the entry is added so that the two match.
			m_bunkEffects.Add(new BunkEffectModifier(statModifierType, StatBuffType.Negative, instigator, m_maxBunkEffectDuration, effect));

			m_bunkEffectsMask |= effect;

			OnBunkEffectsChanged(m_owner, true, m_bunkEffects);

			if (OnStatEffectChanged != null)
			{
				OnStatEffectChanged.Invoke(true, StatBuffType.Negative, statModifierType, AttackType.None);
			}

			// Freeze also tells the battle controller to apply its frozen state to the owner.
			if (effect == BunkEffectType.Freeze)
			{
				SelveNexGame game = SelveNexGame.ATInstance;
				game.battleController.ApplyFrozenEffect(m_owner);
			}
		}


		/// <summary>
		/// Only enemy pawns show the type popup, and only for damage that was not Normal or None.
		/// The recorded type is then reset so it is shown once.
		/// </summary>
		public void EndOfAttack()
		{
			if (m_owner.team == Team.Enemy)
			{
				switch (m_lastDamageType)
				{
					case DamageType.VeryWeak:
					case DamageType.Weak:
					case DamageType.Strong:
					case DamageType.Critical:
						CombatPopUpManager.Instance.ShowDamagePopUp(m_owner, m_lastDamageType, m_lastAttackType);
						break;
				}
			}

			m_lastDamageType = DamageType.None;
		}


		/// <summary>
		/// Resolves the queued effect. Immunity shows a popup instead, and a dead pawn gets
		/// nothing. The queue and instigator are cleared in every case.
		/// </summary>
		public virtual void EndOfTurn()
		{
			EndOfAttack();

			if (isAlive && m_bunkEffectToApplyAtEndOfTurn != BunkEffectType.None)
			{
				if (CheckImunity(m_bunkEffectToApplyAtEndOfTurn))
				{
					ShowImmunePopUp();
				}
				else
				{
					ApplyBunkEffect(m_bunkEffectInstigator, m_bunkEffectToApplyAtEndOfTurn);
				}
			}

			m_bunkEffectToApplyAtEndOfTurn = BunkEffectType.None;
			m_bunkEffectInstigator = null;
		}


		protected void ShowImmunePopUp()
		{
			switch (m_bunkEffectToApplyAtEndOfTurn)
			{
				case BunkEffectType.Flumped:      CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.ImmuneFlumped);      break;
				case BunkEffectType.PooBrain:     CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.ImmunePooBrain);     break;
				case BunkEffectType.Sleepy:       CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.ImmuneSleepy);       break;
				case BunkEffectType.Boggled:      CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.ImmuneBoggled);      break;
				case BunkEffectType.Shocked:      CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.ImmuneShocked);      break;
				case BunkEffectType.FlipOut:      CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.ImmuneFlipOut);      break;
				case BunkEffectType.Freeze:       CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.ImmuneFreeze);       break;
				case BunkEffectType.Overheat:     CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.ImmuneOverheat);     break;
			}
		}


		/// <summary>
		/// An existing resistance of the same type is renewed with a fixed 3 rather than the
		/// duration argument, and no event is raised for the renewal.
		/// </summary>
		public void ApplyResistance(IBattlePawn instigator, BunkEffectType effect, int duration)
		{
			for (int i = 0; i < m_bunkEffectResistances.Count; ++i)
			{
				if (m_bunkEffectResistances[i].bunkEffectType == effect)
				{
					m_bunkEffectResistances[i].Renew(3);
					return;
				}
			}

			StatModifierType type = GetStatModifierTypeForBunkEffectResistance(effect);

			if (OnStatEffectChanged != null)
			{
				OnStatEffectChanged.Invoke(true, StatBuffType.Neutral, type, AttackType.None);
			}

			m_bunkEffectResistances.Add(new StatsModifier(type, StatBuffType.Neutral, instigator, duration, effect));
			m_bunkEffectResistancesMask |= effect;
		}


		/// <summary>
		/// Reapplying an effect of the same type is refused with a NoEffect popup when it would not
		/// change anything. For BasicAttackTypeBuff that means the same attack type; for other
		/// effects, the same strength and duration. Any other reapplication removes the old effect
		/// first.
		/// </summary>
		public void ApplyItemEffect(
			IBattlePawn instigator, 
			ItemEffectType effect, 
			int duration, 
			int strength = 0, 
			BunkEffectType bunkEffectType = BunkEffectType.All,
			AttackType attackType = AttackType.None)
		{
			for (int i = 0; i < m_itemEffects.Count; ++i)
			{
				if (m_itemEffects[i].itemEffectType == effect)
				{
					if (effect == ItemEffectType.BasicAttackTypeBuff)
					{
						if (m_itemEffects[i].attackType == attackType)
						{
							CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.NoEffect);
							return;
						}
					}
					else if (m_itemEffects[i].strength == strength && m_itemEffects[i].duration == duration)
					{
						CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.NoEffect);
						return;
					}
					RemoveItemEffects(effect);
					break;
				}
			}
			
			// JamesBaxter lasts one turn less when self-applied, and is stripped from every player
			// team member, together with Inspiratopn, before this one is added.
			if (effect == ItemEffectType.JamesBaxter)
            {
				if (m_owner == instigator)
				{
					duration--;
				}

				List<IBattlePawn> players = SelveNexGame.ATInstance.battleController.playerTeam;
				for (int i = 0; i < players.Count; ++i)
				{
					if (
						(players[i].info.CheckItemEffect(ItemEffectType.JamesBaxter) || players[i].info.CheckItemEffect(ItemEffectType.Inspiratopn))
						)
					{
						players[i].info.RemoveItemEffects(ItemEffectType.Inspiratopn | ItemEffectType.JamesBaxter);
					}
				}
			}

			StatModifierType modifier = StatModifierType.None;
			StatBuffType buffType = StatBuffType.Neutral;
			GetStatModifierTypeForItem(effect, out modifier, out buffType);

			if (OnStatEffectChanged != null)
			{
				OnStatEffectChanged.Invoke(true, buffType, modifier, attackType);
			}

			// RandomOne is not stored as a tracked effect, although its mask bit is still set
			// below.
			if (effect != ItemEffectType.RandomOne)
			{
				m_itemEffects.Add(new ItemEffect(modifier, buffType, instigator, effect, duration, strength, bunkEffectType, attackType, this));
			}

			switch (effect)
			{
				case ItemEffectType.BasicAttackDefenceDeBuff:
					OverrideDefenceStats(AttackType.Physical, false);
					break;

				case ItemEffectType.AgilityBuff:
				case ItemEffectType.AgilityDebuff:
					// Reversed by RemoveItemEffects, which subtracts the same stored strength.
					m_extraAgility += strength;
					break;

				case ItemEffectType.BasicAttackTypeBuff:
					m_owner.battleActions.basicAbility.OverrideAttackType(attackType);

					if (m_fist != null)
					{
						// Any other attack type keeps the previous gem id.
						switch (attackType)
						{
							//these ids are linked to a specific prefab
							case AttackType.Ice:		m_attackGemType = 67;	break;
							case AttackType.Flames:		m_attackGemType = 66;	break;
							case AttackType.Electro:	m_attackGemType = 68;	break;
							case AttackType.Speedy:		m_attackGemType = 71;	break;
							case AttackType.Righteousness: m_attackGemType = 70; break;
							case AttackType.Jinx:		m_attackGemType = 69;	break;
						}

						// The gem effect is taken from the pool, parented to the fist while
						// keeping its world position, and returned to the pool when the buff is
						// removed.
						m_attackGemVFX = (ATVFXObject)VFXPool.Instance.GetFromPool(m_attackGemType, m_fist.position);
						m_attackGemVFX.transform.SetParent(m_fist, true);
						m_attackGemVFX.PlayVFX(m_attackGemType);
					}
					break;

				case ItemEffectType.Shield:
				case ItemEffectType.FlameShield:
				case ItemEffectType.IceShield:
				case ItemEffectType.ElectroShield:
				case ItemEffectType.RighteousnessShield:
				case ItemEffectType.JinxShield:
				case ItemEffectType.SpeedyShield:
					// Adds one override for the shield's attack type. OverrideDefenceStats skips
					// it when the base defence is already VeryStrong.
					OverrideDefenceStats(attackType);
					break;

				// Strengthens seven attack types. Support and Ultimate keep their base defences.
				case ItemEffectType.MegaShield:
					if (m_shieldOrbVfx != null)
					{
						m_shieldOrbVfx.RemoveAllEffecfts();
					}
					OverrideDefenceStats(AttackType.Physical);
					OverrideDefenceStats(AttackType.Ice);
					OverrideDefenceStats(AttackType.Flames);
					OverrideDefenceStats(AttackType.Electro);
					OverrideDefenceStats(AttackType.Speedy);
					OverrideDefenceStats(AttackType.Righteousness);
					OverrideDefenceStats(AttackType.Jinx);
					break;

				case ItemEffectType.RandomOne:
					// Removes one override per type and then adds a random defence for each type,
					// drawn with random.Range(0, 5) and cast to DefenceType.
					RemoveDefenceOverrides(AttackType.Physical);
					RemoveDefenceOverrides(AttackType.Ice);
					RemoveDefenceOverrides(AttackType.Flames);
					RemoveDefenceOverrides(AttackType.Electro);
					RemoveDefenceOverrides(AttackType.Speedy);
					RemoveDefenceOverrides(AttackType.Righteousness);
					RemoveDefenceOverrides(AttackType.Jinx);

					int range = 5;
					AddDefenceType(AttackType.Physical, (DefenceType)Singleton<Game>.Instance.random.Range(0, range));
					AddDefenceType(AttackType.Ice, (DefenceType)Singleton<Game>.Instance.random.Range(0, range));
					AddDefenceType(AttackType.Flames, (DefenceType)Singleton<Game>.Instance.random.Range(0, range));
					AddDefenceType(AttackType.Electro, (DefenceType)Singleton<Game>.Instance.random.Range(0, range));
					AddDefenceType(AttackType.Jinx, (DefenceType)Singleton<Game>.Instance.random.Range(0, range));
					AddDefenceType(AttackType.Righteousness, (DefenceType)Singleton<Game>.Instance.random.Range(0, range));
					AddDefenceType(AttackType.Speedy, (DefenceType)Singleton<Game>.Instance.random.Range(0, range));
					break;
				case ItemEffectType.SpeedBoost:
					m_speedBoost += strength * 0.1f;
					break;
			}

			m_itemEffectsMask |= effect;
		}


		/// <summary>
		/// A buff raises defence by one step: Strong becomes VeryStrong, VeryStrong adds nothing,
		/// and anything else or a missing entry becomes Strong. A debuff lowers it: Weak becomes
		/// VeryWeak, VeryWeak becomes ExtremlyWeak, ExtremlyWeak adds nothing, and anything else
		/// becomes Weak.
		/// </summary>
		void OverrideDefenceStats(AttackType attackType, bool buff = true)
		{
			DefenceType defenceType = DefenceType.Strong;

			if (buff)
			{
				for (int i = 0; i < m_defenceModifiers.Count; ++i)
				{
					if (m_defenceModifiers[i].attackType == attackType)
					{
						switch (m_defenceModifiers[i].defenceType)
						{
							case DefenceType.VeryStrong: return;
							case DefenceType.Strong: defenceType = DefenceType.VeryStrong; break;
						}
						break;
					}
				}
			}
			else
			{
				defenceType = DefenceType.Weak;
				for (int i = 0; i < m_defenceModifiers.Count; ++i)
				{
					if (m_defenceModifiers[i].attackType == attackType)
					{
						switch (m_defenceModifiers[i].defenceType)
						{
							case DefenceType.ExtremlyWeak: return;
							case DefenceType.VeryWeak: defenceType = DefenceType.ExtremlyWeak; break;
							case DefenceType.Weak: defenceType = DefenceType.VeryWeak; break;
						}
						break;
					}
				}
			}

			AddDefenceType(attackType, defenceType);
		}

		/// <summary>
		/// Looks up the modifier row by the defence type's name and adds no override when there is
		/// no such row.
		/// </summary>
		protected void AddDefenceType(AttackType attackType, DefenceType defenceType)
		{
			BattleConstantsRow consts = BattleConstants.Instance.GetRow(defenceType.ToString());

			if (consts != null)
			{
				m_defenceModifiersOverrides.Add(new MagicDefenceStats(attackType, defenceType, consts.value));
			}
		}


		/// <summary>
		/// Removes only the most recently added override for that type. Because lookups take the
		/// first match, the overrides added earlier for that type are what lookups use while it
		/// exists.
		/// </summary>
		void RemoveDefenceOverrides(AttackType attackType)
		{
			for (int i = m_defenceModifiersOverrides.Count - 1; i >= 0; --i)
			{
				if (m_defenceModifiersOverrides[i].attackType == attackType)
				{
					m_defenceModifiersOverrides.RemoveAt(i);
					break;
				}
			}
		}


		/// <summary>
		/// Raises the removed event first, then clears the mask bits, removes every entry
		/// overlapping type (iterating backwards) while stopping its VFX, and finally reports the
		/// changed list.
		/// </summary>
		public virtual void RemoveBunkEffects(BunkEffectType type)
		{
			if (OnBunkEffectsRemoved != null)
			{
				OnBunkEffectsRemoved(type);
			}

			m_bunkEffectsMask ^= (m_bunkEffectsMask & type);

			for (int i = m_bunkEffects.Count - 1; i >= 0; --i)
			{
				if ((m_bunkEffects[i].bunkEffectType & type) > 0)
				{
					StatModifierType statModifierType = GetStatModifierTypeForBunkEffect(m_bunkEffects[i].bunkEffectType);

					if (OnStatEffectChanged != null)
					{
						OnStatEffectChanged.Invoke(false, StatBuffType.Negative, statModifierType, AttackType.None);
					}

					m_bunkEffects[i].StopVFX();
					m_bunkEffects.RemoveAt(i);
				}
			}

			if (OnBunkEffectsChanged != null)
			{
				OnBunkEffectsChanged(m_owner, false, m_bunkEffects);
			}
		}


		public void RemoveResistances(BunkEffectType type)
		{
			m_bunkEffectResistancesMask ^= (m_bunkEffectResistancesMask & type);

			// A request for All clears the whole list, together with the matching bits, and raises
			// a single AllBunkEffectShield event.
			if (type == BunkEffectType.All)
			{
				m_bunkEffectResistances.Clear();

				if (OnStatEffectChanged != null)
				{
					OnStatEffectChanged.Invoke(false, StatBuffType.Neutral, StatModifierType.AllBunkEffectShield, AttackType.None);
				}
			}
			else
			{
				for (int i = m_bunkEffectResistances.Count - 1; i >= 0; --i)
				{
					if ((m_bunkEffectResistances[i].bunkEffectType & type) > 0)
					{
						StatModifierType statModifierType = GetStatModifierTypeForBunkEffectResistance(m_bunkEffectResistances[i].bunkEffectType);

						m_bunkEffectResistances.RemoveAt(i);

						if (OnStatEffectChanged != null)
						{
							OnStatEffectChanged(false, StatBuffType.Neutral, statModifierType, AttackType.None);
						}
					}
				}
			}
		}


		/// <summary>
		/// Only acts while a gem is attached, that is, while the gem type is not −1.
		/// </summary>
		public void EnableAttackGemVFX(bool enable)
		{
			if (m_attackGemType >= 0)
			{
				m_attackGemVFX.gameObject.SetActive(enable);

				if (enable)
				{
					m_attackGemVFX.PlayVFX(m_attackGemType);
				}
			}
		}

		public void EnableBunkVFX(bool enable)
		{
			for (int i = 0; i < m_bunkEffects.Count; ++i)
			{
				m_bunkEffects[i].PauseVFX(!enable);
			}
		}


		/// <summary>
		/// Each removed effect is reversed: agility and speed boosts are subtracted, the attack
		/// type and gem are reset, shield overrides and orb effects are removed, and AntiSkronk is
		/// parked for AntiSkronk().
		/// </summary>
		void RemoveItemEffects(ItemEffectType type)
		{
			m_itemEffectsMask ^= (m_itemEffectsMask & type);

			for (int i = m_itemEffects.Count - 1; i >= 0; --i)
			{
				if ((m_itemEffects[i].itemEffectType & type) > 0)
				{
					StatModifierType modifier = StatModifierType.None;
					StatBuffType buffType = StatBuffType.Neutral;
					GetStatModifierTypeForItem(m_itemEffects[i].itemEffectType, out modifier, out buffType);

					if (OnStatEffectChanged != null)
					{
						OnStatEffectChanged.Invoke(false, buffType, modifier, AttackType.None);
					}

					switch (m_itemEffects[i].itemEffectType)
					{
						case ItemEffectType.AntiSkronk:
							m_antiSkronkItem = m_itemEffects[i];
							break;
						case ItemEffectType.AgilityBuff:
						case ItemEffectType.AgilityDebuff:
							m_extraAgility -= m_itemEffects[i].strength;
							break;
						case ItemEffectType.BasicAttackTypeBuff:
							m_owner.battleActions.basicAbility.OverrideAttackType(AttackType.None);
							if (m_attackGemType >= 0)
							{
								VFXPool.Instance.ReturnToPool(m_attackGemType, m_attackGemVFX);
								m_attackGemVFX = null;
								m_attackGemType = -1;
							}
							break;
						case ItemEffectType.Shield:
						case ItemEffectType.FlameShield:
						case ItemEffectType.IceShield:
						case ItemEffectType.ElectroShield:
						case ItemEffectType.RighteousnessShield:
						case ItemEffectType.JinxShield:
						case ItemEffectType.SpeedyShield:
							m_shieldOrbVfx.RevoveEffect(m_itemEffects[i].attackType);
							RemoveDefenceOverrides(m_itemEffects[i].attackType);
							break;
						case ItemEffectType.MegaShield:
							m_shieldOrbVfx.RevoveEffect(AttackType.None);
							RemoveDefenceOverrides(AttackType.Physical);
							RemoveDefenceOverrides(AttackType.Ice);
							RemoveDefenceOverrides(AttackType.Flames);
							RemoveDefenceOverrides(AttackType.Electro);
							RemoveDefenceOverrides(AttackType.Speedy);
							RemoveDefenceOverrides(AttackType.Righteousness);
							RemoveDefenceOverrides(AttackType.Jinx);
							break;
						case ItemEffectType.SpeedBoost:
							m_speedBoost -= m_itemEffects[i].strength * 0.1f;
							break;
					}

					m_itemEffects.RemoveAt(i);
				}
			}
		}


		/// <summary>
		/// Converts a percentage of max health to points. Example: max 120 at 25% gives 30. A dead
		/// pawn is revived only when canHealUndeads is set and the instigator lacks Reverso.
		/// </summary>
		public void TryHeal(IBattlePawn instigator, int percentage, bool canHealUndeads = false, bool showPopUps = true)
		{
			int heal = Mathf.CeilToInt(maxHealth * percentage * 0.01f);

			if (!isAlive)
			{
				if (canHealUndeads)
				{
					if (instigator.info.CheckItemEffect(ItemEffectType.Reverso))
					{
						if (showPopUps)
							CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.NoEffect);
					}
					else
					{
						Heal(instigator, heal, true);
					}
				}
				else
				{
					if (showPopUps)
						CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.NoEffect);
				}
				return;
			}

			// A living target hit by a revive heal only takes damage under Reverso; otherwise the
			// heal has no effect.
			if (canHealUndeads)
			{
				if (CheckItemEffect(ItemEffectType.Reverso) || instigator.info.CheckItemEffect(ItemEffectType.Reverso))
				{
					Hurt(instigator, heal);
				}
				else
				{
					if (showPopUps)
						CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.NoEffect);
				}
				return;
			}

			// A normal heal becomes damage under Reverso on either side, and has no effect at full
			// health.
			if (CheckItemEffect(ItemEffectType.Reverso) || instigator.info.CheckItemEffect(ItemEffectType.Reverso))
			{
				Hurt(instigator, heal);
			}
			else if (currentHealth >= maxHealth)
			{
				if (showPopUps)
					CombatPopUpManager.Instance.ShowPopUp(m_owner, GenericPopUpType.NoEffect);
			}
			else
			{
				Heal(instigator, heal, false);
			}
		}


		internal virtual void Heal(IBattlePawn instigator, int healAmount, bool revive)
		{
			// Capped at missing health. Example: missing 10 with a heal of 30 gives 10, and the
			// owner is told the capped amount.
			healAmount = Mathf.Min(healAmount, (int)(maxHealth - currentHealth));
			currentHealth += healAmount;
			m_owner.Heal(instigator, healAmount, revive);
		}


		/// <summary>
		/// Heroes keep their health between battles, while other living pawns are refilled. Extra
		/// agility and the parked AntiSkronk item are cleared, and the pawn is enabled.
		/// </summary>
		public virtual void StartBattle()
		{
			if (!m_isHero && isAlive)
			{
				currentHealth = maxHealth;
			}

			m_usedAction = false;
			m_extraAgility = 0;
			enabled = true;
			m_antiSkronkItem = null;
			if (m_owner.battleActions != null)
			{
				m_owner.battleActions.StartNewTurn();
			}
		}


		/// <summary>
		/// Strips all effects, disables updates, resets the collider and drops the change-event
		/// subscribers. OnBunkEffectsRemoved keeps its subscribers.
		/// </summary>
		public virtual void EndBattle(bool victory)
		{
			RemoveAllEffects();
			enabled = false;
			m_bunkEffectToApplyAtEndOfTurn = BunkEffectType.None;
			m_collider.center = new Vector3(0, m_height * 0.5f, 0);
			OnBunkEffectsChanged = null;
			OnStatEffectChanged = null;
		}


		/// <summary>
		/// Same reset as EndBattle, but leaves effects in place and the pawn enabled.
		/// </summary>
		public void ResetHandlers()
		{
			OnBunkEffectsChanged = null;
			OnStatEffectChanged = null;
			m_bunkEffectToApplyAtEndOfTurn = BunkEffectType.None;
			m_collider.center = new Vector3(0, m_height * 0.5f, 0);
		}


		/// <summary>
		/// Collects every active type and removes them through the normal removers so reversals and
		/// events still run, then clears all lists, masks and the queued effect outright.
		/// </summary>
		void RemoveAllEffects()
		{
			ItemEffectType itemEffectsToRemove = ItemEffectType.None;

			for (int i = m_itemEffects.Count, bix = 0; bix < i; ++bix)
			{
				itemEffectsToRemove |= m_itemEffects[bix].itemEffectType;
			}

			RemoveItemEffects(itemEffectsToRemove);


			BunkEffectType bunkEffectsToRemove = BunkEffectType.None;

			for (int i = m_bunkEffects.Count, bix = 0; bix < i; ++bix)
			{
				bunkEffectsToRemove |= m_bunkEffects[bix].bunkEffectType;
			}

			RemoveBunkEffects(bunkEffectsToRemove);

			BunkEffectType resistancesToRemove = BunkEffectType.None;

			int resistancesCount = m_bunkEffectResistances.Count;
			for (int i = 0; i < m_bunkEffectResistances.Count; ++i)
			{
				resistancesToRemove |= m_bunkEffectResistances[i].bunkEffectType;
			}

			RemoveResistances(resistancesToRemove);

			m_bunkEffects.Clear();
			m_bunkEffectResistances.Clear();
			m_defenceModifiersOverrides.Clear();
			m_itemEffects.Clear();
			m_bunkEffectsMask = BunkEffectType.None;
			m_bunkEffectResistancesMask = BunkEffectType.None;
			m_itemEffectsMask = ItemEffectType.None;
			m_bunkEffectToApplyAtEndOfTurn = BunkEffectType.None;
			m_bunkEffectInstigator = null;
		}


		/// <summary>
		/// Uses the parked AntiSkronk effect as a revive heal, with its strength as the percentage,
		/// and then clears it so it fires only once.
		/// </summary>
		void AntiSkronk()
		{
			if (m_antiSkronkItem != null)
			{
				TryHeal(m_antiSkronkItem.instigator, m_antiSkronkItem.strength, true);
				m_antiSkronkItem = null;
			}
		}


		public void ReviveWithDelay(IBattlePawn instigator, int strength)
		{
			StartCoroutine(Revive(instigator, strength));
		}


		/// <summary>
		/// Waits two seconds, then heals as a revive, so a dead pawn can come back.
		/// </summary>
		IEnumerator Revive(IBattlePawn instigator, int strength)
		{
			yield return new WaitForSeconds(2f);
			TryHeal(instigator, strength, true);
		}


		/// <summary>
		/// Plays the VFX of the most recently added bunk effect only.
		/// </summary>
		public virtual void StartBunkEffect()
		{
			if (m_bunkEffects.Count > 0)
			{
				PawnInfo[] playAnimation = new PawnInfo[1] { this };
				m_bunkEffects[m_bunkEffects.Count - 1].PlayVFX(playAnimation);
			}
		}


		/// <summary>
		/// Sleepy, Shocked, FlipOut and Overheat have no stat icon and map to None.
		/// </summary>
		StatModifierType GetStatModifierTypeForBunkEffect(BunkEffectType bunkEffect)
		{
			switch (bunkEffect)
			{
				case BunkEffectType.Boggled:      return StatModifierType.Accuracy;
				case BunkEffectType.Flumped:      return StatModifierType.Defence;
				case BunkEffectType.Freeze:       return StatModifierType.Speed;
				case BunkEffectType.PooBrain:     return StatModifierType.BasicAttack;
				default:                          return StatModifierType.None;
			}
		}


		StatModifierType GetStatModifierTypeForBunkEffectResistance(BunkEffectType bunkEffect)
		{
			switch (bunkEffect)
			{
				case BunkEffectType.Boggled:      return StatModifierType.BoggledShield;
				case BunkEffectType.Flumped:      return StatModifierType.FlumpedShield;
				case BunkEffectType.Freeze:       return StatModifierType.IceShield;
				case BunkEffectType.PooBrain:     return StatModifierType.PooBrainShield;
				case BunkEffectType.Sleepy:       return StatModifierType.SleepyShield;
				case BunkEffectType.Shocked:      return StatModifierType.ShockedShield;
				case BunkEffectType.FlipOut:      return StatModifierType.FlipOutShield;
				case BunkEffectType.Overheat:     return StatModifierType.OverheatShield;
				case BunkEffectType.All:          return StatModifierType.AllBunkEffectShield;
				default:                          return StatModifierType.None;
			}
		}


		/// <summary>
		/// Item effects not listed here report None with a Neutral buff type.
		/// </summary>
		void GetStatModifierTypeForItem(ItemEffectType itemType, out StatModifierType statModifierType, out StatBuffType buffType)
		{
			statModifierType = StatModifierType.None;
			buffType = StatBuffType.Neutral;

			switch (itemType)
			{
				case ItemEffectType.Healing:           statModifierType = StatModifierType.Healing;		buffType = StatBuffType.Positive;	break;
				case ItemEffectType.CheapActions:	   statModifierType = StatModifierType.CheapActions;													break;
				case ItemEffectType.Skunk:			   statModifierType = StatModifierType.Skunk;													break;
				case ItemEffectType.AntiSkronk:        statModifierType = StatModifierType.AntiSkronk;														break;
				case ItemEffectType.AgilityBuff:       statModifierType = StatModifierType.Agility;		buffType = StatBuffType.Positive;	break;
				case ItemEffectType.AgilityDebuff:     statModifierType = StatModifierType.Agility;		buffType = StatBuffType.Negative;	break;
				case ItemEffectType.BasicAttackTypeBuff: statModifierType = StatModifierType.AttackGem;													break;
				case ItemEffectType.BasicAttackBuff:   statModifierType = StatModifierType.BasicAttack;	buffType = StatBuffType.Positive;	break;
				case ItemEffectType.SpecialAttackBuff: statModifierType = StatModifierType.SpecialAttack;	buffType = StatBuffType.Positive;	break;
				case ItemEffectType.LuckDebuff:        statModifierType = StatModifierType.Luck;			buffType = StatBuffType.Positive;	break;
				case ItemEffectType.Reverso:           statModifierType = StatModifierType.ReversoDust;														break;
				case ItemEffectType.DoubleTurn:        statModifierType = StatModifierType.DoubleTurn;														break;
				case ItemEffectType.JamesBaxter:       statModifierType = StatModifierType.JamesBaxter;														break;
				case ItemEffectType.SpeedBoost:        statModifierType = StatModifierType.Speed;		buffType = StatBuffType.Positive;	break;
				case ItemEffectType.Shield:            statModifierType = StatModifierType.PhysicalShield;                  								 break;
				case ItemEffectType.FlameShield:       statModifierType = StatModifierType.FlamesShield;													break;
				case ItemEffectType.IceShield:         statModifierType = StatModifierType.IceShield;														break;
				case ItemEffectType.ElectroShield:     statModifierType = StatModifierType.ElectroShield;													break;
				case ItemEffectType.RighteousnessShield: statModifierType = StatModifierType.RighteousnessShield;										    break;
				case ItemEffectType.JinxShield:        statModifierType = StatModifierType.JinxShield;														break;
				case ItemEffectType.SpeedyShield:      statModifierType = StatModifierType.SpeedyShield;													break;
				case ItemEffectType.MegaShield:		   statModifierType = StatModifierType.AllShield;														break;
				case ItemEffectType.BasicAttackDefenceDeBuff:   statModifierType = StatModifierType.BasicAttack;	buffType = StatBuffType.Negative;	break;
				case ItemEffectType.RandomOne:		   statModifierType = StatModifierType.MixUpPortal;								   									break;
			}
		}
	}
}
