/*
 * Localization categories, numbered implicitly in order from Generic at 0 to Cutscenes at 4.
 */
using UnityEngine;

namespace Sellaren
{
	public enum LocalizationType
	{
		Generic,
		Combat,
		Items,
		Quests,
        Cutscenes
	}
}
