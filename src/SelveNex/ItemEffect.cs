/*
 * Timed modifiers for battle pawns. StatsModifier counts down a duration and its Update returns
 * true once the count runs out, while Renew resets it. BunkEffectModifier adds pooled VFX attached
 * to each pawn's neck, picking the VFX type from the effect flag. ItemEffect can also heal its
 * owner on each Update before the countdown. MagicDefenceStats bundles an attack type, a defence
 * type and an attack modifier.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	[System.Serializable]
	public struct MagicDefenceStats
	{
		public AttackType attackType;
		public DefenceType defenceType;
		public float attackModifier;

		public MagicDefenceStats(AttackType at, DefenceType dt, float am)
		{
			attackType = at;
			defenceType = dt;
			attackModifier = am;
		}
	}

	public class StatsModifier
	{
		protected IBattlePawn m_instigator;
		protected int m_duration;
	    protected BunkEffectType m_bunkEffectType;
		protected StatModifierType m_modifierType;
		protected StatBuffType m_buffType;

	    public StatsModifier(StatModifierType modifiebleStat, StatBuffType buffType, IBattlePawn instigator, int duration, BunkEffectType bunkEffectType)
		{
			m_instigator = instigator;
			m_bunkEffectType = bunkEffectType;
			m_duration = duration;
			m_modifierType = modifiebleStat;
			m_buffType = buffType;
		}

		public BunkEffectType bunkEffectType
		{
			get { return m_bunkEffectType; }
		}

		public IBattlePawn instigator
		{
			get { return m_instigator; }
		}

		public int duration
		{
			get { return m_duration; }
			set { m_duration = value; }
		}

		public void Renew(int duration)
		{
			m_duration = duration;
		}

		/// <summary>
		/// Decrements first, then tests, so a duration of 3 returns false, false, true; a duration
		/// of 0 or less returns true on the first call.
		/// </summary>
		public virtual bool Update()
		{
			return --m_duration <= 0;
		}
	}

	public class BunkEffectModifier : StatsModifier
	{
		int m_VFXType;
		/// <summary>
		/// Two slots, indexed by the pawn's position in the array passed to PlayVFX; null slots
		/// mean nothing is playing there.
		/// </summary>
		ATVFXObject[] m_vfx = new ATVFXObject[2];

		public BunkEffectModifier(StatModifierType modifiebleStat, StatBuffType buffType, IBattlePawn instigator, int duration, BunkEffectType bunkEffectType)
			: base(modifiebleStat, buffType, instigator, duration, bunkEffectType)
		{
	        // bunkEffectType is a power-of-two flag, and its bit index offsets from VFXPool.ObjectType.PooBrain:
	        // a flag of 4 gives PooBrain + 2.
	        m_VFXType = (int)Mathf.Log((int)bunkEffectType, 2) + (int)VFXPool.ObjectType.PooBrain;
		}

		public void PlayVFX(PawnInfo[] pawns)
		{
			for (int i = 0; i < pawns.Length; ++i)
			{
				// Each pawn gets its own pooled object spawned at its neck and then attached to
				// it, so the effect follows the pawn.
				m_vfx[i] = Singleton<VFXPool>.Instance.GetFromPool(m_VFXType, pawns[i].neck.position, false) as ATVFXObject;
				m_vfx[i].PlayVFX(m_VFXType);
				m_vfx[i].AttachToNeck(pawns[i]);
			}
		}

		public void StopVFX()
		{
			// Only non-null slots are stopped, and each slot is cleared so a repeated call does
			// nothing.
			for (int i = 0; i < m_vfx.Length; ++i)
			{
				if (m_vfx[i] != null)
				{
					m_vfx[i].Stop();
					m_vfx[i] = null;
				}
			}
		}

	    public void StopVFX(int teamMember) {
	        // Slot index is teamMember + 1, so team member 0 clears slot 1.
	        if (m_vfx[teamMember + 1] != null) {
	            m_vfx[teamMember+1].Stop();
	            m_vfx[teamMember+1] = null;
	        }
	    }

		public void PauseVFX(bool pause)
		{
			for (int i = 0; i < m_vfx.Length; ++i)
			{
				if (m_vfx[i] != null)
				{
					// Sets the active state of each live VFX object directly to the given value.
					m_vfx[i].gameObject.SetActive(pause);
				}
			}
		}
	}

	public class ItemEffect : StatsModifier
	{
		ItemEffectType m_itemEffectType;
		AttackType m_attackType;
		int m_strength;
	    PawnInfo m_ownerInfo;

		public ItemEffect(StatModifierType modifiebleStat, StatBuffType buffType, IBattlePawn instigator, ItemEffectType effectType, int duration, int strength, BunkEffectType bunkEffectType, AttackType attackType, PawnInfo info) 
			: base (modifiebleStat, buffType, instigator, duration, bunkEffectType)
		{
			m_itemEffectType = effectType;
			m_attackType = attackType;
	        m_ownerInfo = info;
	        m_strength = strength;
		}

		public ItemEffectType itemEffectType
		{
			get { return m_itemEffectType; }
		}

		public AttackType attackType
		{
			get { return m_attackType; }
		}

		public int strength
		{
			get { return m_strength; }
			set { m_strength = value; }
		}

		public override bool Update()
		{
			// Healing is applied on every tick, including the last, so a healing effect with
			// duration 3 heals three times before it reports expiry.
			if (m_itemEffectType == ItemEffectType.Healing)
			{
	            m_ownerInfo.TryHeal(m_instigator, m_strength, false, true);
			}
			return base.Update();
		}
	}
}
