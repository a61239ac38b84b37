/*
 * An object pool keyed by the ObjectType enum. Awake copies the serialized poolObjects array into
 * the base class's m_objectPoolArray before calling base.Awake, so the base initialization works
 * on those entries.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class VFXPool : GenericObjectPool<BaseObject, VFXPool.ObjectType, VFXPool>
    {
        [HideInInspector]
        public VFXPoolObject[] poolObjects;

        protected override void Awake()
        {
            // The order matters: assigning after base.Awake would leave the base to run with
            // whatever m_objectPoolArray held before.
            m_objectPoolArray = poolObjects;
            base.Awake();
        }

        /// <summary>
        /// Unity stores enum fields as their integer value, so new members should only be appended
        /// at the end. Inserting or reordering members shifts every later value and silently remaps
        /// values that are already serialized.
        /// </summary>
        public enum ObjectType
        {
            /// <summary>
            /// None is the first member and so has the value 0, which is also the default for any
            /// unset ObjectType field.
            /// </summary>
            None,

            // Hit Effects
            BasicHit,
            IceHit,
            FireHit,
            ElectroHit,
            SwiftHit,
            RighteousnessHit,
            JinxHit,

            // Status Effects
            PooBrain,
            Sleepy,
            Boggled,
            Shocked,
            Flumped,
            FlipOut,
            Freeze,
            OverHeat,

            // UseItems 
            UseItemGeneric,
            UseItemBuff,
            UseItemDeBuff,
            Heal,
            Revive,
            Cure,

            // FlashEffects
            BasicFlash,
            IceFlash,
            FlameFlash,
            ElectroFlash,
            SwiftFlash,
            RighteousnessFlash,
            JinxFlash,

            // Lightsword Power
            BlueFlameFlash,

            // Two-Parter Hits (Spinning Slam)
            IceHitSlam,
            FireHitSlam,
            RighteousnessHitSlam,
            JinxHitSlam,
            ElectroHitSlam,

            // Gooby tag
            GooExplosion,

            GroundEnter,
            GroundExit,

            MagicImplosion,

            //Cannon Ball fx
            CannonballHitWater,
            CannonballHitBoat,
            CannonballHitGround,

            // Destructible objs FX
            DestructibleSmallCK,
            DestructibleLargeCK,
            /// <summary>
            /// CannonMuzzleFlash sits among the destructible entries; moving it into the cannonball
            /// group would change its value and every value after it.
            /// </summary>
            CannonMuzzleFlash,
            DestructibleLargeIK,
            DestructibleLandMI,
            DestructibleSeaMI,
            DestructibleSeaRaft,
            DestructibleLargeEF,
            DestructibleSmallEF,
            DestructibleStinkWeedEF,
            DestructibleVineEF,
            DestructibleBushEF,
            DestructibleMedCK,

            // BMO Powers
            BMOElectroSmallActive,
            BMOElectroMediumActive,
            BMOElectroMediumHit,
            BMOElectroPowerIdle,
            BMORighteousnessFlash,
            BMOFireFlash,
            BMOIceFlash,
            BMORighteousnessHit,
            BMOFireHit,
            BMOIceHit,

            ChestCoinExplosion,

            AttackGemFire,
            AttackGemIce,
            AttackGemElectro,
            AttackGemJinx,
            AttackGemRighteousness,
            AttackGemSpeedy,


            //Pickups
            PickupGeneric,

            // Laser Beam hit
            IceLaserFlash,
            FlameLaserFlash,
            ElectroLaserFlash,
            SwiftLaserFlash,
            RighteousnessLaserFlash,
            JinxLaserFlash,

            // Flame Guard cannon
            FlameMagicBolt,
            FlameMagicOrb,
            FlameGuardMagicContact,
            FlameGuardDirectContact,

            // Battle Cube jinx shots
            JinxBlee,
            JinxDerp,
            JinxArf,
            JinxCancel,
            JinxZap,
            JinxSparkle,

            // Magic rifle projectiles
            MagicRifleElectroProj,
            MagicRifleIceProj,
            MagicRifleFireProj,
            MagicRifleSpeedyProj,
            MagicRifleRighteousProj,
            /// <summary>
            /// C# allows a trailing comma after the last enum member, so new members can be added
            /// below it.
            /// </summary>
            MagicRifleJinxProj,
        }
    }
}
