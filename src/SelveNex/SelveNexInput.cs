using Sellaren;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Provides input for the game.
	/// </summary>
	public class SelveNexInput : Singleton<SelveNexInput>
	{
		//===============================================
		// Unity Methods
		//===============================================
		protected override void Awake()
		{
			base.Awake();
		}
	}
}
