/*
 * Generates an endless, upward-scrolling level of snow rows, shore sections with water, obstacles
 * and fish, all spawned from object pools and tracked in LevelObjects. OnLevelWasLoaded fills the
 * pools and lays the first six rows when the "Endless" scene loads. OnTriggerStay2D then moves the
 * spawner up one row each time it touches a "LevelSpawner" trigger. Each step lays either a whole
 * shore section, built from a 9-column grid by BuildShoreSectionData, or one snow row that may
 * bring an obstacle (through SpawnRandomObstacle) or a fish. The obstacle methods share _pos,
 * _lastObstacle and _nextObstacleSpacing, and a two-entry history queue stops the same obstacle
 * variant from repeating straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LevelManager : Manager<LevelManager>
{
	/// <summary>
	/// In the starting floor, indices 0 and 1 are picked 85% of the time and 2 and 3 otherwise;
	/// later rows can draw any of the four.
	/// </summary>
	public GameObject[] SnowTiles;
	public GameObject[] WaterTiles;
	/// <summary>
	/// Index 0 is recorded as IceHoleBig, 1 as IceHoleWide and 2 as IceHoleLong by the side and
	/// two-lane spawners; index 1 is the only one placed without a one-row upward shift.
	/// </summary>
	public GameObject[] IceHoles;
	/// <summary>
	/// The index is chosen in OnTriggerStay2D from the pattern of water around a land tile; indices
	/// 0 to 11 are pooled on load.
	/// </summary>
	public GameObject[] ShoreTiles;
	public GameObject[] FloatingIce;
	/// <summary>
	/// Index 0 is recorded as IceWallMid, 1 as IceWallBig and 2 as IceWallTiny. Single side lanes
	/// use index rand * 2, and two-lane covers use index 1.
	/// </summary>
	public GameObject[] IceWall;
	public GameObject Seal;
	public GameObject Walrus;
	public GameObject NormalFish;
	public GameObject SquidFish;
	public GameObject PoisonFishObject;
	public GameObject GoldFishObject;
	public Vector3 Origin;
	public float ObstacleSpacing;
	public float ObstacleSpacingVariation;

	[HideInInspector]
	public List<Vector3> RespawnPoints;
	/// <summary>
	/// Set by DetermineTutorialDirection to the lane it was last asked about.
	/// </summary>
	public float LatestObstacleLane;

	/// <summary>
	/// Every spawned object the manager owns. Entries are recycled when left behind, or destroyed
	/// when a scene other than "Endless" loads.
	/// </summary>
	List<GameObject> LevelObjects;
	Transform _transform;
	Transform _playerTransform;
	/// <summary>
	/// Together with _nextObstacleSpacing this gates obstacles: a new one is rolled only once the
	/// spawner row passes _lastObstacle + _nextObstacleSpacing.
	/// </summary>
	float _lastObstacle;
	float _nextObstacleSpacing;
	Vector3 _pos;

	/// <summary>
	/// Acts as both a request flag and a row counter. SpawnRandomObstacle sets it to 2 to ask for a
	/// shore section, BuildShoreSectionData replaces it with the section height, and the row loop
	/// counts it down to zero.
	/// </summary>
	int ShoreTilesLeft;
	/// <summary>
	/// Lane count and lane x positions (-2, 0 or 2) chosen by BuildShoreSectionData, read later to
	/// put a fish on a passable lane.
	/// </summary>
	int NumberOfViableLanes = 0;
	int[] ViableLanes = new int[2];

	/// <summary>
	/// Counts obstacles recycled during the tutorial. MaxTutorialSections is 5 with the tutorial on
	/// and 0 otherwise, so IsPlayingTutorial turns false after five such obstacles have scrolled
	/// away.
	/// </summary>
	private int obstacleNumber;
	private int MaxTutorialSections;

	public bool IsPlayingTutorial
	{
		get
		{
			return obstacleNumber < MaxTutorialSections;
		}

		// The setter does nothing; the value is always derived from the two counters.
		private set
		{

		}
	}

	/// <summary>
	/// Broad category rolled by SpawnRandomObstacle.
	/// </summary>
	enum ObstacleSpawn
	{
		Seal,
		FishCombo,
		OneLaneCover,
		TwoLaneCover,
		ShoreTiles
	}

	/// <summary>
	/// Specific variants stored in the history queue. FoundInLastObstacles compares by name, so
	/// SideLaneObstacle.Walrus and TwoLaneObstacle.Walrus match ObstacleType.Walrus.
	/// </summary>
	enum ObstacleType
	{
		Seal,
		Walrus,
		IceWallTiny,
		IceWallMid,
		IceWallBig,
		IceHoleLong,
		IceHoleBig,
		IceHoleWide,
		ShoreTiles
	}

	/// <summary>
	/// Holds the last two obstacle variants, oldest first.
	/// </summary>
	Queue<ObstacleType> _lastSpawnedObstacles;

	/// <summary>
	/// Order matters: SpawnRightLaneObstacle draws from index 1 upward, so a single right-lane
	/// cover is never a walrus.
	/// </summary>
	enum SideLaneObstacle
	{
		Walrus,
		IceHole,
		IceWall
	}

	enum MidLaneObstacle
	{
		IceHole,
		IceWall
	}

	enum TwoLaneObstacle
	{
		Walrus,
		IceHole,
		IceWall
	}


	/// <summary>
	/// Every call in this class passes None.
	/// </summary>
	enum ImpossibleLanes
	{
		None,
		Left,
		Right
	}

	/// <summary>
	/// Caches the transform and creates the collections that the scene-load and trigger callbacks
	/// fill.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		_transform = GetComponent<Transform>();
		LevelObjects = new List<GameObject>();
		_lastSpawnedObstacles = new Queue<ObstacleType>();
	}

	/// <summary>
	/// Maps an obstacle lane to the input the tutorial expects. A lane above 0.5 asks for Left and
	/// one below -0.5 asks for Right. For the middle lane, a player at x 2 gets Right, one at -2
	/// gets Left, and a player within 0.1 of centre gets a random side.
	/// </summary>
	public CorrectTutorialInput DetermineTutorialDirection(float obstacleLane)
	{ 
		LatestObstacleLane = obstacleLane;

		if (obstacleLane > 0.5f)
		{ 
			return CorrectTutorialInput.Left;
		}

		else if (obstacleLane < -0.5f)
		{ 
			return CorrectTutorialInput.Right;
		}

		float currentXPos = GameManager.Instance.Player.transform.position.x;
		Debug.Log("ObstacleLane: " + obstacleLane + " PlayerTargetLane: " + GameManager.Instance.pm.TargetLane);

		if (currentXPos > 0.1f)
		{
			return CorrectTutorialInput.Right;

		}

		else if (currentXPos < -0.1f)
		{ 
			return CorrectTutorialInput.Left;
		}


		return Random.Range(0, 2) == 0 ? CorrectTutorialInput.Right : CorrectTutorialInput.Left;
	}

	/// <summary>
	/// On the "Endless" scene it pools every prefab, resets tutorial state, reseeds the generator
	/// and lays the starting floor. On any other scene it destroys everything in LevelObjects.
	/// Respawn points and the obstacle history are cleared in both cases.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		RespawnPoints.Clear();
		if (Application.loadedLevelName == "Endless")
		{
			// Each array index used by the spawners below is given a fixed pool size here.
			Walrus.CreatePool(5);
			Seal.CreatePool(5);
			IceWall[0].CreatePool(5);
			IceWall[1].CreatePool(5);
			IceWall[2].CreatePool(5);
			IceHoles[0].CreatePool(5);
			IceHoles[1].CreatePool(5);
			IceHoles[2].CreatePool(5);
			FloatingIce[0].CreatePool(15);
			FloatingIce[1].CreatePool(12);
			FloatingIce[2].CreatePool(12);
			SnowTiles[0].CreatePool(65);
			SnowTiles[1].CreatePool(65);
			SnowTiles[2].CreatePool(20);
			SnowTiles[3].CreatePool(20);
			WaterTiles[0].CreatePool(30);
			WaterTiles[1].CreatePool(30);
			NormalFish.CreatePool(15);
			PoisonFishObject.CreatePool(3);
			GoldFishObject.CreatePool(3);
			ShoreTiles[0].CreatePool(10);
			ShoreTiles[1].CreatePool(10);
			ShoreTiles[2].CreatePool(10);
			ShoreTiles[3].CreatePool(10);
			ShoreTiles[4].CreatePool(10);
			ShoreTiles[5].CreatePool(10);
			ShoreTiles[6].CreatePool(5);
			ShoreTiles[7].CreatePool(5);
			ShoreTiles[8].CreatePool(15);
			ShoreTiles[9].CreatePool(15);
			ShoreTiles[10].CreatePool(5);
			ShoreTiles[11].CreatePool(5);

            if (Manager<GameManager>.Instance && Manager<GameManager>.Instance.ShowTutorial)
            {
                MaxTutorialSections = 5;
            }
            else
            {
                MaxTutorialSections = 0;
            }
			obstacleNumber = 0;


			// No obstacle is rolled until the spawner row passes 10 plus _nextObstacleSpacing.
			_lastObstacle = 10;
			// The tick count is truncated to int to seed the generator, so each load gets a
			// different layout.
			Random.seed = (int)DateTime.Now.Ticks;
			int tileType = 0;
			Vector3 pos = Origin;
			bool isSnow = true;
			// Lays rows y = -1 to 4 across columns x = -4 to 4, 54 tiles in all.
			for (int i = -1; i < 5; i++)
			{
				for (int j = -4; j < 5; j++)
				{
					isSnow = Random.Range(0, 100) < 85;
					if (isSnow)
					{
						tileType = Random.Range(0, 2);
					}
					else
					{
						tileType = Random.Range(2, 4);
					}
					pos.x = j;
					pos.y = i;
					LevelObjects.Add(ObjectPool.Spawn(SnowTiles[tileType], pos));
				}
			}
			// pos.y is still 4 from the last row, so the spawner starts on the top starting row at
			// x 0.
			pos.x = 0;
			_transform.position = pos;
		}

		else
		{
			// Objects are destroyed here, not recycled into the pools.
			while (LevelObjects.Count > 0)
			{
				Destroy(LevelObjects[0]);
				LevelObjects.RemoveAt(0);
			}

			LevelObjects.Clear();
		}

		_lastSpawnedObstacles.Clear();
	}

	/// <summary>
	/// Rolls spawnType in 0 to 100, and later thresholds override earlier ones. Up to 15 gives a
	/// Seal, or a shore section if a seal is in the history or the tutorial runs. Above 15 gives a
	/// shore section, above 45 a two-lane cover and above 88 a one-lane cover; the tutorial always
	/// forces one-lane covers. For example, a roll of 50 gives TwoLaneCover. Most branches also add
	/// a respawn point on a lane left open.
	/// </summary>
	void SpawnRandomObstacle()
	{
		// _pos starts at the spawner row and is moved by the lane spawners; _respawnPos is a
		// separate copy used for the open lane.
		_pos = _transform.position;
		Vector3 _respawnPos = _transform.position;

		float spawnType = Random.Range(0.0f, 100.0f);
		ObstacleSpawn obsType;

		if (FoundInLastObstacles(ObstacleType.Seal.ToString()) || Manager<LevelManager>.Instance.IsPlayingTutorial)
		{
			obsType = ObstacleSpawn.ShoreTiles;
		}

		else
		{
			obsType = ObstacleSpawn.Seal;
		}

		if (spawnType > 15)
		{
			obsType = ObstacleSpawn.ShoreTiles;
		}

		if (spawnType > 45)
		{

			obsType = ObstacleSpawn.TwoLaneCover;
		}

		if (spawnType > 88)
		{
			obsType = ObstacleSpawn.OneLaneCover;
		}

		if (Manager<LevelManager>.Instance.IsPlayingTutorial)
		{
			obsType = ObstacleSpawn.OneLaneCover;
		}

		if (obsType == ObstacleSpawn.ShoreTiles)
		{
			// Only records the request; the next trigger step builds and lays the section.
			ShoreTilesLeft = 2;

		}


		else if (obsType == ObstacleSpawn.Seal) 
		{
			// Seal x is continuous across -3 to 3, not lane-aligned. Spacing is a fixed 2 rows
			// because both bounds are 2.0.
			_pos.x = Random.Range(-3.0f, 3.0f);

			_pos.z = -2;
			var go = Seal.Spawn(_pos);
			LevelObjects.Add(go);

			_nextObstacleSpacing = Random.Range(2.0F, 2.0F);
			_lastObstacle = _transform.position.y;

			// Respawn goes in the middle lane 0.8 above the row; the poison fish candidate then
			// goes on a random lane, -2, 0 or 2, one row below the spawner.
			_respawnPos.x = 0;
			_respawnPos.y += 0.8f;
			RespawnPoints.Add(_respawnPos);

			_respawnPos.x = (Random.Range(-1, 2)) * 2;
			_respawnPos.y = _transform.position.y - 1.0f;

			UpdateLatestObstacle(ObstacleType.Seal);

			SpawnPoisonFish(_respawnPos);
		}

		else if (obsType == ObstacleSpawn.OneLaneCover)
		{
			// Integer Range gives -1, 0 or 1, so the comparisons with ±0.5 pick left, right or
			// middle.
			_pos.x = Random.Range(-1, 2);
			if (_pos.x <= -0.5f)
			{
				// Retries until a variant not in the two-entry history is placed; each failed try
				// returns before spawning anything.
				while (!SpawnLeftLaneObstacle())
				{ }

				// The respawn point and the poison fish candidate take opposite free lanes: side 0
				// puts respawn at 0 and the fish at 2, and side 1 does the reverse.
				int side = Random.Range(0, 2);
				if (side == 0)
				{
					_respawnPos.x = 0;
				}
				else 
				{
					_respawnPos.x = 2;
				}

				RespawnPoints.Add(_respawnPos);

				if (side == 0)
				{
					_respawnPos.x = 2;
				}
				else
				{
					_respawnPos.x = 0;
				}
				SpawnPoisonFish(_respawnPos);
			}
			else if (_pos.x >= 0.5f)
			{
				while (!SpawnRightLaneObstacle())
				{ }

				// Same split as the left case, with -2 as the other free lane.
				int side = Random.Range(0, 2);
				if (side == 0)
				{
					_respawnPos.x = 0;
				}
				else 
				{
					_respawnPos.x = -2;
				}
				RespawnPoints.Add(_respawnPos);

				if (side == 0)
				{
					_respawnPos.x = -2;
				}
				else
				{
					_respawnPos.x = 0;
				}
				SpawnPoisonFish(_respawnPos);
			}
			else
			{
				SpawnMidLaneObstacle();
				// Maps 0 to -2 and 1 to 2. Respawn goes on that side lane, and the poison fish
				// goes on the opposite lane one row lower.
				int rand = Random.Range(0, 2); 
				if (rand == 0)
				{ 
					rand--;
				}
				rand *= 2;
				_respawnPos.x = rand;
				RespawnPoints.Add(_respawnPos);
				_respawnPos.x *= -1.0f;
				_respawnPos.y -= 1;
				SpawnPoisonFish(_respawnPos);
			}
		}
		else if (obsType == ObstacleSpawn.TwoLaneCover)
		{
			// -1 covers the middle and right lanes, leaving -2 open; 0 covers both side lanes,
			// leaving the middle open; 1 covers the middle and left, leaving 2 open.
			int rand = Random.Range(-1, 2);
			if (rand == -1)
			{
				while (!SpawnRightTwoLanes())
				{ }

				_respawnPos.x = -2;
				RespawnPoints.Add(_respawnPos);
			}
			else if (rand == 0)
			{
				// No retry loop here because SpawnBothSideLanes retries each side itself.
				SpawnBothSideLanes();
				_respawnPos.x = 0;
				RespawnPoints.Add(_respawnPos);
			}
			else if (rand == 1)
			{
				while (!SpawnLeftTwoLanes())
				{ }
				_respawnPos.x = 2;
				RespawnPoints.Add(_respawnPos);
			}
		}
	}

	/// <summary>
	/// Spawns a poison fish on roughly 35% of calls: rand is drawn from 1 to 100 and anything above
	/// 35 returns. z is forced to -1.
	/// </summary>
	private void SpawnPoisonFish(Vector3 location)
	{ 
		float rand = Random.Range(1.0f, 100.0f);
		if (rand > 35)
		{
			return;
		}

		Vector3 newLoc = location;
		newLoc.z = -1;

		LevelObjects.Add(PoisonFishObject.Spawn(newLoc));
	}

	/// <summary>
	/// Skipped once GameManager reports more than two golden fish; otherwise a roughly 10% chance.
	/// </summary>
	private void SpawnGoldFish(Vector3 location)
	{
		if (GameManager.Instance.GoldenFishes > 2)
		{
			return;
		}

		float rand = Random.Range(1.0f, 100.0f);
		if (rand > 10)
		{
			return;
		}

		Vector3 newLoc = location;
		newLoc.z = -1;

		LevelObjects.Add(GoldFishObject.Spawn(newLoc));
	}

	/// <summary>
	/// With fishAmount at 100 every call spawns a fish. x is replaced with a random lane (-2, 0 or
	/// 2) and z is set to -3; a second roll under 5 gives a squid instead, about 4% of fish.
	/// </summary>
	private void SpawnNormalFishOnRandomLane(Vector3 location)
	{
		float rand = Random.Range(1.0f, 100.0f);

		float fishAmount = 100.0f;

		if (rand > fishAmount)
		{
			return;
		}

		Vector3 newLoc = location;

		newLoc.x = (Random.Range(-1, 2)) * 2;
		newLoc.z = -3;

		rand = Random.Range(1.0f, 100.0f);

		GameObject go;

		if (rand < 5.0f)
		{
			go = SquidFish.Spawn(newLoc);
		}

		else
		{
			go = NormalFish.Spawn(newLoc);
		}

		LevelObjects.Add(go);

	}

	/// <summary>
	/// Same as the lane version, but at a given lane and row and with a 25% spawn chance.
	/// </summary>
	private void SpawnNormalFish(int x, int y)
	{
		float rand = Random.Range(1.0f, 100.0f);

		float fishAmount = 25.0f;

		if (rand > fishAmount)
		{
			return;
		}

		Vector3 newLoc = new Vector3(x, y, 0);

		newLoc.z = -3;

		rand = Random.Range(1.0f, 100.0f);

		GameObject go;

		if (rand < 5.0f)
		{
			go = SquidFish.Spawn(newLoc);
		}

		else
		{
			go = NormalFish.Spawn(newLoc);
		}

		LevelObjects.Add(go);

	}

	/// <summary>
	/// Matches by enum name, so values from the lane enums can be looked up as long as their names
	/// equal an ObstacleType name.
	/// </summary>
	private bool FoundInLastObstacles(string obstacleType)
	{
		foreach (var obsType in _lastSpawnedObstacles)
		{
			if (obsType.ToString() == obstacleType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Fixed-size window: enqueue, then drop the oldest once more than two are held.
	/// </summary>
	private void UpdateLatestObstacle(ObstacleType obsType)
	{
		_lastSpawnedObstacles.Enqueue(obsType);

		if (_lastSpawnedObstacles.Count > 2)
		{
			_lastSpawnedObstacles.Dequeue();
		}
	}

	/// <summary>
	/// Places one obstacle on the left side at x -2.5. Returns false without spawning if the picked
	/// variant is in the last two, and callers loop until true. On success it sets _lastObstacle
	/// and a spacing of 2 to 4, plus one for the shifted ice holes.
	/// </summary>
	private bool SpawnLeftLaneObstacle()
	{
		int numberOfObs = Enum.GetValues(typeof(SideLaneObstacle)).Length;
		SideLaneObstacle leftObstacle = (SideLaneObstacle)Random.Range(0, numberOfObs);
		int rand;
		GameObject go;
		switch (leftObstacle)
		{
			case SideLaneObstacle.Walrus:
				//play left with Walrus
				if (FoundInLastObstacles(SideLaneObstacle.Walrus.ToString()))
				{
					return false;
				}
				_pos.x = -2.5f;
				_pos.z = -2;
				go = Walrus.Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				// Walrus facing is fixed by side: left-side walruses get positive x scale,
				// right-side ones negative.
				var scale = go.transform.localScale;
				if (scale.x < 0)
				{
					scale.x *= -1;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);
				UpdateLatestObstacle(ObstacleType.Walrus);
				return true;
			case SideLaneObstacle.IceHole:
				//play left with iceHole
				_pos.x = -2.5f;
				_pos.z = -2;
				rand = Random.Range(0, 3);

				if ((rand == 0 && FoundInLastObstacles(ObstacleType.IceHoleBig.ToString())) ||
					(rand == 1 && FoundInLastObstacles(ObstacleType.IceHoleWide.ToString())) ||
					(rand == 2 && FoundInLastObstacles(ObstacleType.IceHoleLong.ToString())))
				{
					return false;
				}

				// Big and Long holes (0 and 2) sit one row higher and add one row of spacing; Wide
				// (1) stays on the row.
				if (rand != 1)
				{
					_pos.y += 1;
				}
				go = IceHoles[rand].Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				if (rand != 1)
				{
					_nextObstacleSpacing++;
				}
				// Holes are mirrored at random, unlike walls and walruses, whose facing is set by
				// side.
				var side = Random.Range(0, 2);
				scale = go.transform.localScale;
				if (side == 0)
				{
					scale.x *= -1.0f;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);

				if (rand == 0)
				{
					UpdateLatestObstacle(ObstacleType.IceHoleBig);
				}
				else if (rand == 1)
				{
					UpdateLatestObstacle(ObstacleType.IceHoleWide);
				}
				else
				{
					UpdateLatestObstacle(ObstacleType.IceHoleLong);
				}
				return true;
			case SideLaneObstacle.IceWall:
				//play left with IceWall
				_pos.x = -2.5f;
				_pos.z = -2;
				rand = Random.Range(0, 2);

				if ((rand == 0 && FoundInLastObstacles(ObstacleType.IceWallMid.ToString())) ||
					(rand == 1 && FoundInLastObstacles(ObstacleType.IceWallTiny.ToString())))
				{
					return false;
				}

				// rand 0 uses IceWall[0], recorded as Mid, and rand 1 uses IceWall[2], recorded as
				// Tiny; on the left the scale is forced negative.
				go = IceWall[rand * 2].Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				scale = go.transform.localScale;
				if (scale.x > 0)
				{
					scale.x *= -1.0f;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);
				if (rand == 0)
				{
					UpdateLatestObstacle(ObstacleType.IceWallMid);
				}
				else
				{
					UpdateLatestObstacle(ObstacleType.IceWallTiny);
				}
				return true;
		}
		// The cast from Range stays inside the enum, so one of the three cases above always
		// returns first.
		Debug.Log("Error trying to get SideLaneObstacle");
		return false;
	}

	private bool SpawnRightLaneObstacle()
	{
		int numberOfObs = Enum.GetValues(typeof(SideLaneObstacle)).Length;
		// Range starts at 1, so only IceHole and IceWall come up here; this draw never selects the
		// Walrus case below.
		SideLaneObstacle rightObstacle = (SideLaneObstacle)Random.Range(1, numberOfObs);
		int rand;
		GameObject go;
		switch (rightObstacle)
		{
			case SideLaneObstacle.Walrus:
				//play right with Walrus
				_pos.x = 2.5f;
				_pos.z = -2;
				if (FoundInLastObstacles(SideLaneObstacle.Walrus.ToString()))
				{
					return false;
				}
				go = Walrus.Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				var scale = go.transform.localScale;
				if (scale.x > 0)
				{
					scale.x *= -1;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);
				UpdateLatestObstacle(ObstacleType.Walrus);
				return true;
			case SideLaneObstacle.IceHole:
				//play right with iceHole
				_pos.x = 2.5f;
				_pos.z = -2;
				rand = Random.Range(0, 3);

				if ((rand == 0 && FoundInLastObstacles(ObstacleType.IceHoleBig.ToString())) ||
					(rand == 1 && FoundInLastObstacles(ObstacleType.IceHoleWide.ToString())) ||
					(rand == 2 && FoundInLastObstacles(ObstacleType.IceHoleLong.ToString())))
				{
					return false;
				}
				if (rand != 1)
				{
					_pos.y += 1;
				}
				go = IceHoles[rand].Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				if (rand != 1)
				{
					_nextObstacleSpacing++;
				}
				var side = Random.Range(0, 2);
				scale = go.transform.localScale;
				if (side == 0)
				{
					scale.x *= -1.0f;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);

				if (rand == 0)
				{
					UpdateLatestObstacle(ObstacleType.IceHoleBig);
				}
				else if (rand == 1)
				{
					UpdateLatestObstacle(ObstacleType.IceHoleWide);
				}
				else
				{
					UpdateLatestObstacle(ObstacleType.IceHoleLong);
				}
				return true;
			case SideLaneObstacle.IceWall:
				//play right with IceWall
				_pos.x = 2.5f;
				_pos.z = -2;
				rand = Random.Range(0, 2);

				if ((rand == 0 && FoundInLastObstacles(ObstacleType.IceWallMid.ToString())) ||
					(rand == 1 && FoundInLastObstacles(ObstacleType.IceWallTiny.ToString())))
				{
					return false;
				}


				// On the right the wall scale is forced positive, mirroring the left version.
				go = IceWall[rand * 2].Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				scale = go.transform.localScale;
				if (scale.x < 0)
				{
					scale.x *= -1.0f;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);
				if (rand == 0)
				{
					UpdateLatestObstacle(ObstacleType.IceWallMid);
				}
				else
				{
					UpdateLatestObstacle(ObstacleType.IceWallTiny);
				}
				return true;
		}
		Debug.Log("Error trying to get SideLaneObstacle");
		return false;
	}

	/// <summary>
	/// Always succeeds and leaves the history queue alone, so mid-lane obstacles never block later
	/// variants. The hole option uses IceHoles[2] in the tutorial and IceHoles 0 or 2 otherwise,
	/// one row higher with 4 to 6 rows of spacing. The wall option uses IceWall[2] with 3 to 5
	/// rows.
	/// </summary>
	private bool SpawnMidLaneObstacle()
	{
		_pos.x = 0;
		_pos.z = -2;
		int midtype = Random.Range(0, 2);
		if (midtype == 0)
		{
			int iceHoletype = 2;

			if (!IsPlayingTutorial && Random.Range(0, 2) == 0)
			{ 
				iceHoletype = 0;
			}
			_pos.y += 1;
			LevelObjects.Add(ObjectPool.Spawn(IceHoles[iceHoletype], _pos));
			_nextObstacleSpacing = Random.Range(4.0f, 6.0F);
		}
		else if (midtype == 1)
		{
			LevelObjects.Add(ObjectPool.Spawn(IceWall[2], _pos));
			_nextObstacleSpacing = Random.Range(3.0f, 5.0F);
		}
		_lastObstacle = _pos.y;
		return true;
	}

	/// <summary>
	/// Covers the left and middle lanes with an obstacle centred at x -1; failure and retry work as
	/// in the single-lane spawners. A walrus also rolls a golden fish at x -2 one and a half rows
	/// below, and the wall variant uses IceWall[1], recorded as IceWallBig.
	/// </summary>
	private bool SpawnLeftTwoLanes()
	{
		int numberOfObs = Enum.GetValues(typeof(TwoLaneObstacle)).Length;
		TwoLaneObstacle leftObstacle = (TwoLaneObstacle)Random.Range(0, numberOfObs);
		int rand;
		GameObject go;
		switch (leftObstacle)
		{
			case TwoLaneObstacle.Walrus:
				//play left with Walrus
				_pos.x = -1f;
				_pos.z = -2;
				if (FoundInLastObstacles(TwoLaneObstacle.Walrus.ToString()))
				{
					return false;
				}
				go = Walrus.Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				var scale = go.transform.localScale;
				if (scale.x < 0)
				{
					scale.x *= -1;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);
				UpdateLatestObstacle(ObstacleType.Walrus);
				// _pos is reused for the fish after the obstacle row has been stored in
				// _lastObstacle.
				_pos.y -= 1.5f;
				_pos.x = -2;
				SpawnGoldFish(_pos);
				return true;
			case TwoLaneObstacle.IceHole:
				//play left with iceHole
				_pos.x = -1f;
				_pos.z = -2;
				rand = Random.Range(0, 3);

				if ((rand == 0 && FoundInLastObstacles(ObstacleType.IceHoleBig.ToString())) ||
					(rand == 1 && FoundInLastObstacles(ObstacleType.IceHoleWide.ToString())) ||
					(rand == 2 && FoundInLastObstacles(ObstacleType.IceHoleLong.ToString())))
				{
					return false;
				}
				if (rand != 1)
				{
					_pos.y += 1;
				}
				go = IceHoles[rand].Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				if (rand != 1)
				{
					_nextObstacleSpacing++;
				}
				var side = Random.Range(0, 2);
				scale = go.transform.localScale;
				if (side == 0)
				{
					scale.x *= -1.0f;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);

				if (rand == 0)
				{
					UpdateLatestObstacle(ObstacleType.IceHoleBig);
				}
				else if (rand == 1)
				{
					UpdateLatestObstacle(ObstacleType.IceHoleWide);
				}
				else
				{
					UpdateLatestObstacle(ObstacleType.IceHoleLong);
				}
				return true;
			case TwoLaneObstacle.IceWall:
				//play left with IceWall
				_pos.x = -1f;
				_pos.z = -2;


				if (FoundInLastObstacles(ObstacleType.IceWallBig.ToString()))
				{
					return false;
				}

				go = IceWall[1].Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				scale = go.transform.localScale;
				if (scale.x > 0)
				{
					scale.x *= -1.0f;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);

				UpdateLatestObstacle(ObstacleType.IceWallBig);
				return true;
		}
		Debug.Log("Error trying to get TwoLaneObstacle");
		return false;
	}

	/// <summary>
	/// Mirror of SpawnLeftTwoLanes centred at x 1, covering the middle and right lanes, with the
	/// walrus golden fish at x 2.
	/// </summary>
	private bool SpawnRightTwoLanes()
	{
		int numberOfObs = Enum.GetValues(typeof(TwoLaneObstacle)).Length;
		TwoLaneObstacle rightObstacle = (TwoLaneObstacle)Random.Range(0, numberOfObs);
		int rand;
		GameObject go;
		switch (rightObstacle)
		{
			case TwoLaneObstacle.Walrus:
				//play right with Walrus
				_pos.x = 1f;
				_pos.z = -2;
				if (FoundInLastObstacles(TwoLaneObstacle.Walrus.ToString()))
				{
					return false;
				}
				go = Walrus.Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				var scale = go.transform.localScale;
				if (scale.x > 0)
				{
					scale.x *= -1;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);
				UpdateLatestObstacle(ObstacleType.Walrus);
				_pos.y -= 1.5f;
				_pos.x = 2;
				SpawnGoldFish(_pos);
				return true;
			case TwoLaneObstacle.IceHole:
				//play right with iceHole
				_pos.x = 1f;
				_pos.z = -2;
				rand = Random.Range(0, 3);

				if ((rand == 0 && FoundInLastObstacles(ObstacleType.IceHoleBig.ToString())) ||
					(rand == 1 && FoundInLastObstacles(ObstacleType.IceHoleWide.ToString())) ||
					(rand == 2 && FoundInLastObstacles(ObstacleType.IceHoleLong.ToString())))
				{
					return false;
				}
				if (rand != 1)
				{
					_pos.y += 1;
				}
				go = IceHoles[rand].Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				if (rand != 1)
				{
					_nextObstacleSpacing++;
				}
				var side = Random.Range(0, 2);
				scale = go.transform.localScale;
				if (side == 0)
				{
					scale.x *= -1.0f;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);

				if (rand == 0)
				{
					UpdateLatestObstacle(ObstacleType.IceHoleBig);
				}
				else if (rand == 1)
				{
					UpdateLatestObstacle(ObstacleType.IceHoleWide);
				}
				else
				{
					UpdateLatestObstacle(ObstacleType.IceHoleLong);
				}
				return true;
			case TwoLaneObstacle.IceWall:
				//play right with IceWall
				_pos.x = 1f;
				_pos.z = -2;


				if (FoundInLastObstacles(ObstacleType.IceWallBig.ToString()))
				{
					return false;
				}

				go = IceWall[1].Spawn(_pos);
				_lastObstacle = _pos.y;
				_nextObstacleSpacing = Random.Range(2.0F, 4.0F);
				scale = go.transform.localScale;
				if (scale.x < 0)
				{
					scale.x *= -1.0f;
					go.transform.localScale = scale;
				}
				LevelObjects.Add(go);

				UpdateLatestObstacle(ObstacleType.IceWallBig);
				return true;
		}
		Debug.Log("Error trying to get TwoLaneObstacle " + rightObstacle);
		return false;
	}

	/// <summary>
	/// Each side retries on its own. Both use the shared _pos, so a row shift left by a left-side
	/// hole carries into the right placement.
	/// </summary>
	private void SpawnBothSideLanes()
	{
		while (!SpawnLeftLaneObstacle())
		{ }
		while (!SpawnRightLaneObstacle())
		{ }
	}

	public int GetSpawnedCount()
	{
		return LevelObjects.Count;
	}

	/// <summary>
	/// Runs a generation step whenever the spawner overlaps an object tagged "LevelSpawner", moving
	/// at least one row up per step. The player transform is fetched the first time it is needed
	/// because the pruning below measures against it.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (!_playerTransform)
		{
			_playerTransform = GameManager.Instance.Player.transform;
		}
		if (other.tag == "LevelSpawner")
		{
			Vector3 pos = _transform.position;
			pos.y += 1.0f;
			_transform.position = pos;
			bool isSnow = true;
			int type = 0;

			// A pending shore request is cleared to 0 before building, and BuildShoreSectionData
			// then sets it to the section height, which the loop below counts down.
			if (ShoreTilesLeft > 0)
			{
				ShoreTilesLeft = 0;
				int[,] data = BuildShoreSectionData(ImpossibleLanes.None);
				bool ambientSoundPlayed = false;

				// The ambient sound is placed relative to the section height: for height 5 it sits
				// 2 rows above the current row. It joins LevelObjects so it is recycled with the
				// tiles.
				AudioEntity ambient = Manager<AudioManager>.Instance.audioEntity.Spawn(
					_transform.position + (Vector3.up * (ShoreTilesLeft - 3)));

				ambient.SetMixerGroup(Manager<AudioManager>.Instance.SoundMixer);
				ambient.SetVolume(0.2f);

				// Indices 0 to 3 are picked, so WaterAmbient is read at up to four entries.
				int rnd = UnityEngine.Random.Range(0, 4);

				ambient.LoadAndPlay(Manager<AudioManager>.Instance.WaterAmbient[rnd], 1f);
				LevelObjects.Add(ambient.gameObject);

				// Rows are laid from data row height-1 down to row 0 while world y rises. In data
				// terms, row+1 is the world row below and row-1 the world row above; the neighbour
				// checks below rely on that.
				while (ShoreTilesLeft > 0)
				{

					for (int i = -4; i < 5; i++)
					{
						GameObject go;
						int typeData = data[i + 4, ShoreTilesLeft - 1];
						pos.x = i;
						pos.y = _transform.position.y;
						int shoreRow = ShoreTilesLeft - 1;

						if (typeData == 1) //Snow
						{
							// A land tile touching water orthogonally or diagonally becomes a
							// shore tile. Its index and mirroring come from the first matching
							// neighbour pattern: diagonal-only cases first, then corners, then
							// straight edges.
							if (GetNumberOfDiagonalWaterTiles(data, i + 4, shoreRow) > 0 ||
								GetNumberOfAdjacentWaterTiles(data, i + 4, shoreRow) > 0)
							{ //This should be shore tile
								type = 0;
								Vector3 scale = new Vector3(1, 1, 1);

								// These cases have no orthogonal water, so a diagonal water tile
								// chooses index 0 or 1 and whether scale.x is -1.
								if (GetNumberOfAdjacentWaterTiles(data, i + 4, shoreRow) == 0 &&
									OffsetIsWater(data, i + 5, shoreRow + 1))
								{

									scale.x = -1;

								}

								else if (GetNumberOfAdjacentWaterTiles(data, i + 4, shoreRow) == 0 &&
										 OffsetIsWater(data, i + 3, shoreRow - 1))
								{
									type = 1;

								}

								else if (GetNumberOfAdjacentWaterTiles(data, i + 4, shoreRow) == 0 &&
										 OffsetIsWater(data, i + 5, shoreRow - 1))
								{
									type = 1;
									scale.x = -1;
								}

								else if (GetNumberOfAdjacentWaterTiles(data, i + 4, shoreRow) == 0 &&
										 OffsetIsWater(data, i + 3, shoreRow - 1))
								{

								}

								else if (
									OffsetIsWater(data, i + 5, shoreRow) &&
									OffsetIsWater(data, i + 4, shoreRow + 1) &&
									OffsetIsLand(data, i + 4, shoreRow - 1) &&
									OffsetIsLand(data, i + 3, shoreRow))
								{
									//Bottom Right Corner
									type = 10;
									scale.x = 1;


								}

								else if (
									OffsetIsWater(data, i + 4, shoreRow - 1) &&
									OffsetIsWater(data, i + 5, shoreRow) &&
									OffsetIsLand(data, i + 4, shoreRow + 1) &&
									OffsetIsLand(data, i + 3, shoreRow))
								{
									//Top Right Corner
									type = 11;
									scale.x = 1;
								}

								else if (
									OffsetIsWater(data, i + 3, shoreRow) &&
									OffsetIsWater(data, i + 4, shoreRow + 1) &&
									OffsetIsLand(data, i + 4, shoreRow - 1) &&
									OffsetIsLand(data, i + 5, shoreRow))
								{
									//Bottom Left Corner
									type = 6;
									scale.y = 1;
								}

								else if (
									OffsetIsWater(data, i + 4, shoreRow - 1) &&
									OffsetIsWater(data, i + 3, shoreRow) &&
									OffsetIsLand(data, i + 4, shoreRow + 1) &&
									OffsetIsLand(data, i + 5, shoreRow))
								{
									//Top Left Corner
									type = 7;
									scale.x = 1;
								}
								else if (OffsetIsWater(data, i + 4, shoreRow - 1))
								{
									// Straight edges pick between two variants: water above gives
									// 4 or 5, below gives 2 or 3, left gives 8 or 9, and right
									// gives 8 or 9 mirrored.
									type = UnityEngine.Random.Range(4, 6);
								}
								else if (OffsetIsWater(data, i + 4, shoreRow + 1))
								{
									type = UnityEngine.Random.Range(2, 4);
								}
								else if (OffsetIsWater(data, i + 3, shoreRow))
								{
									type = UnityEngine.Random.Range(8, 10);
								}
								else if (OffsetIsWater(data, i + 5, shoreRow))
								{
									type = UnityEngine.Random.Range(8, 10);
									scale.x = -1;
								}

								// scale is assigned on every shore tile, so a mirror left on a
								// pooled tile is reset.
								go = ShoreTiles[type].Spawn(pos);
								go.transform.localScale = scale;
							}
							else
							{
								// Inland tiles use the same mix as plain rows: about 79% SnowTiles
								// 0 or 1, otherwise any of the four.
								isSnow = Random.Range(0, 100) > 20;
								if (isSnow)
								{
									type = Random.Range(0, 2);
								}
								else
								{
									type = Random.Range(0, 4);
								}

								go = SnowTiles[type].Spawn(pos);
								// A respawn point is added on lanes -2, 0 and 2 of even data rows
								// when the two world rows above are not water; rows outside the
								// grid count as not water.
								if (!OffsetIsWater(data, i + 4, shoreRow - 1) &&
									!OffsetIsWater(data, i + 4, shoreRow - 2) &&
									(shoreRow % 2 == 0))
								{
									if (i == -2 || i == 0 || i == 2)
									{
										RespawnPoints.Add(pos);
									}
								}
							}
						}

						else//Water
						{
							// Half the water tiles get a floating ice piece, jittered up to 0.3 in
							// x and y, pushed to z -4 and mirrored at random.
							type = Random.Range(0, 2);
							go = WaterTiles[type].Spawn(pos);

							if (Random.Range(0.0f, 100.0f) <= 50.0f)
							{
								int index = UnityEngine.Random.Range(0, 3);
								const float halfbound = 0.3f;
								Vector3 offset = new Vector3(
									UnityEngine.Random.Range(-halfbound, halfbound),
									UnityEngine.Random.Range(-halfbound, halfbound),
									-4.0f);

								GameObject ice = FloatingIce[index].Spawn(pos + offset);
								Vector3 iceScale = ice.transform.localScale;
								iceScale.x = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
								ice.transform.localScale = iceScale;
								LevelObjects.Add(ice);

							}


						}

						LevelObjects.Add(go);
					}

					// Runs once per section, on the first laid row, which is the all-land top data
					// row; the fish goes on one of the viable lanes.
					if (!ambientSoundPlayed)
					{
						if (NumberOfViableLanes == 1)
						{
							SpawnNormalFish(ViableLanes[0], (int)pos.y);
						}
						if (NumberOfViableLanes == 2)
						{
							int lane = UnityEngine.Random.Range(0, 2) == 0 ? ViableLanes[0] : ViableLanes[1];
							SpawnNormalFish(lane, (int)pos.y);
						}
						ambientSoundPlayed = true;
					}

					pos.y++;
					pos.x = 0;
					ShoreTilesLeft--;
					_transform.position = pos;


				}


				// The loop ends with pos one row past the last laid row, so stepping back keeps
				// the spawner on the final shore row.
				pos.y--;
				_transform.position = pos;
			}

			else
			{
				// Plain row of nine snow tiles across x -4 to 4.
				for (int i = -4; i < 5; i++)
				{
					isSnow = Random.Range(0, 100) > 20;
					if (isSnow)
					{
						type = Random.Range(0, 2);
					}
					else
					{
						type = Random.Range(0, 4);
					}
					pos.x = i;
					pos.y = _transform.position.y;
					LevelObjects.Add(SnowTiles[type].Spawn(pos));
				}

				// An obstacle is rolled once the row passes _lastObstacle + _nextObstacleSpacing
				// and no shore request is pending; for example, last 10 and spacing 3 roll at row
				// 14. Otherwise rows strictly between last+1 and last+spacing-1 get a fish, so
				// with spacing 4 only row 12 qualifies.
				if (_transform.position.y > _lastObstacle + _nextObstacleSpacing &&
					ShoreTilesLeft < 1)
				{
					SpawnRandomObstacle();

				}

				else if (_transform.position.y < (_lastObstacle + _nextObstacleSpacing - 1.0f))
				{
					if (_transform.position.y > (_lastObstacle + 1.0f))
					{
						SpawnNormalFishOnRandomLane(_transform.position);
					}
				}
			}

			// Candidates are gathered first because LevelObjects cannot be changed while it is
			// being enumerated.
			List<GameObject> toRecycle = new List<GameObject>();

			foreach (var go in LevelObjects)
			{
				// Destroyed entries test false through Unity's object comparison and are skipped.
				if (!go || !go.transform)
				{
					continue;
				}

				if (go.transform.position.y < _playerTransform.position.y - 5.0f)
				{
					toRecycle.Add(go);
				}
			}
			foreach (var go in toRecycle)
			{
				// Tint is reset to white before the object returns to its pool.
				SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
				if (sr)
				{
					sr.color = Color.white;
				}
				// During the tutorial, each recycled object with one of these tags counts toward
				// ending it.
				if (IsPlayingTutorial)
				{ 
					if (go.tag == "Walrus" || go.tag == "Seal" || go.tag == "IceWall" || go.tag == "Water")
					{ 
						obstacleNumber++;
						Debug.Log("Obstacle number: " + obstacleNumber);
					}
				}
				go.Recycle();
				LevelObjects.Remove(go);
			}
			toRecycle.Clear();

			// Respawn points use the same five-unit threshold below the player.
			List<Vector3> respToRemove = new List<Vector3>();
			foreach (var resp in RespawnPoints)
			{
				if (resp.y < _playerTransform.position.y - 5.0f)
				{
					respToRemove.Add(resp);
				}
			}
			foreach (var resp in respToRemove)
			{
				RespawnPoints.Remove(resp);
			}
			respToRemove.Clear();
		}
	}

	/// <summary>
	/// Returns a fixed 9 by 5 grid, indexed [column, row] with 1 for land and 0 for water. It has
	/// the same side effects as the random builder: spacing grows by height + 4 and ShoreTilesLeft
	/// is set to the height.
	/// </summary>
	int[,] BuildTestShoreSectionData()
	{
		int height = 5;
		int[,] data = new int[,]
		{
			{1, 0, 1, 1, 1},
			{1, 0, 1, 1, 1},
			{1, 1, 0, 0, 1},
			{1, 1, 1, 1, 1},
			{1, 1, 1, 1, 1},
			{1, 1, 1, 1, 1},
			{1, 1, 0, 0, 1},
			{1, 0, 1, 1, 1},
			{1, 0, 1, 1, 1},

		};
		//matris 9 * height


		_nextObstacleSpacing += height + 4;
		ShoreTilesLeft = height;
		return data;
	}

	/// <summary>
	/// Builds a 9-column grid, indexed [column, row] with 1 for land and 0 for water, in four
	/// passes: lay out guaranteed land, grow land at random, erode isolated land, then fill
	/// enclosed water. Height is 4 to 6 rows, and _nextObstacleSpacing grows by height + 4.
	/// </summary>
	private int[,] BuildShoreSectionData(ImpossibleLanes impLanes)
	{
		int height = 3 + UnityEngine.Random.Range(1, 4);

		//matris 9 * height


		_nextObstacleSpacing += height + 4;
		ShoreTilesLeft = height;

		// One or two passable lanes; with two, the second always differs from the first. Lane 0
		// pairs with ±2, lane 2 with -2 or 0, and lane -2 with 0 or 2.
		NumberOfViableLanes = UnityEngine.Random.Range(1, 3);

		// Every call here passes None, so this block does not run.
		if (impLanes != ImpossibleLanes.None && NumberOfViableLanes == 2)
		{
			ViableLanes[0] = 0;
			ViableLanes[1] = impLanes == ImpossibleLanes.Left ? 2 : -2;
		}

		ViableLanes[0] = UnityEngine.Random.Range(-1, 2) * 2; //-2, 0, 2

		if (NumberOfViableLanes > 1)
		{
			if (ViableLanes[0] == 0)
			{
				ViableLanes[1] = 2 * (UnityEngine.Random.Range(0, 2) == 1 ? -1 : 1);
			}
			else if (ViableLanes[0] > 0)
			{
				ViableLanes[1] = UnityEngine.Random.Range(-1, 1) * 2;
			}
			else
			{
				ViableLanes[1] = UnityEngine.Random.Range(0, 2) * 2;
			}

		}

		// Column x stands for world x - 4, so lanes -2, 0 and 2 are columns 2, 4 and 6.
		int[,] data = new int[9, height];

		// Example with one lane at 0 and height 5: rows 0 and 4 are all land, and in rows 1 to 3
		// columns 3 to 5 are land and the rest water.
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < 9; x++)
			{
				if (y == height - 1 || y == 0)
				{ //First and last row is always snow
					data[x, y] = 1;
				}

				else if (x == ViableLanes[0] + 4 || (NumberOfViableLanes > 1 && x == ViableLanes[1] + 4))
				{ //Viable lane is always snow
					data[x, y] = 1;
				}

				else if ((NumberOfViableLanes == 1 && (x == ViableLanes[0] + 3 || x == ViableLanes[0] + 5)) ||
						 (NumberOfViableLanes > 1 && x == ViableLanes[0] + 3 && x == ViableLanes[1] + 5) ||
						 (NumberOfViableLanes > 1 && x == ViableLanes[1] + 3 && x == ViableLanes[0] + 5))
				{ //On shores edges it is snow
					data[x, y] = 1;
				}

				else
				{
					if (NumberOfViableLanes > 1)
					{
						if (x == ViableLanes[0] + 3 || x == ViableLanes[0] + 5 ||
							x == ViableLanes[1] + 3 || x == ViableLanes[1] + 5)
						{
							//next to a viable lane it is snow
							data[x, y] = 1;
							continue;
						}
					}

					data[x, y] = 0;
				}
			}
		}

		//Randomize land tiles
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < 9; x++)
			{

				// The chance of turning to land is 20% per land neighbour plus 10% on the outer
				// columns; for example, an edge tile with two land neighbours converts at 50%.
				// Changes apply in place, so tiles later in the scan see earlier conversions.
				float threshold = 20 * GetNumberOfAdjacentLandTiles(data, x, y);

				if (IsHorizontalBorderTile(data, x, y))
				{
					threshold += 10;

				}
				float randomTile = UnityEngine.Random.Range(0.0f, 100.0f);
				if (randomTile <= threshold)
				{
					data[x, y] = 1;
				}
			}
		}

		//Clear outliners
		int outliners = 0;
		bool changedData = false;
		// Repeats full passes until nothing changes. Land with three or more water neighbours, or
		// an outer-column tile with two, turns to water, as does land squeezed between water on
		// both sides of a row or column. Tiles only ever go from land to water, so the loop ends.
		do
		{
			changedData = false;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < 9; x++)
				{
					int nAdjacentWater = GetNumberOfAdjacentWaterTiles(data, x, y);
					if (data[x, y] == 1 && ((nAdjacentWater > 2) || ((x == 0 || x == 8) && nAdjacentWater == 2)))
					{
						data[x, y] = 0;
						changedData = true;
					}

					else if (data[x, y] == 1 && (
						(OffsetIsWater(data, x + 1, y) && OffsetIsWater(data, x - 1, y)) ||
						(OffsetIsWater(data, x, y + 1) && OffsetIsWater(data, x, y - 1))))
					{
						data[x, y] = 0;
						changedData = true;
					}

					// Counts cell visits across all passes and only logs once past 10000; the
					// do-while still ends only on a pass with no change.
					outliners++;
					if (outliners > 10000)
					{
						Debug.LogError("Stuck in endless loop");
					}

				}
			}
		}
		while (changedData);

		//Clear the lakes / fill missing spaces
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < 9; x++)
			{
				// One pass fills water that has four land neighbours, or three on an outer column
				// where at most three exist.
				if (GetNumberOfAdjacentLandTiles(data, x, y) == 4 ||
				   (IsHorizontalBorderTile(data, x, y) && GetNumberOfAdjacentLandTiles(data, x, y) == 3))
				{
					if (data[x, y] == 0)
					{
						data[x, y] = 1;
					}
				}
			}
		}
		return data;
	}


	/// <summary>
	/// Linear scan for the point nearest the player, with a closestDistance of 0 standing for
	/// nothing chosen yet. An empty list returns Vector3.zero with an error logged, and a chosen
	/// point exactly at the origin logs the same error.
	/// </summary>
	public Vector3 GetClosestRespawnpoint(Vector3 playerLocation)
	{
		Vector3 closestRespawnpoint = Vector3.zero;
		float closestDistance = 0.0f;
		foreach (var respawnpoint in RespawnPoints)
		{
			var distance = Vector3.Distance(playerLocation, respawnpoint);
			if (closestDistance == 0.0f)
			{
				closestRespawnpoint = respawnpoint;
				closestDistance = distance;
			}
			else if (distance < closestDistance)
			{
				closestRespawnpoint = respawnpoint;
				closestDistance = distance;
			}
		}

		if (closestRespawnpoint == Vector3.zero)
		{
			Debug.LogError("Couldn't find a suitable respawn point");
		}
		return closestRespawnpoint;
	}

	/// <summary>
	/// Counts land among the four orthogonal neighbours, skipping any outside the grid; width is
	/// taken as 9 and height from the array.
	/// </summary>
	private int GetNumberOfAdjacentLandTiles(int[,] data, int x, int y)
	{
		int height = data.GetLength(1);
		int numberOfTiles = 0;
		if (y > 0 && data[x, y - 1] == 1)
		{
			numberOfTiles++;
		}
		if (y < height - 1 && data[x, y + 1] == 1)
		{
			numberOfTiles++;
		}
		if (x > 0 && data[x - 1, y] == 1)
		{
			numberOfTiles++;
		}
		if (x < 8 && data[x + 1, y] == 1)
		{
			numberOfTiles++;
		}
		return numberOfTiles;
	}

	/// <summary>
	/// Water counterpart of the land count; cells outside the grid are not counted, so edge tiles
	/// see fewer water neighbours.
	/// </summary>
	private int GetNumberOfAdjacentWaterTiles(int[,] data, int x, int y)
	{
		int height = data.GetLength(1);
		int numberOfTiles = 0;
		if (y > 0 && data[x, y - 1] == 0)
		{
			numberOfTiles++;
		}
		if (y < height - 1 && data[x, y + 1] == 0)
		{
			numberOfTiles++;
		}
		if (x > 0 && data[x - 1, y] == 0)
		{
			numberOfTiles++;
		}
		if (x < 8 && data[x + 1, y] == 0)
		{
			numberOfTiles++;
		}
		return numberOfTiles;
	}

	/// <summary>
	/// Same bounds rules as the orthogonal counts, applied to the four diagonal neighbours.
	/// </summary>
	private int GetNumberOfDiagonalWaterTiles(int[,] data, int x, int y)
	{
		int height = data.GetLength(1);
		int numberOfTiles = 0;
		if (x > 0 && y > 0 && data[x - 1, y - 1] == 0)
		{
			numberOfTiles++;
		}
		if (x > 0 && y < height - 1 && data[x - 1, y + 1] == 0)
		{
			numberOfTiles++;
		}
		if (x < 8 && y < height - 1 && data[x + 1, y + 1] == 0)
		{
			numberOfTiles++;
		}
		if (x < 8 && y > 0 && data[x + 1, y - 1] == 0)
		{
			numberOfTiles++;
		}
		return numberOfTiles;
	}


	/// <summary>
	/// Offsets outside the grid count as neither water nor land here and in OffsetIsLand, so
	/// pattern tests reaching past the edge fail.
	/// </summary>
	private bool OffsetIsWater(int[,] data, int x, int y)
	{
		int height = data.GetLength(1);
		if (x < 0 || y < 0 || x > 8 || y > height - 1)
		{
			return false;
		}

		if (data[x, y] == 0)
		{
			return true;
		}

		return false;
	}

	private bool OffsetIsLand(int[,] data, int x, int y)
	{
		int height = data.GetLength(1);
		if (x < 0 || y < 0 || x > 8 || y > height - 1)
		{
			return false;
		}

		if (data[x, y] == 1)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// True for the leftmost and rightmost columns.
	/// </summary>
	private bool IsHorizontalBorderTile(int[,] data, int x, int y)
	{
		return (x == 0 || x == data.GetLength(0) - 1);
	}

	/// <summary>
	/// True for the first and last rows.
	/// </summary>
	private bool IsVerticalBorderTile(int[,] data, int x, int y)
	{
		return (y == 0 || y == data.GetLength(1) - 1);
	}
}
