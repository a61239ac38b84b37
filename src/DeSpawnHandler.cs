namespace Sellaren {
	
	/// <summary>
	/// Pawn despawn handler delegate
	/// </summary>
	public delegate void DeSpawnHandler(Pawn pawn);

}
