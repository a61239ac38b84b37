using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// This will track when a given GameObject should go up and down according to the map's height (usually for props).
    /// </summary>
    public class TrackOcean : BaseObject
	{
		private Poseidon m_poseidon;
		private OceanProperties m_ocean;

		#region Monobehaviour Methods
		protected override void Awake()
		{
			base.Awake();

			SelveNexGame.ATInstance.GetPoseidon(HandlePoseidonSpawned);
		}
		#endregion

		/// <summary>
		/// Called once the ocean exists, which may be after Awake; until then DoUpdate does
		/// nothing.
		/// </summary>
		private void HandlePoseidonSpawned(Poseidon poseidon)
		{
			m_poseidon = poseidon;
			m_ocean = new OceanProperties(m_poseidon.WaterMaterial);
		}

		public Vector3 GetAdjustedPosition()
		{
			// Throws if called before Poseidon is registered, since m_ocean is still null.
			return m_ocean.GetHeightAdjusted(m_poseidon, transform.localPosition);
		}

		public override void DoUpdate()
		{
			if (!m_poseidon)
			{
				return;
			}

			transform.localPosition = m_ocean.GetHeightAdjusted(m_poseidon, transform.localPosition);
		}
	}
}
