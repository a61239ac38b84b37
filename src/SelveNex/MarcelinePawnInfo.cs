/*
 * Handles a wolf form for this player. Entering it clears defence overrides, makes each of the
 * seven listed attack types Strong and removes all current bunk effects. Leaving it only clears
 * the overrides. While in the form, ToggleWolfForm is called on the ultimate ability's executor on
 * the third new turn, on a hit of at least the current health, and at battle end. A pending
 * end-of-turn bunk effect is discarded with an immune pop-up.
 */
using System.Collections;

namespace Sellaren.SelveNex
{
	public class MarcelinePawnInfo : PlayerPawnInfo
	{
		private bool m_isInWolfForm = false;
		private int m_turnCounter = 0;

		public override bool usingSuperAbility
		{
			get
			{
				return m_isInWolfForm;
			}
		}
		
		public void WolfForm(bool into)
		{
			m_defenceModifiersOverrides.Clear();
			
			m_isInWolfForm = into;
		
			if (into)
			{
				m_turnCounter = 0;
				AddDefenceType(AttackType.Physical, DefenceType.Strong);
				AddDefenceType(AttackType.Ice, DefenceType.Strong);
				AddDefenceType(AttackType.Flames, DefenceType.Strong);
				AddDefenceType(AttackType.Electro, DefenceType.Strong);
				AddDefenceType(AttackType.Jinx, DefenceType.Strong);
				AddDefenceType(AttackType.Righteousness, DefenceType.Strong);
				AddDefenceType(AttackType.Speedy, DefenceType.Strong);

				// The types of all current effects are OR-ed into one flag mask, so a single
				// RemoveBunkEffects call clears them together.
				BunkEffectType lastEffects = 0;
				
				for(int i = 0, count = m_bunkEffects.Count; i < count; i++)
				{
					lastEffects |= m_bunkEffects[i].bunkEffectType;
				}
				
				RemoveBunkEffects(lastEffects);
			}
		}

		public override IEnumerator StartNewTurn()
		{
			yield return base.StartNewTurn();

			if (m_isInWolfForm)
			{
				// The counter is reset on entry and pre-incremented here, so turns after entry
				// count 1, 2, 3 and the form is toggled on the third.
				if(++m_turnCounter >= 3)
					(m_owner.battleActions.ultimateAbility.executor as MarcelineWolfForm).ToggleWolfForm();
			}
		}

		public override void EndBattle(bool victory)
		{
			if(m_isInWolfForm)
				(m_owner.battleActions.ultimateAbility.executor as MarcelineWolfForm).ToggleWolfForm();

			base.EndBattle(victory);
		}

		protected override void Hurt(IBattlePawn instigator, int damage, DamageType damageType = DamageType.Normal)
		{
			// The toggle runs before base.Hurt applies the damage. For example, 50 damage against
			// 50 health toggles the form first.
			if (damage >= currentHealth && m_isInWolfForm)
				(m_owner.battleActions.ultimateAbility.executor as MarcelineWolfForm).ToggleWolfForm();
			
			base.Hurt(instigator, damage, damageType);
		}

		public override void EndOfTurn()
		{
			// The pending effect is cleared before base.EndOfTurn runs, and only while alive and
			// in wolf form.
			if(m_isInWolfForm && isAlive && m_bunkEffectToApplyAtEndOfTurn != BunkEffectType.None)
			{
				ShowImmunePopUp();
				m_bunkEffectToApplyAtEndOfTurn = BunkEffectType.None;
			}

			base.EndOfTurn();
		}
	}
}
