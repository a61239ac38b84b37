/*
 * Adds targeting to battle actions. It provides a target type, an area size taken from the ability
 * table, and a target list kept on the executor together with its average position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public abstract class TargetableAction : BattleAction
	{
		protected Vector3 m_targetPosition;
		protected TargetType m_targetType;
		protected int m_size = 1;

		public TargetableAction(IBattlePawn pawn, BattleActionType actionType, string name, string id)
	        : base (pawn, actionType, name, id)
	    {
		}

		public virtual TargetType targetType
	    {
			get { return m_targetType; }
			set { m_targetType = value; }
	    }

		public virtual bool canSeeDeadPeople
		{
			get { return false; }
		}

		public virtual int size
		{
			get { return m_size; }
			set { m_size = value; }
		}

		public List<IBattlePawn> targets
		{
			get { return m_actionExecutor.currentTargets; }
			// Storing targets also recomputes targetPosition as their mean position, using the
			// decoy's position when the target's battlePosition has one. For example, targets at
			// x=0 and x=4 give x=2.
			set
			{
				m_actionExecutor.currentTargets = value;
				m_targetPosition = Vector3.zero;

				int count = value.Count;
				for (int i = 0; i < count; ++i)
				{
	                m_targetPosition += value[i].battlePosition.decoy == null ? value[i].pos : value[i].battlePosition.decoy.transform.position;
				}

				m_targetPosition /= (float)value.Count;
	        }
	    }

		public Vector3 targetPosition
	    {
			get { return m_targetPosition; }
			set { m_targetPosition = value; }
	    }

	    protected virtual void InitializeData(Google2u.AbilitiesRow abilityData)
	    {
			m_size = abilityData.Size;
			
			// Auto is resolved from size: 0 gives Melee, and any other size gives AreaOfEffect.
			if (m_targetType == TargetType.Auto)
			{
	            m_targetType = m_size == 0 ? TargetType.Melee : TargetType.AreaOfEffect;
			}
	    }
	}
}
