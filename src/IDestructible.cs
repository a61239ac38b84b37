using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Contract for objects that take damage and die; every optional Hurt flag defaults to false
	/// and weaponID to -1.
	/// </summary>
	public interface IDestructible
	{
	    bool IsAlive();
	    Vector3 position { get; set; }
		int score { get; }
		int killedByID { get; } // The ID of the weapon that hurt this the last time. Used by scoring system
	    GameObject go { get; }
		
	    /// <summary>
	    /// Hurt the IDestructible with set amount of damage.
	    /// </summary>
	    /// <param name="damage">Damage multiplicator.</param>
	    /// <param name="forced">If set to <c>true</c> forced.</param>
	    /// <param name="owner">Owner.</param>
	    /// <param name="weaponID">Weapon I.</param>
	    /// <param name="noFlash">If set to <c>true</c> no flash.</param>
	    /// <param name="heavyDamage">If set to <c>true</c> heavy damage.</param>
	    /// <param name="noCooldown">If set to <c>true</c> no cooldown.</param>
	    /// <param name="noSound">If set to <c>true</c> no sound.</param>
	    void Hurt(float damage, bool forced = false, GameObject owner = null, int weaponID = -1, bool noFlash = false, bool heavyDamage = false, bool noCooldown = false, bool noSound = false);
		/// <summary>
		/// Ends the object directly, without going through Hurt.
		/// </summary>
		void Die();
	}
}
