using System;

using UnityEngine;

namespace Sellaren
{
	/// <summary>
	/// Base of the characters the game drives. A pawn handed out by EnemiesPool is marked
	/// fromPool and goes back to the pool (deactivated) when it despawns instead of being
	/// destroyed.
	/// </summary>
	public class AIPawn : Pawn
	{
		#region Fields

		[SerializeField]
		private string m_voiceIdentifier = string.Empty;

		[NonSerialized]
		public bool fromPool;

		[NonSerialized]
		public Habitat habitat;

		#endregion

		#region Properties

		/// <summary>
		/// Prefix of this character's voice events; the event names are appended to it.
		/// </summary>
		public string VoiceIdentifier
		{
			get { return m_voiceIdentifier; }
		}

		#endregion

		#region Unity Methods

		protected override void OnDestroy()
		{
			UnloadAudioBanks();
			base.OnDestroy();
		}

		#endregion

		#region Virtual Methods

		protected virtual void UnloadAudioBanks()
		{
		}

		protected override void DeSpawn()
		{
			if (fromPool)
			{
				base.gameObject.SetActive(false);
				return;
			}
			base.DeSpawn();
		}

		#endregion
	}
}
