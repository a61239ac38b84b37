/*
 * A serializable pool of BaseObject instances indexed by GeneralPool.ObjectType. Awake hands the
 * inspector array to the generic base before the base's own Awake runs. GetFromPool turns away
 * negative types before the base lookup.
 */
namespace Sellaren.SelveNex
{
	using System;
	using UnityEngine;

	[Serializable]
	public class GeneralPool : GenericObjectPool<BaseObject, GeneralPool.ObjectType, GeneralPool>
	{
		/// <summary>
		/// Each value is used as an int clone type, so the numbers must stay stable.
		/// </summary>
		public enum ObjectType
		{
			// sorry 'None' I would use 0, but I'd rather not have to update 
			// all the columns everytime I want to add a new object :)
			None						= -1,
			BasicProjectile				= 0,
			IceProjectile				= 1,
			FlameProjectile				= 2,
			ElectroProjectile			= 3,
			SwiftProjectile				= 4,
			RighteousnessProjectile		= 5,
			JinxProjectile				= 6,
			BlueFlameProjectile			= 7,
			Bolt						= 8,
			Bone						= 9,
			CursedSpear					= 10,
			FishingRod					= 11,
			Harpoon1					= 12,
			Harpoon2					= 13,
			NativeSpear					= 14,
			Plunger						= 15,
			Trident						= 16,
			WoodenSpoon					= 17,
			GrogBottle					= 18,
			ShipCannonball				= 19,
			BattleCubeFireBolt			= 20,
			BattleCubeIceBolt			= 21,
			BattleCubeElectroBolt		= 22,
			BattleCubeJinxBolt			= 23,
			BattleCubeRighteousnessBolt = 24,
			BattleCubeSwiftBolt			= 25,
			EnemyIndicator				= 26,
			IceLaserProjectile			= 27,
			FlameLaserProjectile		= 28,
			ElectroLaserProjectile		= 29,
			SwiftLaserProjectile		= 30,
			RighteousnessLaserProjectile= 31,
			JinxLaserProjectile			= 32,
			PlayerHeartIconPauseMenu	= 33,
		}

		[SerializeField]
		private GeneralPoolObject[]	m_poolObjects;

		protected override void Awake()
		{
			// The serialized array is given to the base field before base.Awake runs.
			m_objectPoolArray = m_poolObjects;
			
			base.Awake();
		}

		public override BaseObject GetFromPool(int cloneType, Vector3 position, bool activate = true)
		{
			// Negative types such as None (-1) log an error naming the enum value and return null,
			// so callers must handle a null result.
			if (cloneType < 0)
			{
				Debug.LogError("Trying to get an invalid object type (" + (ObjectType)cloneType + "). Returning null...");
				return null;
			}

			BaseObject obj = base.GetFromPool(cloneType, position, activate);
			return obj;
		}
	}
}
