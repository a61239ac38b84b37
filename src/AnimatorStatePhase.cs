/*
 * Two phases of an animator state: Enter, with value 0, and Exit, with value 1.
 */
using UnityEngine;

namespace Sellaren
{
	public enum AnimatorStatePhase
	{
		Enter,
		Exit
	}
}
