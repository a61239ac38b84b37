/*
 * Contract for setting up a unique ID, optionally forced, reporting success as a bool, and reading
 * the ID back as a string.
 */
using UnityEngine;

namespace Sellaren
{
	public interface ISavable
	{
		bool InitUniqueID(bool forced = false);
		string GetID();
	}
}
