using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// A group of renderers that show either their active or their inactive material, for
	/// example a shrine that lights up once solved. The state is kept in player progress and
	/// restored once progress has loaded.
	/// </summary>
	public class MaterialStateGroup : BaseObject, ISavable
	{
		[UniqueIdentifier][SerializeField] string uniqueId = string.Empty;
		[SerializeField] private Renderer[] m_renderers = null;
		[SerializeField] private Material m_activeMaterial = null;
		[SerializeField] private Material m_inactiveMaterial = null;
		[SerializeField] private bool m_initialActivated = false;

		private SelveNexGame m_atGame = null;
		private bool m_activated;

		public bool activated
		{
			get { return m_activated; }
		}

		// ISavable implementation.
		public string GetID()
		{
			if (uniqueId == string.Empty)
			{
				Debug.LogError("[FIX!!!] Empty Unique ID for ISavable MaterialStateGroup " + name, this);
				return name + "_" + GetInstanceID();
			}
			else
			{
				return uniqueId;
			}
		}

		public bool InitUniqueID(bool forced = false)
		{
			if (uniqueId == string.Empty || forced)
			{
				uniqueId = System.Guid.NewGuid().ToString();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Gives every renderer of the group the active or the inactive material.
		/// </summary>
		public void SetMaterialsActive(bool active)
		{
			m_activated = active;

			Material material = active ? m_activeMaterial : m_inactiveMaterial;
			for (int i = 0, max = m_renderers.Length; i < max; i++)
			{
				m_renderers[i].sharedMaterial = material;
			}
		}

		protected override void Start()
		{
			base.Start();

			SetMaterialsActive(m_initialActivated);

			m_atGame = SelveNexGame.ATInstance;

			// Saving is hooked only after loading, so a save cannot record the initial state over
			// saved data that has not been applied yet.
			if (!m_atGame.playerProgress.isLoaded)
			{
				m_atGame.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
			}
			else
			{
				LoadProgress();
				m_atGame.playerProgress.OnBeforeSave += OnPlayerProgressBeforeSave;
			}
		}

		private void OnPlayerProgressLoaded()
		{
			m_atGame.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;

			LoadProgress();

			m_atGame.playerProgress.OnBeforeSave += OnPlayerProgressBeforeSave;
		}

		private void LoadProgress()
		{
			MaterialGroupState state = m_atGame.playerProgress.GetMaterialGroupState(GetID());
			if (state != null)
			{
				SetMaterialsActive(state.activated);
			}
		}

		private void OnPlayerProgressBeforeSave()
		{
			m_atGame.playerProgress.SaveMaterialStateGroup(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (m_atGame != null && m_atGame.playerProgress != null)
			{
				m_atGame.playerProgress.OnBeforeSave -= OnPlayerProgressBeforeSave;
				m_atGame.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
			}
		}
	}
}
