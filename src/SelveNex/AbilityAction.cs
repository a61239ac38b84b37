/*
 * Base for damaging abilities. The constructor looks up the row keyed by owner ID + '_' + name in
 * the Abilities table and, when it exists, loads power, melee flag, effect chance, attack type and
 * bunk effect from it. Player pawns take their power from upgrade info by ability name. Other
 * pawns use table power plus ten per level, and StartBattle computes it again. The attack type can
 * be replaced or temporarily overridden, and the bunk effect is derived from the resulting type.
 * Static helpers map AttackType names to values through caches built on first use.
 */
using System;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public abstract class AbilityAction : TargetableAction
	{
		private static string[] s_attackTypeStrings = null;
		private static Dictionary<string, AttackType> s_attackTypeMap;

		protected bool m_isMelee;
		protected float m_baseAbilityPower;
		private float m_tableAbilityPower;
		protected float m_abilityPower;
		protected float m_bunkEffectChance;
		/// <summary>
		/// All is the default. In ChangeAttackTtype it also signals that the effect should be
		/// derived from the type.
		/// </summary>
		protected BunkEffectType m_bunkEffect = BunkEffectType.All;
		private float m_dodgeChance = -1;
		private ATWeapon m_weapon;
		protected AttackType m_type;
		/// <summary>
		/// When it is not None, this value wins over m_type in the type property.
		/// </summary>
		protected AttackType m_overrideType;
	    protected ATPlayerPawn.PlayerType m_playerType;
	    private string m_abilityName;

		public AbilityAction(IBattlePawn pawn, BattleActionType actionType, string name)
	        : base (pawn, actionType, name, pawn.info.ID + '_' + name)
		{
			// InitializeData is virtual, so subclass overrides run here, before their own
			// constructor bodies. Without a row, every table-driven field keeps its default.
			Google2u.AbilitiesRow abilityData = Google2u.Abilities.Instance.GetRow(m_id);

			if (abilityData != null)
			{
				//Fill in the values
				InitializeData(abilityData);
			}
		}

	    #region Public Properties

		public bool isMelee
	    {
	        get { return m_isMelee; }
	    }

		public override AttackType type
		{
			get { return m_overrideType == AttackType.None ? m_type : m_overrideType; }
			// The setter writes only the override. Assigning None makes the getter return m_type
			// again.
			set { m_overrideType = value; }
		}

	    public float baseAbilityPower
	    {
	        get { return m_baseAbilityPower; }
	    }

	    public float abilityPower
	    {
	        get { return m_abilityPower; }
	        set { m_abilityPower = value; }
	    }

	    public float bunkEffectChance
	    {
	        get { return m_bunkEffectChance; }
	        set { m_bunkEffectChance = value; }
	    }

		public float dodgeChance
	    {
	        get { return m_dodgeChance; }
	        set { m_dodgeChance = value; }
	    }
		
		public BunkEffectType bunkEffect
		{
	        get { return m_bunkEffect; }
	        set { m_bunkEffect = value; }
	    }

	    public virtual ATWeapon weapon
	    {
	        get { return m_weapon; }
	        set { m_weapon = value; }
	    }

	    #endregion

		#region Public Functions

		public static string[] GetAttackTypes()
		{
			// The names are built once, in the order Enum.GetValues returns them, and the same
			// array is returned to every caller.
			if (s_attackTypeStrings == null)
			{
				AttackType[] attackTypes = (AttackType[])Enum.GetValues(typeof(AttackType));
				int count = attackTypes.Length;

				s_attackTypeStrings = new string[count];
				for (int i = 0; i < count; ++i)
				{
					s_attackTypeStrings[i] = attackTypes[i].ToString();
				}
			}

			return s_attackTypeStrings;
	    }

	    private static Dictionary<string, AttackType> GetAttackTypeMap()
	    {
	        if (s_attackTypeMap == null)
	        {
				AttackType[] attackTypes = (AttackType[])Enum.GetValues(typeof(AttackType));
				int count = attackTypes.Length;

	            s_attackTypeMap = new Dictionary<string, AttackType>(count);
	            for (int i = 0; i < count; ++i)
	            {
	                s_attackTypeMap.Add(attackTypes[i].ToString(), attackTypes[i]);
	            }
	        }

	        return s_attackTypeMap;
	    }

	    public static AttackType GetElementalAttackType(string attackTypeStr)
	    {
	        Dictionary<string, AttackType> attackTypeMap = GetAttackTypeMap();
	        // The Dictionary indexer throws KeyNotFoundException for a string that is not an
	        // exact, case-sensitive AttackType name.
	        return attackTypeMap[attackTypeStr];
	    }

	    public static AttackType GetElementalAttackTypeFromID(string actorID)
	    {
	        string[] attackTypes  = GetAttackTypes();
	        
	        int count = attackTypes.Length;
	        // Returns the value of the first name in array order that appears anywhere in actorID,
	        // case-sensitively. For example, an ID containing Ice yields Ice unless an earlier
	        // name also appears in it. With no match the result is None.
	        for (int i = 0; i < count; ++i)
	        {
	            string attackType = attackTypes[i];   

	            if (actorID.Contains(attackType))
	            {
	                Dictionary<string, AttackType> attackTypeMap = GetAttackTypeMap();
	                return attackTypeMap[attackType];
	            }
	        }
	        
	        return AttackType.None;
	    }

		public override void StartBattle()
		{
			base.StartBattle();

	        // Power is computed again at battle start so that upgrades made after construction
	        // count. m_abilityPower is reset, which discards any change made through its setter.
	        m_baseAbilityPower = GetAbilityPower();

	        m_abilityPower = m_baseAbilityPower;
		}
		
		#endregion

	    #region Private Functions

		/// <summary>
		/// Player pawns map m_abilityName to one of the upgrade power values. Any other name, and
		/// every non-player pawn, falls through to table power plus level * 10; for example, power
		/// 50 at level 3 gives 80. m_tableAbilityPower is filled only for non-player pawns, so an
		/// unmatched player ability gets only the level term.
		/// </summary>
		private float GetAbilityPower()
	    {
	        if (m_owner.team == Team.Player)
	        {
	            HeroUpgradesInfo playerInfo = Singleton<UpgradeManager>.Instance.GetUpgradeInfo(m_playerType);

	            switch (m_abilityName)
	            {
	                case "BasicAttack":
	                    return playerInfo.basicAttack.currentPowerUnscaled;
	                case "Ability1_Sub1":
	                    return playerInfo.ability1.currentPowerUnscaled;
	                case "Ability1_Sub2":
	                    return playerInfo.ability1.currentPowerUnscaled2;
	                case "Ability1_Sub3":
	                    return playerInfo.ability1.currentPowerUnscaled3;
	                case "Ability2_Sub1":
	                    return playerInfo.ability2.currentPowerUnscaled;
	                case "Ability2_Sub2":
	                    return playerInfo.ability2.currentPowerUnscaled2;
	                case "Ability2_Sub3":
	                    return playerInfo.ability2.currentPowerUnscaled3;
	                case "Ability3_Sub1":
	                    return playerInfo.ability3.currentPowerUnscaled;
	                case "Ability3_Sub2":
	                    return playerInfo.ability3.currentPowerUnscaled2;
	                case "Ability3_Sub3":
	                    return playerInfo.ability3.currentPowerUnscaled3;
	                case "SuperAbility":
	                    return playerInfo.abilityUltimate.currentPowerUnscaled;
	            }
	        }

	        return m_tableAbilityPower + m_owner.info.level * 10;
	    }

	    private ATPlayerPawn.PlayerType GetPlayer(string player)
	    {
	        // Matching ignores case, and unknown names fall back to Jake.
	        ATPlayerPawn.PlayerType type = ATPlayerPawn.PlayerType.Jake;

	        switch (player.ToLower())
	        {
	            case "finn":
	                type = ATPlayerPawn.PlayerType.Finn;
	                break;
	            case "jake":
	                type = ATPlayerPawn.PlayerType.Jake;
	                break;
	            case "bmo":
	                type = ATPlayerPawn.PlayerType.BMO;
	                break;
	            case "marceline":
	                type = ATPlayerPawn.PlayerType.Marceline;
	                break;
	            default:
	                break;
	        }

	        return type;
	    }
		
		#endregion

	    #region TargetableAction Virtual

	    protected override void InitializeData(Google2u.AbilitiesRow abilityData)
	    {
	        base.InitializeData(abilityData);

	        // Non-player pawns store the raw table power here without the level bonus.
	        // GetAbilityPower adds that bonus at StartBattle.
	        if (m_owner.team == Team.Player)
	        {
	            // m_playerType and m_abilityName must be set before GetAbilityPower reads them.
	            m_playerType = GetPlayer(abilityData.Owner);
	            m_abilityName = abilityData.Name;
	            m_baseAbilityPower = GetAbilityPower();
	        }
	        else
	        {
	            m_tableAbilityPower = abilityData.Power;
	            m_baseAbilityPower = abilityData.Power;
	        }

	        m_abilityPower = m_baseAbilityPower;
	        m_isMelee = abilityData.IsMelee;
	        // The table gives a percentage, so 25 becomes 0.25.
	        m_bunkEffectChance = abilityData.EffectChance * 0.01f;

	        // An empty column leaves m_type at its default. A non-empty one must be an exact
	        // AttackType name, or GetElementalAttackType throws.
	        if (abilityData.AttackType != string.Empty)
	        {
	            m_type = GetElementalAttackType(abilityData.AttackType);
	        }

	        // An empty column keeps m_bunkEffect at All.
	        if (abilityData.Effect != string.Empty)
	        {
	            m_bunkEffect = PawnInfo.GetBunkEffectType(abilityData.Effect);
	        }
	    }

	    #endregion

		#region Public Functions
		
		/// <summary>
		/// Replaces the base type. With the default All, the bunk effect comes from SetBunkEffects,
		/// which reads the effective type, so an active override decides the effect. Any other
		/// value is used as given. The executor's VFX switches to the type that was passed in.
		/// </summary>
		public void ChangeAttackTtype(AttackType type, BunkEffectType bukEffectType = BunkEffectType.All)
		{
			m_type = type;

			if (bukEffectType == BunkEffectType.All)
			{
				SetBunkEffects();
			}
			else
			{
				m_bunkEffect = bukEffectType;	
			}

			(m_actionExecutor as AbilityExecutor).SwitchVFX(type);
		}

		/// <summary>
		/// The override takes effect at once: the bunk effect and the VFX follow the effective
		/// type. Passing None falls back to m_type.
		/// </summary>
		public void OverrideAttackType(AttackType newType)
	    {
			m_overrideType = newType;
	        SetBunkEffects();

	        (m_actionExecutor as AbilityExecutor).SwitchVFX(type);
	    }

	    void SetBunkEffects()
		{
			// Types with no case here leave m_bunkEffect unchanged, and Physical resets it to All.
			switch (type)
			{
				case (AttackType.Ice):
					m_bunkEffect = BunkEffectType.Freeze;
					break;
				case (AttackType.Flames):
					m_bunkEffect = BunkEffectType.Overheat;
					break;
				case (AttackType.Electro):
					m_bunkEffect = BunkEffectType.Shocked;
					break;
				case (AttackType.Speedy):
					m_bunkEffect = BunkEffectType.PooBrain;
					break;
				case (AttackType.Righteousness):
					m_bunkEffect = BunkEffectType.Boggled;
					break;
				case (AttackType.Jinx):
					m_bunkEffect = BunkEffectType.Sleepy;
					break;
	            case (AttackType.Physical):
	                m_bunkEffect = BunkEffectType.All;
	                break;
			}
		}
		#endregion

	    #region BattleAction Virtual

	    public override void ExecuteAction(EndActionCallBack endAction)
	    {
			// usedAction is set only after the executor has been started.
			base.ExecuteAction (endAction);

	        m_owner.info.usedAction = true;
	    }

	    #endregion
	}
}
