/*
 * Keeps a skydome centred on the current player and picks the zone's sky and fog from a location
 * mask texture. The player's ground position is mapped into mask UVs over a fixed world rectangle.
 * The mask's green channel selects a zone in m_zonesSettings, and its bilinear red channel gives
 * both the override sky's transparency and the blend factor from element 0's fog toward the zone's
 * fog. DoUpdate refreshes these values each update while a mask is set, and DoLateUpdate moves the
 * dome to the player, flattened to height zero outside the Battle and Training states.
 */
using UnityEngine;
using System;

namespace Sellaren.SelveNex
{
    public class Skydome : Singleton<Skydome>, ILateUpdateObject
    {
        [Serializable]
        private class ZoneSettings
        {
            /// <summary>
            /// Assigned to the override renderer when this zone's index is entered. It is never
            /// used for index 0.
            /// </summary>
            public Material skydomeMaterial;

            public Color fogColor = new Color(169, 202, 220);

            public float fogDensity = 1f;
        }

        [SerializeField]
        private MeshRenderer m_defaultRenderer;

        [SerializeField]
        private MeshRenderer m_overrideRenderer;

        /// <summary>
        /// When null, none of the zone, fog or material logic runs, and the dome only follows the
        /// player.
        /// </summary>
        [SerializeField]
        private Texture2D m_locationMask;

        /// <summary>
        /// Indexed directly by the mask's green value, so the array must cover every green value
        /// present in the mask.
        /// </summary>
        [SerializeField, Tooltip("Settings of the kingdoms. Element 0 is default")]
        private ZoneSettings[] m_zonesSettings;

        [SerializeField]
        private Vector3 m_offset;

        /// <summary>
        /// The -1 starting value cannot match a red-channel value in the 0 to 1 range, so the first
        /// transparency is always applied.
        /// </summary>
        private float m_lastTransparency = -1;

        private int m_lastIndex = -1;

        private int m_transparencyPropertyId;

        private ZoneSettings m_defaultSettings;

        private Pawn m_player;

        private int m_maskWidth;

        private int m_maskHeight;

        /// <summary>
        /// A copy of the mask's pixels taken once in Awake, so the per-frame zone lookup indexes an
        /// array instead of reading the texture.
        /// </summary>
        private Color32[] m_maskBuffer;

        private bool m_ignoreHeight;

        /// <summary>
        /// The world area covered by the mask: x and width map world x, y and height map world z.
        /// For example, a player at x 391, z 957 maps to uv ((391+2359)/5500, (957+1793)/5500) =
        /// (0.5, 0.5).
        /// </summary>
        private static Rect s_worldBounds = new Rect(-2359, -1793, 5500, 5500);

        private static string s_transparencyPropertyName = "_Transparency";

        protected override void Awake()
        {
            base.Awake();

            m_transparencyPropertyId = Shader.PropertyToID(s_transparencyPropertyName);

            if (m_locationMask != null)
            {
                m_maskWidth = m_locationMask.width;
                m_maskHeight = m_locationMask.height;

                Color32[] ptr = m_locationMask.GetPixels32();
                int len = ptr.Length;

                m_maskBuffer = new Color32[len];
                for (int i = 0; i < len; ++i)
                {
                    m_maskBuffer[i] = ptr[i];
                }

                // The default settings are taken only when a mask exists, which is also the only
                // case in which SetFogSettings runs.
                m_defaultSettings = m_zonesSettings[0];
            }
            else
            {
                m_maskBuffer = new Color32[0];
            }

            var selveNex = SelveNexGame.ATInstance;
            selveNex.OnGameStateChanged += HandleGameStateChanged;
            // m_ignoreHeight is set here and kept current by the state-change handler.
            UpdateIgnoreHeight(selveNex.inGameState);

            UpdateManager.Instance.RegisterLateUpdate(this);
        }

        private void HandleGameStateChanged(InGameState newState, InGameState oldState)
        {
            UpdateIgnoreHeight(newState);
        }

        private void UpdateIgnoreHeight(InGameState state)
        {
            m_ignoreHeight = state != InGameState.Battle && state != InGameState.Training;
        }

        protected override void Start()
        {
            base.Start();

            var selveNex = SelveNexGame.ATInstance;
            // Registers the handler that supplies m_player. OnDestroy undoes this with
            // UnRegisterFromGetPlayer, and a leader switch also replaces m_player.
            selveNex.GetPlayer(HandlePlayerChanged);
            selveNex.party.OnLeaderSwitch += HandleLeaderSwitch;
            RenderSettings.fogMode = FogMode.ExponentialSquared;

            if (m_locationMask != null)
            {
                UpdateMaterialsAndFog();
            }
        }

        protected Vector3 GetPlayerPosition()
        {
            if (m_player != null)
            {
                return m_player.transform.position;
            }

            // With no player the origin is used, which maps to uv (2359/5500, 1793/5500), about
            // (0.43, 0.33).
            return Vector3.zero;
        }

        public override void DoUpdate()
        {
            base.DoUpdate();

            if (m_locationMask != null)
            {
                UpdateMaterialsAndFog();
            }
        }

        public void DoLateUpdate()
        {
            if (m_player != null)
            {
                var pos = m_player.transform.position;
                if (m_ignoreHeight)
                {
                    pos.y = 0;
                }

                // localPosition is set, so the offset applies in the parent's space when the dome
                // has a parent.
                transform.localPosition = pos + m_offset;
            }
        }

        /// <summary>
        /// Order matters: setting a new material resets m_lastTransparency, and
        /// SetSkydomeTransparency must then see that reset. Both cached values are stored only
        /// after all three setters have run.
        /// </summary>
        private void UpdateMaterialsAndFog()
        {
            Vector2 uv = ComputeMaskUv();
            int index = GetIndexFromTexture(uv);
            float transparency = GetTransparencyFromTexture(uv);

            SetSkydomeMaterialByIndex(index);
            SetSkydomeTransparency(transparency);
            SetFogSettings(index, transparency);

            m_lastIndex = index;
            m_lastTransparency = transparency;
        }

        private void HandlePlayerChanged(Pawn pawn)
        {
            m_player = pawn;
        }

        private void HandleLeaderSwitch(ATPlayerPawn pawn)
        {
            m_player = pawn;
        }

        private int GetIndexFromTexture(Vector2 uv)
        {
            // A uv outside 0-1 (player outside the world bounds) is clamped to the mask's edge
            // so the index stays inside the buffer.
            int x = (int)(Mathf.Clamp01(uv.x) * (m_maskWidth - 1));
            int y = (int)(Mathf.Clamp01(uv.y) * (m_maskHeight - 1));
            // Row-major index with rows along world z. For a 1024-wide mask at uv (0.5, 0.5): x =
            // y = (int)(0.5 * 1023) = 511, so i = 1024 * 511 + 511 = 523775.
            int i = (m_maskWidth * y) + x;

            return m_maskBuffer[i].g;
        }

        private float GetTransparencyFromTexture(Vector2 uv)
        {
            // Bilinear sampling blends neighbouring texels, so transparency and fog fade smoothly
            // across zone borders, while the zone index uses the nearest texel.
            return m_locationMask.GetPixelBilinear(uv.x, uv.y).r;
        }

        private Vector2 ComputeMaskUv()
        {
            var pos = GetPlayerPosition();
            return new Vector2((pos.x - s_worldBounds.x) / s_worldBounds.width, (pos.z - s_worldBounds.y) / s_worldBounds.height);
        }

        private void SetSkydomeMaterialByIndex(int index)
        {
            // Index 0 hides the override renderer and leaves only the default renderer visible. A
            // non-zero index re-enables it, and its material is swapped only when the index
            // differs from the previous frame's.
            if (index == 0)
            {
                if (m_overrideRenderer.enabled)
                {
                    m_overrideRenderer.enabled = false;
                }

                return;
            }

            if (!m_overrideRenderer.enabled)
            {
                m_overrideRenderer.enabled = true;
            }

            if (m_lastIndex == index)
            {
                return;
            }

            m_overrideRenderer.material = m_zonesSettings[index].skydomeMaterial;
            // Forces the transparency to be written onto the newly assigned material even if the
            // value is unchanged.
            m_lastTransparency = -1;
        }

        private void SetSkydomeTransparency(float transparency)
        {
            if (Mathf.Approximately(transparency, m_lastTransparency))
            {
                return;
            }

            m_overrideRenderer.material.SetFloat(m_transparencyPropertyId, transparency);
        }

        /// <summary>
        /// lerpT comes from the mask's red channel. For example, a zone density of 3 with a default
        /// of 1 at lerpT 0.25 gives 1 + 0.25 * (3 - 1) = 1.5.
        /// </summary>
        private void SetFogSettings(int index, float lerpT)
        {
            var settings = m_zonesSettings[index];
            RenderSettings.fogColor = Color.Lerp(m_defaultSettings.fogColor, settings.fogColor, lerpT);
            RenderSettings.fogDensity = Mathf.Lerp(m_defaultSettings.fogDensity, settings.fogDensity, lerpT);
        }

        /// <summary>
        /// Late-update registration is undone whenever an UpdateManager remains. The game and party
        /// handlers are removed only when a mask was set and a Game instance still exists.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (UpdateManager.HasInstance)
            {
                UpdateManager.Instance.UnregisterLateUpdate(this);
            }

            if (m_locationMask != null && Game.HasInstance)
            {
                var selveNex = SelveNexGame.ATInstance;
                selveNex.UnRegisterFromGetPlayer(HandlePlayerChanged);
                selveNex.OnGameStateChanged -= HandleGameStateChanged;

                if (selveNex.party != null)
                {
                    selveNex.party.OnLeaderSwitch -= HandleLeaderSwitch;
                }
            }
        }
    }
}
