using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Makes sea loot float: once it has been placed (initialized), it rises from where it was
	/// spawned up to the water surface and then rides the waves with a small bob of its own.
	/// </summary>
	public class FloatingObject : BaseObject
	{
		[Tooltip("Units per second the object rises or sinks towards the water surface")]
		[SerializeField]
		private float m_riseSpeed = 1.0f;
		[SerializeField]
		private float m_bobbingSpeed = 2.0f;
		[SerializeField]
		private float m_bobbingHeight = 0.1f;

		[HideInInspector]
		public bool initialized;

		private Poseidon m_poseidon;
		private OceanProperties m_ocean;
		private float m_currentBobbing;

		#region Monobehaviour Methods
		protected override void Awake()
		{
			base.Awake();

			SelveNexGame.ATInstance.GetPoseidon(HandlePoseidonSpawned);
		}
		#endregion

		private void HandlePoseidonSpawned(Poseidon poseidon)
		{
			m_poseidon = poseidon;
			m_ocean = new OceanProperties(m_poseidon.WaterMaterial);
		}

		public override void DoUpdate()
		{
			// Nothing floats until the object is placed and the ocean exists.
			if (!initialized || !m_poseidon)
			{
				return;
			}

			m_currentBobbing += m_bobbingSpeed * UpdateManager.deltaTime;
			Vector3 surface = m_ocean.GetHeightAdjusted(m_poseidon, transform.position);
			surface.y += Mathf.Sin(m_currentBobbing) * m_bobbingHeight;

			Vector3 position = transform.position;
			position.y = Mathf.MoveTowards(position.y, surface.y, m_riseSpeed * UpdateManager.deltaTime);
			transform.position = position;
		}
	}
}
