using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// A weapon that carries effects: each VFX prefab handed to it is created on the weapon, at
	/// its origin, and moves with it.
	/// </summary>
	public class SpecialWeapon : BaseObject
	{
		public void AddVFX(GameObject vfxPrefab)
		{
			GameObject vfx = Instantiate(vfxPrefab, base.transform);
			vfx.transform.localPosition = Vector3.zero;
			vfx.transform.localRotation = Quaternion.identity;
		}
	}
}
