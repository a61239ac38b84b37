/*
 * A pool of SeaLoot by loot type. Awake passes poolObjects to the base. GetFromPool turns away
 * negative types, and GetSideQuestFromPool always fetches Fish.
 */
namespace Sellaren.SelveNex
{
	using System;
	using UnityEngine;

	[Serializable]
	public class LootPool : GenericObjectPool<SeaLoot, LootPool.ObjectType, LootPool>
	{
		public enum ObjectType {
			None = -1,
			Crate,
			Bottle,
			Fish,
		}

		[HideInInspector]
		public LootPoolObject[]		poolObjects;

		protected override void Awake()
		{
			m_objectPoolArray = poolObjects;

			base.Awake();
		}

		public override SeaLoot GetFromPool(int cloneType, Vector3 position, bool activate = true)
		{
			// None (-1) or any negative type logs an error and returns null.
			if (cloneType < 0)
			{
				Debug.LogError("Trying to get an invalid object type (" + (ObjectType)cloneType + "). Returning null...");
				return null;
			}

			SeaLoot obj = base.GetFromPool(cloneType, position, activate);
			return obj;
		}

		public SeaLoot GetSideQuestFromPool(Vector3 position, bool activate = true)
		{
			// Fish is 2, so this call goes straight to the base without the negative check.
			SeaLoot obj = base.GetFromPool((int)ObjectType.Fish, position, activate);
			return obj;
		}
	}
}
