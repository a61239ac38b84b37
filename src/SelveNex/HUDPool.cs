/*
 * A pool of HUD objects. Awake passes the hidden poolObjects array to the base, and each fetched
 * object is placed under the HUD transform.
 */
namespace Sellaren.SelveNex
{
	using System;
	using UnityEngine;

	[Serializable]
	public class HUDPool : GenericObjectPool<BaseObject, HUDPool.ObjectType, HUDPool>
	{
		public enum ObjectType {
			BattlePopUp,
			BunkEffectPopUp,
			PlayerHeartIcon,
			EnemyHealthBar,
			StatsPopUp,
		}

		[HideInInspector]
		public HUDPoolObject[]		poolObjects;

		[SerializeField]
		private Transform			m_hudTransform;

		protected override void Awake()
		{
			m_objectPoolArray = poolObjects;

			base.Awake();
		}

		public override BaseObject GetFromPool(int cloneType, Vector3 position, bool activate = true)
		{
			BaseObject obj = base.GetFromPool(cloneType, position, activate);
			// Reparents every fetched object under m_hudTransform, whatever its type.
			obj.transform.SetParent(m_hudTransform);
			return obj;
		}
	}
}
