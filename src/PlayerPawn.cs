using System;

using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Base of the characters the player leads. Its PlayerController sits on the same object and
	/// moves it; the speeds here are what the controller and its state machine read.
	/// </summary>
	public class PlayerPawn : Pawn
	{
		#region Fields

		public float runSpeed = 6.0f;
		public float gravity = 20.0f;
		public float jumpAcceleration = 20.0f;

		protected PlayerController m_playerController;

		#endregion

		#region Unity Methods

		protected override void Awake()
		{
			base.Awake();
			m_playerController = GetComponent<PlayerController>();
		}

		#endregion

		public PlayerController GetController()
		{
			return m_playerController;
		}
	}
}
