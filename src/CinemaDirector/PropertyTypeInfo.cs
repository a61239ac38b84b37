using System;

namespace CinemaDirector
{
	/// <summary>
	/// Defines the different properties of an Actor Track.
	/// </summary>
	public enum PropertyTypeInfo
	{
		/// <summary>
		/// None is 5, not 0, so a default-initialised value reads as Color.
		/// </summary>
		Color,
		Double,
		Float,
		Int,
		Long,
		None,
		Quaternion,
		Vector2,
		Vector3,
		Vector4
	}
}
