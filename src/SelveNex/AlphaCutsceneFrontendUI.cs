/*
 * On Start, runs the base start logic, then initializes the serialized input bar and makes it
 * visible.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class AlphaCutsceneFrontendUI : BaseObject
	{
		[SerializeField]
		private InputBar m_inputBar;
		
		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{	
			base.Start();

			m_inputBar.Init();
			m_inputBar.SetInputBarVisibility(true);
		}
	}
}
