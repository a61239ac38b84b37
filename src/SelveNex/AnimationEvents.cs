/*
 * Gives the GameObject a TriggerAttack method that takes an int and performs no action.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
	public class AnimationEvents : MonoBehaviour {
		void TriggerAttack(int enabled) {
		}
	}
}
