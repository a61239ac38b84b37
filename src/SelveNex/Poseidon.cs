/*
 * Keeps a moving grid of pooled water tiles around the player or boat, drives the water material's
 * time and wave height from a baked height map, and spawns pooled wave peaks near the player.
 * Start builds the tile pool, reads the shared material from the first tile, hooks player events
 * and builds the first grid once a boat exists. Each Update may find the boat later. Once the
 * world has loaded, Update moves the grid while scene streaming is on and eases the wave height
 * toward the map height under the boat. OnDisable returns every tile and resets m_lastPosition so
 * the next build starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class Poseidon : BaseObject
	{
		[Header("Ocean Tiles")]
		[SerializeField]
		private GameObject	m_waterTilePrefab;
		// The grid keeps up to m_tileCount + 1 tiles a side as it moves, so this holds 17 x 17.
		[SerializeField]
		private int			m_tilePoolSize = 289; 
		/// <summary>
		/// Halved with integer division in UpdateOceanTiles, so 17 gives a half of 8 and still 16
		/// tiles are added a side.
		/// </summary>
		[Tooltip("The amount of tiles in horizontal/vertical direction")]
		[SerializeField]
		private int			m_tileCount = 16; 
		/// <summary>
		/// World units per tile; positions are divided by this to get grid cells.
		/// </summary>
		[SerializeField]
		private int			m_tileSize = 10;

		[Header("Wave Peaks")]
		[SerializeField]
		private float		m_wavePeakSpawnRadius;
		[SerializeField]
		private WavePeak	m_wavePrefab;

		[Header("Ocean Map")]
		private SelveNexGame	m_game;
		private ATPlayerPawn		m_playerPawn;
		private bool				m_hasPlayer;

		private bool			m_hasBoat;
		private Material		m_waterMaterial;
		private int				m_waveHeightID;
		private int				m_shaderExternalTime;
		private Boat			m_boat;
		/// <summary>
		/// Grid cell the tiles were last built around; UpdateOceanTiles skips rebuilding while it
		/// matches.
		/// </summary>
		private IntVector2		m_lastPosition;

		/// <summary>
		/// Inactive tiles ready for AddTile.
		/// </summary>
		private Queue<GameObject>			m_waterTiles		= new Queue<GameObject>();
		private List<GameObject>			m_activeTiles		= new List<GameObject>();
		private float						m_waveHeight		= 0.1f;
		/// <summary>
		/// Scratch list so tiles are not removed from m_activeTiles while it is being scanned.
		/// </summary>
		private List<GameObject>			m_pendingList		= new List<GameObject>();
		/// <summary>
		/// Maps each grid cell to its tile, so a cell never gets two tiles.
		/// </summary>
		private Dictionary<IntVector2, GameObject>	m_occupiedTiles = new Dictionary<IntVector2, GameObject>(); 

		[SerializeField]
		private Vector2	m_mapSize;
		[SerializeField]
		[HideInInspector]
		private float[]	m_heightmap;
		[SerializeField]
		[HideInInspector]
		private bool[]	m_tileAllowed;
		[SerializeField]
		private int		m_size;
		/// <summary>
		/// World position where the mapped area begins.
		/// </summary>
		[SerializeField]
		private Vector3	m_minCorner;
		/// <summary>
		/// World extent of the map; its x and z map onto m_size cells.
		/// </summary>
		[SerializeField]
		private Vector3	m_textureSize;

		public Material WaterMaterial // This is used from outside, make sure it still exists.
		{
			get
			{
				return m_waterMaterial;
			}
		}

		public float waveHeight 
		{
			get 
			{
				return m_waveHeight;
			}
			set 
			{ 
				// The material is written only on a real change, and it must already exist, so set
				// this only after Start.
				if(m_waveHeight != value)
				{
					m_waveHeight = value;
					m_waterMaterial.SetFloat(m_waveHeightID, value);
				}
			}
		}

		[SerializeField]
		private float m_waveHeightChangeSpeed = 0.1f;
		private float m_targetWaveHeight;

		/// <summary>
		/// Capacity matches the 20 waves made in InitializeWavePeaks.
		/// </summary>
		private Stack<WavePeak> m_wavePool = new Stack<WavePeak>(20);

		#region Monobehaviour Methods
		protected override void Awake ()
		{
			base.Awake ();
			
			// Property IDs are looked up once and reused in every SetFloat call.
			m_waveHeightID 			= Shader.PropertyToID("_WaveHeight");
			m_shaderExternalTime	= Shader.PropertyToID("_ExternalTime");
		}

		/// <summary>
		/// Prefers the player over the boat and falls back to the origin with an error. Position
		/// (23, 0, -14) with tileSize 10 gives cell (2, -1).
		/// </summary>
		private IntVector2 GetFollowPosition()
		{
			Vector3 position = Vector3.zero;
            if(m_hasPlayer)
			{
				position = m_playerPawn.transform.position;
			}
            else if(m_hasBoat)
			{
				position = m_boat.transform.position;
			}
            else   
			{
				Debug.LogError("[Poseidon] No player or boat detected.");
			}

			return new IntVector2(Mathf.RoundToInt(position.x / m_tileSize), Mathf.RoundToInt(position.z / m_tileSize));
		}

		protected override void Start ()
		{
			base.Start ();

			// Set up handle for the player.
			m_game		= SelveNexGame.ATInstance;

			m_game.GetPlayer(HandlePlayerChanged);
			m_game.party.OnLeaderSwitch += HandleLeaderSwitch;

			// Must run before the material read below; m_tilePoolSize must be at least 1 or Peek
			// throws on the empty queue.
			InitializeWaterTiles();

			m_waterMaterial = m_waterTiles.Peek().GetComponent<MeshRenderer>().sharedMaterial;

            // Initialize boat and ocean tiles.
            m_boat		= m_game.boat; 
			// Without a boat here, Update keeps checking and builds the grid when one appears.
			if(m_boat != null)
			{
				m_hasBoat  = true;
				// The tiles are pooled and the material read above, so UpdateOceanTiles can
				// set its floats here.
				UpdateOceanTiles(GetFollowPosition());
			} 

			SelveNexGame.ATInstance.RegisterPoseidon(this);

			// Reads the starting height straight into the field without the setter; otherwise the
			// 0.1 default stays.
			if(m_waterMaterial.HasProperty(m_waveHeightID))
			{
				m_waveHeight = m_waterMaterial.GetFloat(m_waveHeightID);
			}
			else
			{
				Debug.LogWarning("Water material needs to be updated to support wave height.");
			}

			if(m_wavePrefab != null)
			{
				InitializeWavePeaks();
			}
		}
		#endregion

		#region Ocean Tiles Methods
		private void InitializeWaterTiles()
		{
			GameObject	waterTiles = new GameObject("Water Tiles");
			Transform	tilesTransform = waterTiles.transform;
			// Parenting the tiles under this object makes their localPosition relative to it.
			tilesTransform.parent		= transform;

			for (int i = 0; i < m_tilePoolSize; i++) 
			{
				GameObject avatar = GameObject.Instantiate(m_waterTilePrefab) as GameObject;

				avatar.SetActive(false);

				avatar.transform.parent = tilesTransform;
				avatar.name = "Water Tile #" + i;

				m_waterTiles.Enqueue(avatar);
			}
		}

		private void InitializeWavePeaks()
		{
			GameObject	obj		= new GameObject("Waves");
			Transform	root	= obj.transform;
			root.parent		= transform;

			Vector3 camPosition = Camera.main.transform.position;
			
			// Each wave has OnRespawn hooked so HandleWaveRespawn can move it or put it back in
			// the pool.
			for (int i = 0; i < 20; i++)
			{
				WavePeak wave = Instantiate<WavePeak>(m_wavePrefab);
				wave.transform.parent = root;
				wave.OnRespawn += HandleWaveRespawn;
				wave.gameObject.SetActive(false);

				m_wavePool.Push(wave);
			}
		}

		private void UpdateWavePeaks()
		{
			// Spawns at most one wave per call; Vector3.zero means no spot was found.
			if(m_wavePool.Count > 0)
			{
				Vector3 position = GetWavePosition();
				if(position != Vector3.zero)
				{
					WavePeak wave = m_wavePool.Pop();
					wave.SetPosition(position, Camera.main.transform.position);
					wave.gameObject.SetActive(true);
				}
			}
		}

		private void UpdateOceanTiles(IntVector2 pos)
		{
			// The time is pushed on every call, even when the grid does not move.
			m_waterMaterial.SetFloat(m_shaderExternalTime, UpdateManager.time);

			if (m_lastPosition == pos)
			{
				return;
			}

			// Calculate corners.
			int halfCount	= m_tileCount / 2;
			// Position (5,3), tileCount 16 and tileSize 10 give a half of 8, leftX -30, rightX
			// 130, topZ -50 and bottomZ 110.
			int leftX		= (pos.x - halfCount) * m_tileSize;
			int rightX		= (pos.x + halfCount) * m_tileSize;
			int topZ		= (pos.y - halfCount) * m_tileSize;
			int bottomZ 	= (pos.y + halfCount) * m_tileSize;

			// Clear all out of the bound tiles.
			int count = m_activeTiles.Count;
			// Tiles are collected first because RemoveTile takes them out of m_activeTiles, which
			// would shift the indexes in this loop.
			for (int i = 0; i < count; i++)
			{
				Vector3 position = m_activeTiles[i].transform.localPosition;
				if(position.x < leftX || position.x > rightX || position.z < topZ || position.z > bottomZ)
				{
					m_pendingList.Add(m_activeTiles[i]);
				}
			}

			// Remove the pending ones.
			count = m_pendingList.Count;
			if(count > 0)
			{
				for (int i = 0; i < count; i++) 
				{
					RemoveTile(m_pendingList[i]);
				}

				m_pendingList.Clear();
			}

			// Add new tiles if within bound.
			int initialX	= pos.x - halfCount;
			int max			= pos.x + halfCount;
			int initialY	= pos.y - halfCount;

			// Upper bounds are exclusive, so for (5,3) x runs -3..12 and y -5..10, which is 16 by
			// 16 cells. Cells that still have a tile are skipped, and cells the map forbids stay
			// empty.
			for (int y = initialY, maxY = pos.y + halfCount; y < maxY; y++) 
			{
				for (int x = initialX; x < max; x++) 
				{
					if(!HasTile(x, y) && CanSpawnTile(new Vector3(x * m_tileSize, 0, y * m_tileSize)))
					{
						AddTile(x, y);
					}
				}
			}

			m_lastPosition = pos;
		}

		private void AddTile(int x, int z)
		{
			// Dequeue throws on an empty queue, so the pool must cover the most tiles that can be
			// active at once.
			GameObject go = m_waterTiles.Dequeue();
			go.SetActive(true);

			Vector3 pos				= new Vector3(x * m_tileSize, 0, z * m_tileSize);
			go.transform.localPosition = pos;

			m_activeTiles.Add(go);
			// Dictionary.Add throws on a duplicate cell, which the HasTile check before each
			// AddTile call prevents.
			m_occupiedTiles.Add(new IntVector2(x, z), go);
		}

		private bool HasTile(int x, int z)
		{
			return m_occupiedTiles.ContainsKey(new IntVector2(x, z));
		}

		private void RemoveTile(GameObject go)
		{
			go.SetActive(false);

			m_waterTiles.Enqueue(go);
			m_activeTiles.Remove(go);

			// Recovers the cell from the position: (-30,0,50) / 10 gives (-3,5). Positions are
			// multiples of the tile size, so the cast loses nothing.
			Vector3 pos = go.transform.localPosition / m_tileSize;
			m_occupiedTiles.Remove(new IntVector2((int)pos.x, (int)pos.z));
		}
		#endregion

		#region Ocean Wave Peaks Methods
		private void Update()
		{
			if(!m_hasBoat)
			{
				// The boat may exist only after Start; the first time it is found, the grid is
				// built.
				m_boat		= m_game.boat;
				if(m_boat != null)
				{
					m_hasBoat = true;
					UpdateOceanTiles(GetFollowPosition());
				}
			}

			// Nothing below runs until the world has loaded for the first time.
			if(!SelveNexGame.ATInstance.worldLoadedFirstTime)
			{
				return;
			}

			if(m_hasBoat && Singleton<StreamDirector>.Instance.isSceneStreamingEnabled)
			{
				UpdateOceanTiles(GetFollowPosition());
			}

			// Ocean wave height.
             if(m_hasBoat)   
             {
                 // Moves toward the map height under the boat at m_waveHeightChangeSpeed per
                 // second. From 0.1 toward 0.3 at speed 0.1 and delta 0.5, one step gives 0.15,
                 // capped at the target.
                 m_targetWaveHeight = GetHeight(m_boat.transform.position);
                 // Increase wave heigh.
                 if(m_targetWaveHeight > waveHeight)
                 {
                     float sign = Mathf.Sign(m_targetWaveHeight - waveHeight);

                     float newWaveHeight = waveHeight + sign * m_waveHeightChangeSpeed *  UpdateManager.deltaTime;

                     waveHeight = Mathf.Min(newWaveHeight, m_targetWaveHeight);
                 }
                 // Decrease wave height.
                 else if(m_targetWaveHeight < waveHeight)
                 {
                     float sign = Mathf.Sign(m_targetWaveHeight - waveHeight);

                     float newWaveHeight = waveHeight + sign * m_waveHeightChangeSpeed *  UpdateManager.deltaTime;

                     // A decrease is limited only by zero, not by the target.
                     waveHeight = Mathf.Max(newWaveHeight, 0.0f);
                 }

                 UpdateWavePeaks();   
             }
		}

		/// <summary>
		/// Gets height of the map in a 3D unity coordinate.
		/// </summary>
		public float GetHeight(Vector3 worldPos)
		{
			// Normalize from 0 at minCorner, to m_size at maxCorner.
			Vector3 normalized = (worldPos - m_minCorner);
			// Clamped to the map edge, so a position outside the mapped area reads the nearest
			// edge value.
			int x = Mathf.Clamp(Mathf.RoundToInt((normalized.x / m_textureSize.x) * m_size), 0, m_size - 1);
			int y = Mathf.Clamp(Mathf.RoundToInt((normalized.z / m_textureSize.z) * m_size), 0, m_size - 1);

			// With size 256, a position halfway across both axes reads index 128 * 256 + 128.
			return m_heightmap[y * m_size + x];
		}

		/// <summary>
		/// Whether or not height of specified position in world space is within range.
		/// </summary>
		public bool CanSpawnTile(Vector3 worldPos)
		{
			// Normalize from 0 at minCorner, to m_size at maxCorner.
			Vector3 normalized = (worldPos - m_minCorner);
			int x = Mathf.Clamp(Mathf.RoundToInt((normalized.x / m_textureSize.x) * m_size), 0, m_size - 1);
			int y = Mathf.Clamp(Mathf.RoundToInt((normalized.z / m_textureSize.z) * m_size), 0, m_size - 1);

			// Uses the same cell mapping and edge clamping as GetHeight.
			return m_tileAllowed[y * m_size + x];
		}
		#endregion

		#region Event Callback Handles
		private void HandlePlayerChanged(Pawn pawn)
		{
			// Runs for player callbacks; HandleLeaderSwitch below replaces the followed pawn when
			// the leader changes.
			m_playerPawn = pawn as ATPlayerPawn;
			m_hasPlayer  = true;
		}

		private void HandleLeaderSwitch(ATPlayerPawn pawn)
		{
			m_playerPawn = pawn;
			m_hasPlayer  = true;
		}

		void HandleWaveRespawn(WavePeak wave)
		{	
			// A wave that has shrunk back to its minimum is moved to a new spot, or deactivated
			// and pooled when none is found.
			Vector3 pos = GetWavePosition();

			if(pos != Vector3.zero)
			{	
				// Falls back to the camera when no player pawn exists, as GetWavePosition allows none.
				Vector3 lookAtPos = m_playerPawn != null ? m_playerPawn.transform.position : Camera.main.transform.position;
				wave.SetPosition(pos, lookAtPos);
			}
			else    
			{
				wave.gameObject.SetActive(false);
				m_wavePool.Push(wave);
			}
		}

		/// <summary>
		/// Tries up to 11 random points in the spawn radius. It accepts a point whose map height is
		/// strictly between 0 and 0.3, and only while the current wave height is below 0.3.
		/// Otherwise it returns Vector3.zero.
		/// </summary>
		private Vector3 GetWavePosition()
		{
			float height = waveHeight;
			float heightmapHeight = 0.0f; 
			int loops		= 0;

			Vector3 playerPos;
			if(m_playerPawn != null)
			{
				playerPos	= m_playerPawn.transform.position;
			}
			else    
			{
				// Without a pawn, the search circle is centred on the world origin.
				playerPos = Vector3.zero;
			}

			playerPos.y = 0;
			
			do 
			{
				Vector2 randPos		= m_game.random.insideUnitCircle * m_wavePeakSpawnRadius;
				Vector3 wavePos		= playerPos + new Vector3(randPos.x, 0.0f, randPos.y);
				heightmapHeight = GetHeight(wavePos);

				if(heightmapHeight > 0.0f && heightmapHeight < 0.3f && height < 0.3f)
				{
					return wavePos;
				}

			} while(++loops <= 10);

			return Vector3.zero;
		}
		#endregion

		#region Monobehaviour Methods
		protected override void OnEnable()
		{
			base.OnEnable();

			// Rebuilds only once player and boat are known; m_lastPosition was reset in OnDisable,
			// so the grid is laid again.
			if(Singleton<StreamDirector>.Instance.isSceneStreamingEnabled && m_hasPlayer && m_hasBoat)
			{
				UpdateOceanTiles(GetFollowPosition());
			}
		}

		protected override void OnDisable()
		{
			// Returns every tile to the pool, clears the grid lookup and resets m_lastPosition,
			// so re-enabling at the same cell rebuilds the grid.
			while(m_activeTiles.Count > 0)
			{
				// Always takes index 0, because RemoveTile takes the tile out of the list.
				RemoveTile(m_activeTiles[0]);
			}
			m_lastPosition = new IntVector2(int.MinValue, int.MinValue);

			base.OnDisable();
		}
		#endregion

		#region Monobehaviour Methods
		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Unhooks the player callbacks only when a Game singleton exists; party is checked on
			// its own because it may be null.
			if (Singleton<Game>.HasInstance)
			{
				SelveNexGame.ATInstance.UnRegisterFromGetPlayer(HandlePlayerChanged);
				if (SelveNexGame.ATInstance.party != null)
				{
					SelveNexGame.ATInstance.party.OnLeaderSwitch -= HandleLeaderSwitch;
				}
			}
		}
		#endregion
	}
}
