/*
 * Basic attack whose timings and settings depend on Marceline's form. Each property returns the
 * wolf-form value while the linked pawn info exists and reports usingSuperAbility, and the normal
 * value otherwise. If m_pawnInfo is unassigned, Unity's implicit bool conversion yields false, so
 * the normal durations and m_settings are used.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class MarcelineBasicAbility : BasicAbility
	{
		#region Serialized Variables

		[SerializeField]
		public AbilitySettings m_wolfsettings;

		[SerializeField]
		private MarcelinePawnInfo m_pawnInfo;

		[SerializeField, HideInInspector]
		protected float m_wolfFormApproachDuration;

		[SerializeField, HideInInspector]
		protected float m_wolfFormReturnDuration;

		[SerializeField, HideInInspector]
		protected float m_wolfFormAnimationDuration;
		#endregion

		#region Properties
		protected override float approachDuration
		{
			get
			{
				return m_pawnInfo && m_pawnInfo.usingSuperAbility ? m_wolfFormApproachDuration : m_approachDuration;
			}
		}

		protected override float returnDuration
		{
			get
			{
				return m_pawnInfo && m_pawnInfo.usingSuperAbility ? m_wolfFormReturnDuration : m_returnDuration;
			}
		}

		protected override float animationDuration
		{
			get
			{
				return m_pawnInfo && m_pawnInfo.usingSuperAbility ? m_wolfFormAnimationDuration : m_animationDuration;
			}
		}

		public override AbilitySettings Settings
		{
			get
			{
				return m_pawnInfo && m_pawnInfo.usingSuperAbility ? m_wolfsettings : m_settings;
			}
		}
		#endregion
	}
}
