using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Where the boat is parked beside a dock: the boat takes this transform's position and
	/// rotation when the party boards or leaves it.
	/// </summary>
	public class BoatAnchor : MonoBehaviour
	{
	}
}
