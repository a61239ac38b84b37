/*
 * Ranged shot where each "Fire" animation event lights up one mesh side: the side's gradient fades
 * down, the bolt fires, then the gradient fades back up. Execute runs the base sequence and raises
 * m_blocked. It then waits for FireBolt to clear the block and for the projectile to deactivate,
 * and starts EndAction itself. m_boltCounter picks the side, so side i uses m_meshes[i].
 */
using UnityEngine;
using System.Collections;

namespace Sellaren
{
    namespace SelveNex
    {
        public class BattleCubeJinxShot : RangedAttack
        {
            [SerializeField] float m_preFierDuration = 0.2f;
            [SerializeField] float m_postFierDuration = 0.4f;
            [SerializeField] SkinnedMeshRenderer[] m_meshes;

            protected int m_boltCounter; 

            public override void Init(BattleAction action)
            {
                base.Init(action);

                // Default projectile. BattleCubeColorburstSpinshot replaces it on each roll.
                m_poolType = (int)VFXPool.ObjectType.JinxSparkle; 
            }     

            protected override IEnumerator Execute()
            {
                m_boltCounter = 0;

                yield return base.Execute();

                m_blocked = true;

                // FireBolt clears the block, and subclasses can keep it raised across several
                // bolts.
                while(m_blocked == true)
                {
                    yield return null;
                }

                // The action ends only after the last projectile is gone.
                while(m_projectile != null && m_projectile.gameObject.activeSelf == true)
                {
                    yield return null;
                }

                StartCoroutine(EndAction());
            }

            private IEnumerator LightUpSide(int side)
            {
                float gradient = 1.0f;

                float timer = 0;

                // Pre FX
                while(timer < m_preFierDuration)
                {
                    timer += UpdateManager.deltaTime;

                    if(timer > m_preFierDuration)
                    {
                        timer = m_preFierDuration;
                    }

                    // The gradient falls from 1 to 0 over the pre-fire time, e.g. 0.5 at 0.1 s of
                    // 0.2 s. With a duration of zero, the loop is skipped and the bolt fires at
                    // once.
                    gradient = 1 - timer / m_preFierDuration;

                    // Renderer.material gives this renderer its own material instance, so only
                    // this side's mesh changes.
                    m_meshes[side].material.SetFloat("_GradientControl", gradient);

                    yield return null;
                }

                m_meshes[side].material.SetFloat("_SwitchGradient", 0.0f);

                // Fire !
                FireBolt();

                // Post FX
                timer = 0;

                while (timer < m_postFierDuration)
                {
                    timer += UpdateManager.deltaTime;

                    if (timer > m_postFierDuration)
                    {
                        timer = m_postFierDuration;
                    }

                    // The gradient rises back from 0 to 1 over the post-fire time.
                    gradient = timer / m_postFierDuration;

                    m_meshes[side].material.SetFloat("_GradientControl", gradient);

                    yield return null;
                }

                m_meshes[side].material.SetFloat("_SwitchGradient", 1.0f);
            }

            protected virtual void FireBolt()
            {
                base.Fire();
                m_blocked = false;
            }


            public override void HandleAnimationEvent(string key)
            {
                switch (key)
                {
                    case "Fire":
                        StartCoroutine(LightUpSide(m_boltCounter));
                        break;
                    default:
                        base.HandleAnimationEvent(key);
                        break;
                }
            }

        }
    }
}
