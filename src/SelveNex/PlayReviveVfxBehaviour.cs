/*
 * On state entry, takes a pooled effect with a fixed ID at the animator's position and plays it
 * with that same ID.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class PlayReviveVfxBehaviour : StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			const int ID = 20;
			ATVFXObject vfx = Singleton<VFXPool>.Instance.GetFromPool(ID, animator.transform.position) as ATVFXObject;
			vfx.PlayVFX(ID);
		}
	}
}
