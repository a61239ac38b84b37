namespace Sellaren.SelveNex {
	
	/// <summary>
	/// Camera zone type.
	/// </summary>
	public enum CameraZoneType {
		/// <summary>
		/// Reposition is 0, the default for unset zones.
		/// </summary>
		Reposition,
	    OverrideHeight,
	}

}
