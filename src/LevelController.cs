/*
 * Grows a claimed polygon on a fixed rectangular board and keeps its meshes, 2D collider and area
 * percentage in step with one vertex list, basePolyVerts. Start derives the walls, enemy spawn
 * regions and spot cells from GameManager's border size, then lays out the main-menu scene.
 * RestartGame, DoLevelUp and the revival methods rebuild a small starting square with new spots,
 * enemies, fragments and credits through PoolManager pools. Each area merge splices a new outline
 * into basePolyVerts, strips overlapping segments, fades a delta mesh toward the claimed colour
 * and updates the collider and area at once. Collected fragments trigger level-ups, and timed
 * pickup effects count down in Update and feed the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class LevelController : MonoBehaviour {

	/// <summary>
	/// Zero-based level index: RestartGame sets it to 0 and DoLevelUp raises it, and
	/// SpawnEnemyForLevel and SpawnInitialBase read it to scale enemies, fragments and spot count.
	/// </summary>
	public int levelCounter;

	/// <summary>
	/// Extra lives. AddLife pickups raise it, DoRelifeGame spends one, and ResetEffect sets it to 0
	/// rather than back to 3.
	/// </summary>
	public int livesNum = 3;

	private MeshFilter basePolyMeshFilter;

	private MeshFilter deltaPolyMeshFilter;

	private MeshFilter deltaPoly3DMeshFilter;

	private MeshFilter mainPoly3DMeshFilter;

	/// <summary>
	/// Outline of the claimed polygon. SpawnInitialBase starts it as a clockwise square, and the
	/// flat mesh, 3D edge mesh, collider and area are all rebuilt from it after every change.
	/// </summary>
	private List<Vector2> basePolyVerts;

	public Transform[] enemyPrefabs;

	public Transform fragmentPrefab;

	public Transform basePoly;

	public Transform mainPoly3D;

	public Transform deltaPoly;

	public Transform deltaPoly3D;

	public PolygonCollider2D basePolyCollider;

	/// <summary>
	/// Scratch collider: the AddExtendArea branches load a candidate outline into it just before
	/// their Physics2D.OverlapPoint test on layer 14.
	/// </summary>
	public PolygonCollider2D utilityPolyCollider;

	private float baseWidth;

	private float baseHeight;

	/// <summary>
	/// Four rectangles that frame a 2 x 2 gap around the origin (top band, left strip, right strip,
	/// bottom band), filled in by InitialSpawnArea.
	/// </summary>
	private Rect[] enemyRegions;

	/// <summary>
	/// Running shares of enemyRegions by area, with the last one fixed at 1, so one Random.value
	/// picks a region weighted by its size.
	/// </summary>
	private float[] enemyRegionRatios;

	private float currentArea;

	/// <summary>
	/// Full board area, width x height, used as the denominator of areaPercent.
	/// </summary>
	private float totalBaseArea;

	private float areaPercent;

	/// <summary>
	/// Random permutation of 0..11 built in Awake. GetEnemyReSpawnPosition reads only its length.
	/// </summary>
	private int[] cornerIndexArray;

	private Material basePolyMat;

	private Material basePoly3DMat;

	private Material deltaPolyMat;

	private Material deltaPoly3DMat;

	/// <summary>
	/// Live colour tweens of the delta materials. Each one sets itself back to null on completion.
	/// Merges and level-ups complete a live tween first, so its callback hides the previous delta
	/// polygon before a new one is shown.
	/// </summary>
	private Tweener deltaPolyMatTweener;

	private Tweener deltaPoly3dMatTweener;

	public float wallThickness;

	public Transform topWall;

	public Transform bottomWall;

	public Transform leftWall;

	public Transform rightWall;

	public Transform topWallShadowEffect;

	public Transform bottomWallShadowEffect;

	public float enemySpeedFactor;

	/// <summary>
	/// Fragments collected this level, doubled while doubleCollection is on. Reaching 55 calls
	/// EnterNextLevel.
	/// </summary>
	public int fragmentCounter;

	public int enemyCounter;

	public int goldCounter;

	/// <summary>
	/// Set in Start as the number of whole player sizes between a 1.5-size margin and the
	/// half-width.
	/// </summary>
	private int spotXEdgeNum;

	private int spotYEdgeNum;

	/// <summary>
	/// Outlines of the spot squares still on the board, index-aligned with spotList, which holds
	/// their pooled transforms. CreateOneSpotPoly adds to both lists, and the merges remove the
	/// same index from both.
	/// </summary>
	private List<List<Vector2>> spotVertsListList;

	private List<Transform> spotList;

	public float mainPolyMeshHeight;

	private Rect[] mainMenuSpotRegions;

	/// <summary>
	/// Eight cells of a 3 x 3 grid, skipping the middle one. GetNextSpotPosition treats each rect's
	/// x,y as a centre rather than a corner.
	/// </summary>
	private Rect[] spotRegions;

	/// <summary>
	/// Permutation of 0..7 that is reshuffled for every new base, so the first eight spot indices
	/// land in distinct cells.
	/// </summary>
	private int[] spotIndexArray;

	public Color mainPolyColor;

	public Color mainPoly3DColor;

	public Color backgroundColor;

	private int spotPosIndex;

	public Transform spotPrefab;

	public GameObject levelupParticle;

	public Transform creditPrefab;

	/// <summary>
	/// CreditSpawnSupervisor reads this and skips spawning while it is 4 or more.
	/// </summary>
	public int aliveCreditNum;

	public SFRenderer sfRenderer;

	public bool doubleCollection;

	public bool magnetEffect;

	public bool slowEffect;

	public float giftEffectTimeLength;

	/// <summary>
	/// Seconds left for each timed effect. Picking up the same effect again refills its timer to
	/// giftEffectTimeLength.
	/// </summary>
	private float doubleCollectionTimer;

	private float magnetEffectTimer;

	private float slowEffectTimer;

	/// <summary>
	/// Gate for UpdateEffect. While it is false, the three timers stay frozen but the effects stay
	/// on.
	/// </summary>
	public bool isEffectTimerRunning;

	private bool effectTimerController;

	public int testColorIndex;

	public int testBGColorIndex;

	public Transform relifeEffectLauncher;

	void Awake () {
		// Uses sharedMaterial, so colour changes here and in the tweens affect every renderer that
		// shares these materials, not per-instance copies.
		basePolyMeshFilter = basePoly.GetComponent<MeshFilter> ();
		basePolyMat = basePoly.GetComponent<MeshRenderer> ().sharedMaterial;

		deltaPolyMeshFilter = deltaPoly.GetComponent<MeshFilter> ();
		deltaPolyMat = deltaPoly.GetComponent<MeshRenderer> ().sharedMaterial;

		mainPoly3DMeshFilter = mainPoly3D.GetComponent<MeshFilter> ();
		basePoly3DMat = mainPoly3D.GetComponent<MeshRenderer> ().sharedMaterial;

		deltaPoly3DMeshFilter = deltaPoly3D.GetComponent<MeshFilter> ();
		deltaPoly3DMat = deltaPoly3D.GetComponent<MeshRenderer> ().sharedMaterial;

		// The delta materials start at the background colour. The merge tweens move them toward
		// the claimed colours, and the tween callbacks set them back to this value.
		deltaPolyMat.SetColor ("_Color", backgroundColor);
		deltaPoly3DMat.SetColor ("_Color", backgroundColor);

		// Fisher-Yates shuffle: each position i swaps with a random position in [i, 12), so every
		// ordering of 0..11 is equally likely.
		cornerIndexArray = new int[12];
		for (int i = 0; i < 12; i++) {
			cornerIndexArray [i] = i;
		}
		for (int i = 0; i < 12; i++) {
			int randomIndex = Random.Range (i, 12);
			int swapTemp = cornerIndexArray [randomIndex];
			cornerIndexArray [randomIndex] = cornerIndexArray [i];
			cornerIndexArray [i] = swapTemp;
		}
	}

	void Start () {
		// Border size must be read first, because walls, spawn regions, spot cells and the area
		// percentage are all derived from it.
		baseWidth = GameManager.instance.borderWidth;
		baseHeight = GameManager.instance.borderHeight;
		totalBaseArea = baseWidth * baseHeight;

		// For example, width 10 and player size 0.5 give (5 - 0.75) / 0.5 = 8.5, which floors to
		// 8.
		spotXEdgeNum = Mathf.FloorToInt ((baseWidth / 2f - GameManager.instance.playController.playerSize * 3f / 2f) / GameManager.instance.playController.playerSize);
		spotYEdgeNum = Mathf.FloorToInt ((baseHeight / 2f - GameManager.instance.playController.playerSize * 3f / 2f) / GameManager.instance.playController.playerSize);

		// Order matters: InitialSpawnArea fills mainMenuSpotRegions, which InitialForMainMenu
		// reads right after.
		BuildLevelBase ();
		InitialSpawnArea ();
		InitialForMainMenu ();
		SpawnEnemyForMainMenu ();
	}

	void Update () {
		
		UpdateEffect ();

	}

	/// <summary>
	/// Reuses the menu setup without rebuilding the walls or spawn regions that Start computed.
	/// </summary>
	public void ClearLevelForMainMenu(){

		InitialForMainMenu ();
		SpawnEnemyForMainMenu ();
	}

	/// <summary>
	/// Starts a new run at level zero. It clears pooled effects, then rebuilds the starting square
	/// and the level-zero enemies (1 enemy, 60 fragments). livesNum is left as it is.
	/// </summary>
	public void RestartGame(){

		levelCounter = 0;
		fragmentCounter = 0;
		PoolManager.Pools ["Effects"].DespawnAll ();
		SpawnInitialBase ();
		SpawnEnemyForLevel ();

	}

	public void RelifeGame(){

		// Invoke finds DoRelifeGame by its name string, so renaming that method silently breaks
		// this 2-second delayed call.
		Invoke ("DoRelifeGame", 2f);
	}

	/// <summary>
	/// Spends one life and closes the life display once the count reaches zero or below. Unlike
	/// DoRelifeGameWithAsk, it spawns the revival effect and does not reset the play controller.
	/// </summary>
	public void DoRelifeGame(){

		livesNum--;
		if (livesNum <= 0) {
			GameManager.instance.uiManager.CloseAddLifeEffectDisplay ();
		}
		fragmentCounter = 0;

		PoolManager.Pools ["Effects"].Spawn (relifeEffectLauncher);

		SpawnInitialBase ();
		SpawnEnemyForLevel ();
	}

	/// <summary>
	/// Revives without spending a life. It rebuilds the current level's base and enemies and resets
	/// the play controller; levelCounter is kept, so difficulty stays the same.
	/// </summary>
	public void DoRelifeGameWithAsk(){

		fragmentCounter = 0;

		SpawnInitialBase ();
		SpawnEnemyForLevel ();

		GameManager.instance.playController.ResetForRelife ();
	}

	/// <summary>
	/// Clears both pools first so repeated calls do not stack up, then spawns one enemy of each
	/// prefab and 30 fragments.
	/// </summary>
	public void SpawnEnemyForMainMenu(){

		PoolManager.Pools ["Enemies"].DespawnAll ();
		PoolManager.Pools ["Fragments"].DespawnAll ();

		for (int i = 0; i < enemyPrefabs.Length; i++) {
			PoolManager.Pools ["Enemies"].Spawn (enemyPrefabs [i]);
		}

		for (int i = 0; i < 30; i++) {
			PoolManager.Pools ["Fragments"].Spawn (fragmentPrefab);
		}

	}

	/// <summary>
	/// Counts come from the level table below. In Teaching state, one of each prefab is spawned
	/// instead and the fragment count stays at its default of 60.
	/// </summary>
	public void SpawnEnemyForLevel(){
		
		PoolManager.Pools ["Enemies"].DespawnAll ();
		PoolManager.Pools ["Fragments"].DespawnAll ();
		int enemyNum = 1;
		int fragmentNum = 60;
		if (GameManager.instance.gameState == GameState.Teaching) {
			for (int i = 0; i < enemyPrefabs.Length; i++) {
				PoolManager.Pools ["Enemies"].Spawn (enemyPrefabs [i]);
			}
		} else {
			// For example, levelCounter 5 falls in the <= 6 band: 4 enemies and 55 fragments. From
			// level 34 up it is 11 enemies and 30 fragments.
			if (levelCounter == 0) {
				enemyNum = 1;
				fragmentNum = 60;
			} else if (levelCounter == 1) {
				enemyNum = 2;
				fragmentNum = 60;
			} else if (levelCounter <= 3) {
				enemyNum = 3;
				fragmentNum = 55;
			} else if (levelCounter <= 6) {
				enemyNum = 4;
				fragmentNum = 55;
			} else if (levelCounter <= 9) {
				enemyNum = 5;
				fragmentNum = 55;
			} else if (levelCounter <= 12) {
				enemyNum = 6;
				fragmentNum = 55;
			} else if (levelCounter <= 15) {
				enemyNum = 7;
				fragmentNum = 55;
			} else if (levelCounter <= 18) {
				enemyNum = 8;
				fragmentNum = 55;
			} else if (levelCounter <= 21) {
				enemyNum = 9;
				fragmentNum = 55;
			} else if (levelCounter <= 24) {
				enemyNum = 10;
				fragmentNum = 55;
			} else if (levelCounter <= 27) {
				enemyNum = 10;
				fragmentNum = 50;
			} else if (levelCounter <= 30) {
				enemyNum = 11;
				fragmentNum = 45;
			} else if (levelCounter <= 33) {
				enemyNum = 11;
				fragmentNum = 40;
			} else {
				enemyNum = 11;
				fragmentNum = 30;
			}
			// Prefabs are drawn with replacement, so a level can hold several copies of one enemy
			// type.
			for (int i = 0; i < enemyNum; i++) {	
				int randomNum = Random.Range (0, enemyPrefabs.Length);
				PoolManager.Pools ["Enemies"].Spawn (enemyPrefabs [randomNum]);
			}
		}
		for (int i = 0; i < fragmentNum; i++) {	
			PoolManager.Pools ["Fragments"].Spawn (fragmentPrefab);
		}

	}

	/// <summary>
	/// Doubling applies to both the level counter and the run total: 3 fragments under
	/// doubleCollection add 6. The threshold is checked on every call, and EnterNextLevel ignores
	/// repeats while the state is already LevelUping.
	/// </summary>
	public void AddFragmentNum(int num){
		if (doubleCollection) {
			num *= 2;
		}
		fragmentCounter += num;
		GameManager.instance.totalFragmentNum += num;
		if (fragmentCounter >= 55) {
			EnterNextLevel ();
		}
	}

	/// <summary>
	/// Cancelling the pending reset first makes each call restart the 5-second window, so an
	/// earlier call's reset cannot cut it short.
	/// </summary>
	public void TriggerSpeedFactor(float speedFactor){

		enemySpeedFactor = speedFactor;
		CancelInvoke ("StopSpeedFactor");
		Invoke ("StopSpeedFactor", 5f);

	}

	/// <summary>
	/// Clears every pickup effect and hides their UI. Lives go to 0, not to the default 3.
	/// </summary>
	public void ResetEffect(){
		livesNum = 0;
		doubleCollection = false;
		magnetEffect = false;
		slowEffect = false;
		GameManager.instance.playController.magnetIcon.gameObject.SetActive (false);
		GameManager.instance.uiManager.ClearAllEffectDisplay ();
	}

	/// <summary>
	/// Pickups only take effect in the listed play states. A timed effect refills its timer on
	/// every pickup, but its UI is opened with a full bar only when the effect was off; after that,
	/// UpdateEffect keeps drawing it.
	/// </summary>
	public void HandlerEffectLauncher(EffectType effectType){

		if (GameManager.instance.gameState == GameState.Playing
		   || GameManager.instance.gameState == GameState.LevelUping
		   || GameManager.instance.gameState == GameState.ReadyToRelife 
		   || GameManager.instance.gameState == GameState.ReadyToPlaying
			|| GameManager.instance.gameState == GameState.ReadyToPlayingBefore) {			
			switch (effectType) {
			case EffectType.AddLife:
				livesNum++;
				GameManager.instance.uiManager.UpdateAddLifeEffectDisplay (livesNum);
				break;
			case EffectType.DoubleCollection:
				doubleCollectionTimer = giftEffectTimeLength;
				if (!doubleCollection) {
					doubleCollection = true;
					GameManager.instance.uiManager.UpdateDoubleDownEffectDisplay (true, 1f);
				}
				break;
			case EffectType.Magnet:
				magnetEffectTimer = giftEffectTimeLength;
				if (!magnetEffect) {
					magnetEffect = true;
					GameManager.instance.uiManager.UpdateMagnetEffectDisplay (true, 1f);
					GameManager.instance.playController.magnetIcon.SetActive(true);
				}
				break;
			case EffectType.SlowDown:
				slowEffectTimer = giftEffectTimeLength;
				if (!slowEffect) {
					slowEffect = true;
					GameManager.instance.uiManager.UpdateSlowDownEffectDisplay (true, 1f);
				}
				break;
			case EffectType.Relife:
				GameManager.instance.playController.ResetForRelife ();
				break;
			}
		}else if(GameManager.instance.gameState == GameState.ReadyToRelife){			
			GameManager.instance.playController.ResetForRelife ();
		}

	}

	/// <summary>
	/// AddLife is always a candidate, and each timed effect that is already running is left out.
	/// With the magnet on, the list is SlowDown, DoubleCollection, AddLife, each picked with chance
	/// 1/3. With all three running, only AddLife remains.
	/// </summary>
	public EffectType GetNextEffectType(){

		List<EffectType> availableEffectList = new List<EffectType>();
		int index = 0;
		if (!slowEffect) {
			availableEffectList.Add (EffectType.SlowDown);
		}
		if (!magnetEffect) {
			availableEffectList.Add (EffectType.Magnet);
		}
		if (!doubleCollection) {
			availableEffectList.Add (EffectType.DoubleCollection);
		}
		availableEffectList.Add (EffectType.AddLife);

		if (availableEffectList.Count > 1) {
			index = Random.Range(0,availableEffectList.Count);
			return availableEffectList [index];
		} else {
			return EffectType.AddLife;
		}
			

	}


	/// <summary>
	/// Runs every frame. It refreshes the life display while any lives remain, then counts down
	/// each active timed effect while isEffectTimerRunning is set. The bar fraction is remaining
	/// time over full length: a 10-second effect with 2.5 seconds left shows 0.25. At zero or
	/// below, the flag turns off and its display closes.
	/// </summary>
	private void UpdateEffect(){		
		if (livesNum > 0) {
			GameManager.instance.uiManager.UpdateAddLifeEffectDisplay (livesNum);
		}

		if (magnetEffect && isEffectTimerRunning) {
			magnetEffectTimer -= Time.deltaTime;
			if (magnetEffectTimer > 0) {
				GameManager.instance.uiManager.UpdateMagnetEffectDisplay (false, magnetEffectTimer / giftEffectTimeLength);
			} else {
				magnetEffect = false;
				GameManager.instance.uiManager.CloseMagnetEffectDisplay ();
				GameManager.instance.playController.magnetIcon.SetActive (false);
			}
		}

		if (slowEffect && isEffectTimerRunning) {
			slowEffectTimer -= Time.deltaTime;
			if (slowEffectTimer > 0) {
				GameManager.instance.uiManager.UpdateSlowDownEffectDisplay (false, slowEffectTimer / giftEffectTimeLength);
			} else {
				slowEffect = false;
				GameManager.instance.uiManager.CloseSlowDownEffectDisplay ();
			}
		}

		if (doubleCollection && isEffectTimerRunning) {
			doubleCollectionTimer -= Time.deltaTime;
			if (doubleCollectionTimer > 0) {				
				GameManager.instance.uiManager.UpdateDoubleDownEffectDisplay (false, doubleCollectionTimer / giftEffectTimeLength);
			} else {
				doubleCollection = false;
				GameManager.instance.uiManager.CloseDoubleEffectDisplay ();
			}
		}
	}

	/// <summary>
	/// Called by name through Invoke from TriggerSpeedFactor, 5 seconds after the last trigger.
	/// </summary>
	private void StopSpeedFactor(){
		enemySpeedFactor = 1f;
	}

	/// <summary>
	/// Completing the live tweens with callbacks first hides the previous delta polygon and
	/// restores the delta materials before the base is replaced. Then the level counter rises, and
	/// a new base, enemies, player state and HUD are set up for that level.
	/// </summary>
	public void DoLevelUp(){

		if (deltaPolyMatTweener != null) {
			deltaPolyMatTweener.Complete (true);
		}
		if (deltaPoly3dMatTweener != null) {
			deltaPoly3dMatTweener.Complete (true);
		}
		levelupParticle.SetActive (false);
		GameManager.instance.SetGameState (GameState.ReadyToPlayingBefore);

		levelCounter++;
		fragmentCounter = 0;


		SpawnInitialBase ();
		SpawnEnemyForLevel ();

		GameManager.instance.playController.Reset ();
		GameManager.instance.uiManager.StartLevelUpTransitionOut ();
		GameManager.instance.uiManager.ResetHudEnergyBar ();
	}

	public void EnterNextLevel(){

		// Guards against a second trigger while the 1-second delay or the transition is still
		// pending.
		if (GameManager.instance.gameState == GameState.LevelUping)
			return;
		GameManager.instance.soundManager.PlayLevelUpFX ();
		GameManager.instance.SetGameState (GameState.LevelUping);
		levelupParticle.SetActive (true);
		// StartLevelUpTransition is found by name, so renaming it breaks this call.
		Invoke ("StartLevelUpTransition", 1f);
	}

	private void StartLevelUpTransition(){
		GameManager.instance.uiManager.StartLevelUpTransitionIn ();
	}

	private List<Vector2> RemoveSamePoint(List<Vector2> vertsList){
		List<Vector2> vertsNoAlongList = new List<Vector2> ();
		for (int i = 0; i < vertsList.Count; i++) {
			if (!IsVector2Equal (vertsList [i], vertsList [(i + 1)%vertsList.Count])) {	
				vertsNoAlongList.Add (vertsList [i]);
			}
		}
		return vertsNoAlongList;
	}

	/// <summary>
	/// Merges one spot square into the base with no fade: the base mesh is replaced at once.
	/// Nothing happens when midPoint lies on no base edge, or when no spot has both leftPoint and
	/// rightPoint on its outline.
	/// </summary>
	public void AddSpotArea(Vector2 leftPoint, Vector2 midPoint, Vector2 rightPoint){
		int midEdgeIndex = FindEdgeOfPoint (midPoint);
		if (midEdgeIndex < 0)
			return;
		if (deltaPolyMatTweener != null) {
			deltaPolyMatTweener.Complete (true);
		}
		if (deltaPoly3dMatTweener != null) {
			deltaPoly3dMatTweener.Complete (true);
		}

		List<Vector2> addVerts = new List<Vector2> ();
		int foundValue = -1;
		// The first spot whose outline holds both end points is used. Its outline is walked once
		// around, starting just after the edge holding leftPoint, and corners that coincide with
		// either end point are skipped. For a four-corner spot with leftPoint on edge 1, corners
		// 2, 3, 0, 1 are added in that order.
		for (int i = 0; i < spotVertsListList.Count; i++) {
			List<Vector2> spotVerts = spotVertsListList [i];
			int leftConnectIndex = FindEdgeOfPoint (leftPoint, spotVerts);
			int rightConnectIndex = FindEdgeOfPoint (rightPoint, spotVerts);
			if (leftConnectIndex < 0 || rightConnectIndex < 0)
				continue;
			addVerts.Add (leftPoint);
			for (int j = 0; j < spotVerts.Count; j++) {	

				int realIndex = (leftConnectIndex + 1 + j) % spotVerts.Count;
				if (IsSamePoint(leftPoint, spotVerts[realIndex]) || IsSamePoint(rightPoint, spotVerts[realIndex]))
					continue;
				addVerts.Add (spotVerts [realIndex]);
			}
			foundValue = i;
			break;
		}
		if (foundValue >= 0) {
			
			GameManager.instance.soundManager.PlayCollectAreaFX ();
			addVerts.Add (rightPoint);
			// The detour [leftPoint, spot corners, rightPoint] is spliced in right after the base
			// edge holding midPoint. The modulo turns an insert after the last edge into one at
			// index 0, which is the same place on the closed loop.
			basePolyVerts.InsertRange ((midEdgeIndex + 1) % basePolyVerts.Count, addVerts);

			RemoveDuplicatedSegs (ref basePolyVerts);
			basePolyMeshFilter.mesh = CreateNewMesh (basePolyVerts);
			mainPoly3DMeshFilter.mesh = Create3DEffectMesh (basePolyVerts);
			// Both spot lists drop the same index, so they stay aligned with each other.
			spotVertsListList.RemoveAt (foundValue);
			PoolManager.Pools ["Polys"].Despawn (spotList [foundValue]);
			spotList.RemoveAt (foundValue);
			basePolyCollider.pathCount = 1;
			basePolyCollider.SetPath (0, basePolyVerts.ToArray ());

			CalculateAreaData ();
		}
	}

	/// <summary>
	/// Merges the region enclosed between two traced paths when no spot is involved. The collider
	/// and area update at once, but the visible base mesh is rebuilt only in the tween callback,
	/// after the delta polygon has faded to the claimed colour.
	/// </summary>
	public void AddSpotArea0(List<Vector2> midVertsList, List<Vector2> leftVertsList, List<Vector2> rightVertsList){
		int midEdgeIndex = FindEdgeOfPoint (midVertsList [0]);
		if (midEdgeIndex < 0)
			return;
		if (deltaPolyMatTweener != null) {
			deltaPolyMatTweener.Complete (true);
		}
		if (deltaPoly3dMatTweener != null) {
			deltaPoly3dMatTweener.Complete (true);
		}

		// Adding the right list in reverse makes the outline run out along the left path and back
		// along the right one.
		List<Vector2> deltaVertsList = new List<Vector2>(leftVertsList);
		GameManager.instance.soundManager.PlayCollectAreaFX ();

		for (int i = rightVertsList.Count - 1; i >= 0; i--) {
			deltaVertsList.Add (rightVertsList [i]);
		}

		RemoveDuplicatedSegs (ref deltaVertsList);

		deltaPolyMeshFilter.mesh = CreateNewMesh (deltaVertsList);
		deltaPoly.gameObject.SetActive(true);
		deltaPoly3DMeshFilter.mesh =Create3DEffectMesh (deltaVertsList);
		deltaPoly3D.gameObject.SetActive(true);

		basePolyVerts.InsertRange ((midEdgeIndex + 1) % basePolyVerts.Count, deltaVertsList);
		RemoveDuplicatedSegs (ref basePolyVerts);

		// This 1-second tween callback is the only place the base mesh is rebuilt here; until it
		// runs, the old base plus the delta polygon are what is drawn. The callback reads
		// basePolyVerts when it runs, so it meshes whatever outline the list holds at that moment.
		deltaPolyMatTweener = deltaPolyMat.DOColor (mainPolyColor, 1f).OnComplete (
			() => {
				deltaPoly.gameObject.SetActive (false);
				deltaPoly3D.gameObject.SetActive(false);
				deltaPolyMat.SetColor ("_Color", backgroundColor);
				deltaPoly3DMat.SetColor("_Color",backgroundColor);
				basePolyMeshFilter.mesh = CreateNewMesh (basePolyVerts);
				mainPoly3DMeshFilter.mesh = Create3DEffectMesh (basePolyVerts);
				deltaPolyMatTweener = null;
			});

		// The shadow tween is shorter (0.8 s) and only clears its own reference. Restoring its
		// colour is left to the 1-second callback.
		deltaPoly3dMatTweener = deltaPoly3DMat.DOColor (mainPoly3DColor, 0.8f).OnComplete (
			delegate{
				deltaPoly3dMatTweener = null;

			});
		basePolyCollider.pathCount = 1;
		basePolyCollider.SetPath (0, basePolyVerts.ToArray ());

		CalculateAreaData ();
	}

	/// <summary>
	/// Animated version of the one-point AddSpotArea. The delta outline is the left list, then the
	/// spot's corners, then the right list reversed. Nothing changes unless some spot holds both
	/// path ends.
	/// </summary>
	public void AddSpotArea(List<Vector2> midVertsList, List<Vector2> leftVertsList, List<Vector2> rightVertsList){
		int midEdgeIndex = FindEdgeOfPoint (midVertsList [0]);
		if (midEdgeIndex < 0)
			return;
		if (deltaPolyMatTweener != null) {
			deltaPolyMatTweener.Complete (true);
		}
		if (deltaPoly3dMatTweener != null) {
			deltaPoly3dMatTweener.Complete (true);
		}

		// The last entry of each side list is where that side meets the spot, so those are the
		// points looked up on the spot edges.
		Vector2 leftPoint = leftVertsList [leftVertsList.Count - 1];
		Vector2 rightPoint = rightVertsList [rightVertsList.Count - 1];
		List<Vector2> deltaVertsList = new List<Vector2> (leftVertsList);
		int foundValue = -1;
		for (int i = 0; i < spotVertsListList.Count; i++) {
			List<Vector2> spotVerts = spotVertsListList [i];
			int leftConnectIndex = FindEdgeOfPoint (leftPoint, spotVerts);
			int rightConnectIndex = FindEdgeOfPoint (rightPoint, spotVerts);
			if (leftConnectIndex < 0 || rightConnectIndex < 0)
				continue;
			for (int j = 0; j < spotVerts.Count; j++) {
				
				int realIndex = (leftConnectIndex + 1 + j) % spotVerts.Count;
				if(IsSamePoint(leftPoint, spotVerts[realIndex]) || IsSamePoint(rightPoint, spotVerts[realIndex]))
					continue;				
				deltaVertsList.Add (spotVerts [realIndex]);
			}
			foundValue = i;
			break;
		}
		if (foundValue >= 0) {	
			
			GameManager.instance.soundManager.PlayCollectAreaFX ();
			for (int i = rightVertsList.Count - 1; i >= 0; i--) {
				deltaVertsList.Add (rightVertsList [i]);
			}

			RemoveDuplicatedSegs (ref deltaVertsList);
			deltaPolyMeshFilter.mesh = CreateNewMesh (deltaVertsList);
			deltaPoly.gameObject.SetActive (true);
			deltaPoly3DMeshFilter.mesh = Create3DEffectMesh (deltaVertsList);
			deltaPoly3D.gameObject.SetActive (true);
			basePolyVerts.InsertRange ((midEdgeIndex + 1) % basePolyVerts.Count, deltaVertsList);

			RemoveDuplicatedSegs (ref basePolyVerts);

			deltaPolyMatTweener = deltaPolyMat.DOColor (mainPolyColor, 1f).OnComplete (
				() => {
					deltaPoly.gameObject.SetActive (false);
					deltaPoly3D.gameObject.SetActive(false);
					deltaPolyMat.SetColor ("_Color", backgroundColor);
					deltaPoly3DMat.SetColor("_Color",backgroundColor);
					basePolyMeshFilter.mesh = CreateNewMesh (basePolyVerts);
					mainPoly3DMeshFilter.mesh = Create3DEffectMesh (basePolyVerts);
					deltaPolyMatTweener = null;
				});

			deltaPoly3dMatTweener = deltaPoly3DMat.DOColor (mainPoly3DColor, 0.8f).OnComplete (
				delegate{
					deltaPoly3dMatTweener = null;
					
				});

			// The spot is removed only after its corners have been copied. Its index still matches
			// in both lists up to this point.
			spotVertsListList.RemoveAt (foundValue);
			PoolManager.Pools ["Polys"].Despawn (spotList [foundValue]);
			spotList.RemoveAt (foundValue);
			basePolyCollider.pathCount = 1;
			basePolyCollider.SetPath (0, basePolyVerts.ToArray ());

			CalculateAreaData ();
		}
	}

	/// <summary>
	/// Claims the region cut off by a path that leaves and re-enters the base. midVertsList is the
	/// path, whose first and last points lie on base edges midConnectIndex1 and midConnectIndex2.
	/// leftVertsList or rightVertsList is spliced in depending on the branch taken below. A path
	/// with fewer than two points, or with an end off the base, is ignored.
	/// </summary>
	public void AddExtendArea(List<Vector2> midVertsList, List<Vector2> leftVertsList, List<Vector2> rightVertsList){
		if (midVertsList.Count <= 1)
			return;
		int midConnectIndex1 = FindEdgeOfPoint (midVertsList [0]);
		int midConnectIndex2 = FindEdgeOfPoint (midVertsList [midVertsList.Count - 1]);
		if (midConnectIndex1 < 0 || midConnectIndex2 < 0)
			return;

		if (deltaPolyMatTweener != null) {
			deltaPolyMatTweener.Complete (true);
		}
		if (deltaPoly3dMatTweener != null) {
			deltaPoly3dMatTweener.Complete (true);
		}

		GameManager.instance.soundManager.PlayCollectAreaFX ();

		// Both ends are on one edge, so the path alone closes a region. A two-point path runs
		// along that edge and encloses nothing, so it is ignored.
		if (midConnectIndex1 == midConnectIndex2) {
			if (midVertsList.Count == 2)
				return;
			List<Vector2> clockWiseVertsList = new List<Vector2> (midVertsList);
			// The path outline is loaded into the utility collider. Then the base vertex just
			// after the edge is checked for a layer-14 collider at its position, and that result
			// together with the path's winding picks the branch.
			utilityPolyCollider.pathCount = 1;
			utilityPolyCollider.SetPath (0, clockWiseVertsList.ToArray ());
			Collider2D col = Physics2D.OverlapPoint (basePolyVerts [(midConnectIndex2 + 1) % basePolyVerts.Count], 1 << 14);
			if (col != null) {
				bool isClockwise = IsClockwise (clockWiseVertsList);
				// Hit and clockwise: the new base is the left list alone. The delta is the left
				// list followed by the whole old base walked backwards from the edge's start
				// vertex.
				if (isClockwise) {
					clockWiseVertsList = new List<Vector2> (leftVertsList);
					for (int i = 0; i < basePolyVerts.Count; i++) {
						int index = (midConnectIndex2 - i) >= 0 ? (midConnectIndex2-i) : (midConnectIndex2 - i + basePolyVerts.Count);
						clockWiseVertsList.Add (basePolyVerts [index]);
					}
					basePolyVerts = new List<Vector2> (leftVertsList);
				} else {
					clockWiseVertsList = new List<Vector2> (rightVertsList);
					for (int i = 0; i < basePolyVerts.Count; i++) {
						int index = (midConnectIndex2 + 1 + i) % basePolyVerts.Count;
						clockWiseVertsList.Add (basePolyVerts [index]);
					}
					clockWiseVertsList.Reverse ();
					basePolyVerts = new List<Vector2> (rightVertsList);
					basePolyVerts.Reverse ();
				}
			} else {
				// No hit: the delta is just the side list (left, or right reversed). The base
				// becomes that list followed by every old vertex after the edge. With 4 base
				// vertices and edge 2, vertices 3, 0, 1, 2 follow the list.
				bool isClockwise = IsClockwise (clockWiseVertsList);
				if (isClockwise) {
					clockWiseVertsList = new List<Vector2> (leftVertsList);
					List<Vector2> templistVert = new List<Vector2> (leftVertsList);
					for (int i = 0; i < basePolyVerts.Count; i++) {
						int index = (midConnectIndex2 + 1 + i) % basePolyVerts.Count;
						templistVert.Add (basePolyVerts [index]);
					}
					basePolyVerts = templistVert;
				} else {
					clockWiseVertsList = new List<Vector2> (rightVertsList);
					clockWiseVertsList.Reverse ();
					List<Vector2> templistVert = new List<Vector2> (clockWiseVertsList);
					for (int i = 0; i < basePolyVerts.Count; i++) {
						int index = (midConnectIndex2 + 1 + i) % basePolyVerts.Count;
						templistVert.Add (basePolyVerts [index]);
					}
					basePolyVerts = templistVert;
				}
			}
			// Overlapping segments are stripped from the delta before it is meshed and shown.
			RemoveDuplicatedSegs (ref clockWiseVertsList);
			deltaPolyMeshFilter.mesh = CreateNewMesh (clockWiseVertsList);
			deltaPoly.gameObject.SetActive (true);
			deltaPoly3DMeshFilter.mesh = Create3DEffectMesh (clockWiseVertsList);
			deltaPoly3D.gameObject.SetActive (true);
		} else if (midConnectIndex1 < midConnectIndex2) {
			List<Vector2> deltaVertsList = new List<Vector2> ();
			for (int i = midConnectIndex1 + 1; i <= midConnectIndex2; i++) {
				deltaVertsList.Add (basePolyVerts [i]);
			}
			for (int i = midVertsList.Count - 1; i >= 0; i--) {
				deltaVertsList.Add (midVertsList [i]);
			}
			utilityPolyCollider.pathCount = 1;
			utilityPolyCollider.SetPath (0, deltaVertsList.ToArray ());
			// Checks the base vertex just after the end edge while this candidate is loaded into
			// the utility collider.
			bool col = Physics2D.OverlapPoint (basePolyVerts [(midConnectIndex2 + 1) % basePolyVerts.Count], 1 << 14) != null;
			if (col) {
				bool isClockwise = IsClockwise (deltaVertsList);
				// Hit and clockwise: the delta becomes idx1 + n - idx2 base vertices walked
				// backwards from the start vertex, then the right list reversed. With n = 8, idx1
				// = 2 and idx2 = 5, that walk visits 2, 1, 0, 7, 6. The base keeps only its run
				// idx1 + 1..idx2, closed by the right list reversed.
				if (isClockwise) {
					deltaVertsList = new List<Vector2> ();
					for (int i = 0; i < (midConnectIndex1 + basePolyVerts.Count - midConnectIndex2); i++) {
						int index = (midConnectIndex1 - i) >= 0 ? (midConnectIndex1-i) : (midConnectIndex1 - i + basePolyVerts.Count);
						deltaVertsList.Add (basePolyVerts [index]);
					}
					for (int i = rightVertsList.Count - 1; i >= 0; i--) {
						deltaVertsList.Add (rightVertsList [i]);
					}
					List<Vector2> templistVert = new List<Vector2> ();
					for (int i = midConnectIndex1 + 1; i <= midConnectIndex2; i++) {
						templistVert.Add (basePolyVerts [i]);
					}
					for (int i = rightVertsList.Count - 1; i >= 0; i--) {
						templistVert.Add (rightVertsList [i]);
						
					}
					basePolyVerts = templistVert;
				}
			} else {
				// No hit and anticlockwise: the delta is the run idx1 + 1..idx2 plus the left list
				// reversed, then reversed as a whole. The base becomes the left list followed by
				// the n - (idx2 - idx1) vertices after the end edge. With n = 8, idx1 = 2 and idx2
				// = 5, it keeps 6, 7, 0, 1, 2 and drops 3 to 5.
				bool isClockwise = IsClockwise (deltaVertsList);
				if (!isClockwise) {
					deltaVertsList = new List<Vector2> ();
					for (int i = midConnectIndex1 + 1; i <= midConnectIndex2; i++) {
						deltaVertsList.Add (basePolyVerts [i]);
					}
					for (int i = leftVertsList.Count - 1; i >= 0; i--) {
						deltaVertsList.Add (leftVertsList [i]);
					}
					deltaVertsList.Reverse ();
					List<Vector2> templistVert = new List<Vector2> (leftVertsList);
					for (int i = 0; i < (basePolyVerts.Count - (midConnectIndex2 - midConnectIndex1)); i++) {						
						templistVert.Add (basePolyVerts [(midConnectIndex2 + i + 1) % basePolyVerts.Count]);
					}
					basePolyVerts = templistVert;
				}
			}
			RemoveDuplicatedSegs (ref deltaVertsList);
			deltaPolyMeshFilter.mesh = CreateNewMesh (deltaVertsList);
			deltaPoly.gameObject.SetActive (true);
			deltaPoly3DMeshFilter.mesh = Create3DEffectMesh (deltaVertsList);
			deltaPoly3D.gameObject.SetActive (true);
		} else {
			List<Vector2> deltaVertsList = new List<Vector2> (midVertsList);
			for (int i = midConnectIndex2 + 1; i <= midConnectIndex1; i++) {
				deltaVertsList.Add (basePolyVerts [i]);
			}
			utilityPolyCollider.pathCount = 1;
			utilityPolyCollider.SetPath (0, deltaVertsList.ToArray ());
			bool col = Physics2D.OverlapPoint (basePolyVerts [(midConnectIndex1 + 1) % basePolyVerts.Count], 1 << 14) != null;
			if (col) {
				bool isClockwise = IsClockwise (deltaVertsList);
				// Hit and clockwise: the delta is the left list plus n - (idx1 - idx2) base
				// vertices walked backwards from the end vertex. The base becomes the left list
				// plus the run idx2 + 1..idx1.
				if (isClockwise) {
					deltaVertsList = new List<Vector2> (leftVertsList);
					for (int i = 0; i < (basePolyVerts.Count - (midConnectIndex1 - midConnectIndex2)); i++) {
						int index = (midConnectIndex2 - i) >= 0 ? (midConnectIndex2-i) : (midConnectIndex2 - i + basePolyVerts.Count);
						deltaVertsList.Add (basePolyVerts [index]);
					}
					List<Vector2> templistVert = new List<Vector2> (leftVertsList);
					for (int i = midConnectIndex2; i < midConnectIndex1; i++) {
						templistVert.Add (basePolyVerts [i + 1]);
					}
					basePolyVerts = templistVert;
				}
			} else {
				bool isClockwise = IsClockwise (deltaVertsList);
				// No hit and anticlockwise: the delta is the right list plus the run idx2 +
				// 1..idx1, reversed. The base is the right list plus n - (idx1 - idx2) vertices
				// walked backwards from the end vertex, then reversed.
				if (!isClockwise) {
					deltaVertsList = new List<Vector2> (rightVertsList);
					for (int i = midConnectIndex2 + 1; i <= midConnectIndex1; i++) {
						deltaVertsList.Add (basePolyVerts [i]);
					}
					deltaVertsList.Reverse ();
					List<Vector2> templistVert = new List<Vector2> (rightVertsList);
					for (int i = 0; i < (basePolyVerts.Count - (midConnectIndex1 - midConnectIndex2)); i++) {
						int index = (midConnectIndex2 - i) >= 0 ? (midConnectIndex2-i) : (midConnectIndex2 - i + basePolyVerts.Count);
						templistVert.Add (basePolyVerts [index]);
					}
					templistVert.Reverse ();
					basePolyVerts = templistVert;
				}
			}
			RemoveDuplicatedSegs (ref deltaVertsList);
			deltaPolyMeshFilter.mesh = CreateNewMesh (deltaVertsList);
			deltaPoly.gameObject.SetActive (true);
			deltaPoly3DMeshFilter.mesh = Create3DEffectMesh (deltaVertsList);
			deltaPoly3D.gameObject.SetActive (true);
		}

		// Every branch ends here: the new base is cleaned, the delta fades in, and the collider
		// and area update at once, as in AddSpotArea0.
		RemoveDuplicatedSegs (ref basePolyVerts);

		deltaPolyMatTweener = deltaPolyMat.DOColor (mainPolyColor, 1f).OnComplete (
			() => {
				deltaPoly.gameObject.SetActive (false);
				deltaPoly3D.gameObject.SetActive(false);
				deltaPolyMat.SetColor ("_Color", backgroundColor);
				deltaPoly3DMat.SetColor("_Color",backgroundColor);
				basePolyMeshFilter.mesh = CreateNewMesh (basePolyVerts);
				mainPoly3DMeshFilter.mesh = Create3DEffectMesh (basePolyVerts);
				deltaPolyMatTweener = null;
			});

		deltaPoly3dMatTweener = deltaPoly3DMat.DOColor (mainPoly3DColor, 0.8f).OnComplete (
			delegate{
				deltaPoly3dMatTweener = null;

			});
		basePolyCollider.pathCount = 1;
		basePolyCollider.SetPath (0, basePolyVerts.ToArray ());

		CalculateAreaData ();
	}



	private void PrintVertsList(List<Vector2> vertsList){
		for (int i = 0; i < vertsList.Count; i++) {
		}
	}


	/// <summary>
	/// Makes at most one repair per call and reports whether it changed the list. For each vertex
	/// i, it scans every edge that does not touch i. If i lies on such an edge, the outline folds
	/// back there: a vertex equal to the edge's start is removed; otherwise the loop is split at
	/// that point into two pieces, and the piece with the smaller signed area is cut away.
	/// </summary>
	private bool RemoveDuplicatedSeg(ref List<Vector2> vertsList){
		for (int i = 0; i < vertsList.Count; i++) {			
			// j runs over the n - 2 edges from (i+1, i+2) to (i-2, i-1), skipping the two edges
			// that meet at i.
			for (int j = 0; j < vertsList.Count-2; j++) {
				if (IsInLine (vertsList [i], vertsList [(i + 1 + j) % vertsList.Count], vertsList [(i + 2 + j) % vertsList.Count])) {

					// Uses Vector2 ==, which allows only a tiny difference, much tighter than the
					// 0.01 tolerance IsInLine uses.
					if (vertsList [i] == vertsList [(i + 1 + j) % vertsList.Count]) {
						PrintVertsList (vertsList);
						vertsList.RemoveAt (i);
						PrintVertsList (vertsList);
						return true;
					}
					// Vertex i equals the edge's end. Piece one is i through i+j+1 (j+2 vertices),
					// and piece two is the other n - j - 2 vertices, starting at i+j+2.
					if (vertsList [i] == vertsList [(i + 2 + j) % vertsList.Count]) {
						List<Vector2> vertsList1 = new List<Vector2> ();
						for (int k = 0; k < j + 2; k++) {
							vertsList1.Add (vertsList [(i + k) % vertsList.Count]);
						}
						List<Vector2> vertsList2 = new List<Vector2> ();
						for (int k = 0; k < vertsList.Count - (i + j + 2) + i; k++) {
							vertsList2.Add (vertsList [(i + j + 2 + k) % vertsList.Count]);
						}
						float ptArea1 = CalculatePolyArea (vertsList1);
						float ptArea2 = CalculatePolyArea (vertsList2);
						// The larger piece is kept. When the removed piece wraps past the end of
						// the list, it is cut in two ranges: the tail from i, then the head up to
						// the wrapped index.
						if (ptArea2 > ptArea1) {
							if (i + j + 1 >= vertsList.Count) {
								PrintVertsList (vertsList);
								int origCount = vertsList.Count;
								vertsList.RemoveRange (i, vertsList.Count - i);
								vertsList.RemoveRange (0, i + j + 2 - origCount);
								PrintVertsList (vertsList);
							} else {
								PrintVertsList (vertsList);
								vertsList.RemoveRange (i, j + 2);
								PrintVertsList (vertsList);
							}
						} else {
							PrintVertsList (vertsList);
							if(i + j + 2 >= vertsList.Count){
								int cutCount = i - (i + j+2) % vertsList.Count;
								vertsList.RemoveRange ((i+j+2)%vertsList.Count, cutCount);
							}else{
								vertsList.RemoveRange (i + j + 2, vertsList.Count - (i + j + 2));
								vertsList.RemoveRange (0, i);
							}

							PrintVertsList (vertsList);
						}
						return true;
					} else {
						List<Vector2> vertsList1 = new List<Vector2> ();
						for (int k = 0; k < j + 1; k++) {
							vertsList1.Add (vertsList [(i + k + 1) % vertsList.Count]);
						}
						List<Vector2> vertsList2 = new List<Vector2> ();
						for (int k = 0; k < vertsList.Count - (j + 1); k++) {
							vertsList2.Add (vertsList [(i + j + 2 + k) % vertsList.Count]);
						}
						float ptArea1 = CalculatePolyArea (vertsList1);
						float ptArea2 = CalculatePolyArea (vertsList2);
						if (ptArea2 > ptArea1) {
							if (i + j + 1 >= vertsList.Count) {
								PrintVertsList (vertsList);
								int origCount = vertsList.Count;
								vertsList.RemoveRange (i + 1, origCount - i - 1);
								vertsList.RemoveRange (0, i + j + 2 - origCount);
								PrintVertsList (vertsList);
							} else {
								PrintVertsList (vertsList);
								vertsList.RemoveRange (i + 1, j + 1);
								PrintVertsList (vertsList);
							}
						} else {
							PrintVertsList (vertsList);
							if(i + j + 2 >= vertsList.Count){
								int cutCount = i  - (i + j+2) % vertsList.Count;
								vertsList.RemoveRange ((i+j+2)%vertsList.Count, cutCount);
							}else{
								vertsList.RemoveRange (i + j + 2, vertsList.Count - (i + j + 2));
								vertsList.RemoveRange (0, i);
							}						
							PrintVertsList (vertsList);
						}
						return true;
					}
				}
			}
		}
		PrintVertsList (vertsList);
		return false;
	}

	/// <summary>
	/// Repeats single repairs until a full scan changes nothing.
	/// </summary>
	private void RemoveDuplicatedSegs(ref List<Vector2> vertsList){
		bool isVertsChanged = false;
		do {
			isVertsChanged = RemoveDuplicatedSeg (ref vertsList);
		} while(isVertsChanged);
	}

	private void RemoveDuplicatedPoint(ref List<Vector2> vertsList){
		for (int i = 0; i < vertsList.Count; i++) {
			for (int j = vertsList.Count - 1; j > i; j--) {
				if (vertsList [i] == vertsList [j]) {
					vertsList.RemoveAt (j);
				}
			}
		}
	}

	/// <summary>
	/// Starts at a random corner slot and probes a 0.2-radius circle on layer 11, stepping to the
	/// next slot (mod 12) while it is occupied. After more than 12 occupied probes it gives up and
	/// returns Vector3.zero.
	/// </summary>
	public Vector3 GetEnemyReSpawnPosition(){

		int randomIndex = Random.Range (0, cornerIndexArray.Length);
		Vector2 cornerPosition = GetNextCornerPoint (randomIndex);
		int detectNum = 0;
		while(Physics2D.OverlapCircle (cornerPosition, 0.2f, 1 << 11) != null) {
			detectNum++;
			if (detectNum > cornerIndexArray.Length) {
				return Vector3.zero;
			}
			randomIndex = (++randomIndex) % cornerIndexArray.Length;
			cornerPosition = GetNextCornerPoint (randomIndex);
		}
		return new Vector3 (cornerPosition.x, cornerPosition.y, 0);
	}

	/// <summary>
	/// Slots 0-3 fall 0.2 to 2.2 in from each board corner, slots 4-7 fall 0.2 to 0.7 in, and slots
	/// 8-11 are the edge midpoints inset by 0.2. For a board 10 wide, slot 0's x lies in [-4.8,
	/// -2.8].
	/// </summary>
	private Vector2 GetNextCornerPoint(int cornerIndex){
		Vector2 position = Vector2.zero;
		switch (cornerIndex) {
		case 0:
			position = new Vector2 (-baseWidth / 2f + 2 * Random.value + 0.2f, -baseHeight / 2f + 2 * Random.value + 0.2f);
			break;
		case 1:
			position = new Vector2 (-baseWidth / 2f + 2 * Random.value + 0.2f, baseHeight / 2f - 2 * Random.value - 0.2f);
			break;
		case 2:
			position = new Vector2 (baseWidth / 2f - 2 * Random.value - 0.2f, baseHeight / 2f - 2 * Random.value - 0.2f);
			break;
		case 3:
			position = new Vector2 (baseWidth / 2f - 2 * Random.value - 0.2f, -baseHeight / 2f + 2 * Random.value + 0.2f);
			break;
		case 4:
			position = new Vector2 (-baseWidth / 2f + Random.value / 2f + 0.2f, -baseHeight / 2f + Random.value / 2f + 0.2f);
			break;
		case 5:
			position = new Vector2 (-baseWidth / 2f + Random.value / 2f + 0.2f, baseHeight / 2f - Random.value / 2f - 0.2f);
			break;
		case 6:
			position = new Vector2 (baseWidth / 2f - Random.value / 2f - 0.2f, baseHeight / 2f - Random.value / 2f - 0.2f);
			break;
		case 7:
			position = new Vector2 (baseWidth / 2f - Random.value / 2f - 0.2f, -baseHeight / 2f + Random.value / 2f + 0.2f);
			break;
		case 8:
			position = new Vector2 (-baseWidth / 2f + 0.2f, 0f);
			break;
		case 9:
			position = new Vector2 (0f, baseHeight / 2f - 0.2f);
			break;
		case 10:
			position = new Vector2 (baseWidth / 2f - 0.2f, 0f);
			break;
		case 11:
			position = new Vector2 (0f, -baseHeight / 2f + 0.2f);
			break;
		}
		return position;
	}

	/// <summary>
	/// One Random.value is compared against the running ratios. For a 10 x 20 board the region
	/// areas are 76.5, 7, 7 and 76.5, which gives thresholds of about 0.458, 0.5 and 0.542; values
	/// above the last threshold go to the bottom band.
	/// </summary>
	public Vector3 GetEnemySpawnPosition(){

		float ratio = Random.value;
		if (ratio < enemyRegionRatios [0]) {
			return new Vector3 (Random.Range (enemyRegions [0].xMin, enemyRegions [0].xMax), Random.Range (enemyRegions [0].yMin, enemyRegions [0].yMax), 0f);
		} else if (ratio < enemyRegionRatios [1]) {
			return new Vector3 (Random.Range (enemyRegions [1].xMin, enemyRegions [1].xMax), Random.Range (enemyRegions [1].yMin, enemyRegions [1].yMax), 0f);
		} else if (ratio < enemyRegionRatios [2]) {
			return new Vector3 (Random.Range (enemyRegions [2].xMin, enemyRegions [2].xMax), Random.Range (enemyRegions [2].yMin, enemyRegions [2].yMax), 0f);
		} else {
			return new Vector3 (Random.Range (enemyRegions [3].xMin, enemyRegions [3].xMax), Random.Range (enemyRegions [3].yMin, enemyRegions [3].yMax), 0f);
		}
	}

	public void UpdateDataForRemoveAds(){

	}

	private void BuildNoAdsLevelBase(){
		bottomWall.localScale = new Vector3 (baseWidth + wallThickness * 2, wallThickness, 0);
		bottomWall.localPosition = new Vector3 (0, -wallThickness / 2, 0);
		bottomWallShadowEffect.localScale = new Vector3 (baseWidth + wallThickness * 2, wallThickness, 0);
		bottomWallShadowEffect.localPosition = new Vector3 (0, -wallThickness / 2, 0);
		bottomWall.parent.position = new Vector3 (0, -baseHeight / 2 - GameManager.instance.borderHeightOffset, -8f);

		topWall.localScale = new Vector3 (baseWidth + wallThickness * 2, wallThickness, 0);	
		topWall.localPosition = new Vector3 (0, wallThickness / 2, 0);
		topWallShadowEffect.localScale = new Vector3 (baseWidth + wallThickness * 2, wallThickness, 0);
		topWallShadowEffect.localPosition = new Vector3 (0, 0.1f +wallThickness / 2, -1);
		topWall.parent.position = new Vector3 (0, baseHeight / 2 + GameManager.instance.borderHeightOffset, -8f);

		leftWall.localScale = new Vector3 (wallThickness, baseHeight + wallThickness, 0);
		leftWall.localPosition = new Vector3 (-wallThickness / 2, 0, 0);
		leftWall.parent.position = new Vector3 (-baseWidth / 2, wallThickness / 2, -8f);

		rightWall.localScale = new Vector3 (wallThickness, baseHeight + wallThickness, 0);
		rightWall.localPosition = new Vector3 (wallThickness / 2, 0, 0);
		rightWall.parent.position = new Vector3 (baseWidth / 2, wallThickness / 2, -8f);

	}

	private void BuildAdsLevelBase(){
		bottomWall.localScale = new Vector3 (baseWidth , wallThickness, 0);
		bottomWall.localPosition = new Vector3 (0, wallThickness / 2, 0);
		bottomWallShadowEffect.localScale = new Vector3 (baseWidth , wallThickness, 0);
		bottomWallShadowEffect.localPosition = new Vector3 (0, 0.1f + wallThickness / 2, -1);
		bottomWall.parent.position = new Vector3 (0, -baseHeight / 2 + GameManager.instance.borderHeightOffset, -8f);

		topWall.localScale = new Vector3 (baseWidth, wallThickness, 0);	
		topWall.localPosition = new Vector3 (0, -wallThickness / 2, 0);
		topWallShadowEffect.localScale = new Vector3 (baseWidth , wallThickness, 0);
		topWallShadowEffect.localPosition = new Vector3 (0, 0.1f - wallThickness / 2, -1);
		topWall.parent.position = new Vector3 (0, baseHeight / 2 + GameManager.instance.borderHeightOffset, -8f);

		leftWall.localScale = new Vector3 (wallThickness, baseHeight - 2 * wallThickness, 0);
		leftWall.localPosition = new Vector3 (wallThickness / 2,  0.1f, -1);
		leftWall.parent.position = new Vector3 (-baseWidth / 2, GameManager.instance.borderHeightOffset, -8f);

		rightWall.localScale = new Vector3 (wallThickness, baseHeight - 2 * wallThickness, 0);
		rightWall.localPosition = new Vector3 (-wallThickness / 2,  0.1f, -1);
		rightWall.parent.position = new Vector3 (baseWidth / 2, GameManager.instance.borderHeightOffset, -8f);
		
	}


	/// <summary>
	/// Places the four walls outside the width x height border. Top and bottom span the width plus
	/// both thicknesses so they cover the corners, and each wall's parent is moved to the matching
	/// border line at z = -8.
	/// </summary>
	private void BuildLevelBase(){
		bottomWall.localScale = new Vector3 (baseWidth + wallThickness * 2, wallThickness, 0);
		bottomWall.localPosition = new Vector3 (0, -wallThickness / 2, 0);
		bottomWallShadowEffect.localScale = new Vector3 (baseWidth + wallThickness * 2, wallThickness, 0);
		bottomWallShadowEffect.localPosition = new Vector3 (0, -wallThickness / 2, 0);
		bottomWall.parent.position = new Vector3 (0, -baseHeight / 2, -8f);

		topWall.localScale = new Vector3 (baseWidth + wallThickness * 2, wallThickness, 0);	
		topWall.localPosition = new Vector3 (0, wallThickness / 2, 0);
		topWallShadowEffect.localScale = new Vector3 (baseWidth + wallThickness * 2, wallThickness, 0);
		topWallShadowEffect.localPosition = new Vector3 (0, 0.1f + wallThickness / 2, -1);
		topWall.parent.position = new Vector3 (0, baseHeight / 2, -8f);

		leftWall.localScale = new Vector3 (wallThickness, baseHeight + wallThickness, 0);
		leftWall.localPosition = new Vector3 (-wallThickness / 2, 0, 0);
		leftWall.parent.position = new Vector3 (-baseWidth / 2, wallThickness / 2, -8f);

		rightWall.localScale = new Vector3 (wallThickness, baseHeight + wallThickness, 0);
		rightWall.localPosition = new Vector3 (wallThickness / 2, 0, 0);
		rightWall.parent.position = new Vector3 (baseWidth / 2, wallThickness / 2, -8f);
	}

	/// <summary>
	/// Builds the four enemy regions around a 2 x 2 gap at the origin, each kept 0.5 inside the
	/// border. For a 10 x 20 board, the top band spans x -4.5..4.5 and y 1..9.5, and the left strip
	/// spans x -4.5..-1 and y -1..1.
	/// </summary>
	private void InitialSpawnArea(){
		float baseCenterX = 0;
		float baseCenterY = 0;
		enemyRegions = new Rect[4];
		float[] enemyRegionSizes = new float[4];
		enemyRegionRatios = new float[4];

		float enemyRegionWidth = baseWidth - 1;
		float enemyRegionHeight = baseHeight / 2 - 0.5f - (baseCenterY + 1);
		float enemyRegionxMin = -enemyRegionWidth / 2;
		float enemyRegionyMin = (baseHeight / 2 - 0.5f + (baseCenterY + 1)) / 2 - enemyRegionHeight / 2;
		enemyRegions [0] = new Rect (new Vector2 (enemyRegionxMin, enemyRegionyMin), new Vector2 (enemyRegionWidth, enemyRegionHeight));
		enemyRegionSizes [0] = (baseWidth - 1) * (baseHeight / 2 - 0.5f - (baseCenterY + 1));

		enemyRegionWidth = baseCenterX - 1 - (-baseWidth / 2 + 0.5f);
		enemyRegionHeight = 2;
		enemyRegionxMin = (-baseWidth / 2 + 0.5f + (baseCenterX - 1)) / 2 - enemyRegionWidth / 2;
		enemyRegionyMin = baseCenterY - enemyRegionHeight / 2;
		enemyRegions [1] = new Rect (new Vector2 (enemyRegionxMin, enemyRegionyMin), new Vector2 (enemyRegionWidth, enemyRegionHeight));
		enemyRegionSizes [1] = (baseCenterX - 1 - (-baseWidth / 2 + 0.5f)) * 2;

		enemyRegionWidth = baseWidth / 2 - 0.5f - (baseCenterX + 1);
		enemyRegionHeight = 2;
		enemyRegionxMin = (baseCenterX + 1 + (baseWidth / 2 - 0.5f)) / 2 - enemyRegionWidth / 2;
		enemyRegionyMin = baseCenterY - enemyRegionHeight / 2;
		enemyRegions [2] = new Rect (new Vector2 (enemyRegionxMin, enemyRegionyMin), new Vector2 (enemyRegionWidth, enemyRegionHeight));
		enemyRegionSizes [2] = (baseWidth / 2 - 0.5f - (baseCenterX + 1)) * 2;

		enemyRegionWidth = baseWidth - 1;
		enemyRegionHeight = baseCenterY - 1 - (-baseHeight / 2 + 0.5f);
		enemyRegionxMin = -enemyRegionWidth / 2;
		enemyRegionyMin = (baseCenterY - 1 + (-baseHeight / 2 + 0.5f)) / 2 - enemyRegionHeight / 2;
		enemyRegions [3] = new Rect (new Vector2 (enemyRegionxMin, enemyRegionyMin), new Vector2 (enemyRegionWidth, enemyRegionHeight));
		enemyRegionSizes [3] = (baseWidth - 1) * (baseCenterY - 1 - (-baseHeight / 2 + 0.5f));

		// The areas are normalised into running shares, so each region's chance in
		// GetEnemySpawnPosition matches its size.
		float totalArea = enemyRegionSizes [0] + enemyRegionSizes [1] + enemyRegionSizes [2] + enemyRegionSizes [3];

		enemyRegionRatios [0] = enemyRegionSizes [0] / totalArea;
		enemyRegionRatios [1] = enemyRegionSizes [1] / totalArea + enemyRegionRatios [0];
		enemyRegionRatios [2] = enemyRegionSizes [2] / totalArea + enemyRegionRatios [1];
		enemyRegionRatios [3] = 1f;

		// Spot cells are one third of the board in each direction, offset vertically by
		// borderHeightOffset. Their sizes are one unit smaller than a cell, which keeps spots
		// apart.
		float spotRegionWidth = baseWidth / 3;
		float spotRegionHeight = baseHeight / 3;
		spotRegions = new Rect[8];
		int index = 0;
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 3; j++) {
				if (i == 1 && j == 1) {
					continue;
				}

				Rect spotRect = new Rect (new Vector2 (-spotRegionWidth + j * spotRegionWidth, -spotRegionHeight + i * spotRegionHeight+GameManager.instance.borderHeightOffset), new Vector2 (spotRegionWidth - 1, spotRegionHeight - 1));
				spotRegions [index] = spotRect;
				index++;
			}
		}
		spotIndexArray = new int[8];
		for (int i = 0; i < 8; i++) {
			spotIndexArray [i] = i;
		}

		/*main menu spot region*/
		spotRegionHeight = baseHeight / 4;
		mainMenuSpotRegions = new Rect[4];
		Rect region0 = new Rect (new Vector2 (-spotRegionWidth , -spotRegionHeight / 2), new Vector2 (spotRegionWidth - 1, spotRegionHeight - 0.6f));
		mainMenuSpotRegions [0] = region0;
		Rect region1 = new Rect (new Vector2 (spotRegionWidth , -spotRegionHeight / 2), new Vector2 (spotRegionWidth - 1, spotRegionHeight - 0.6f));
		mainMenuSpotRegions [1] = region1;
		Rect region2 = new Rect (new Vector2 (-spotRegionWidth , spotRegionHeight / 2), new Vector2 (spotRegionWidth - 1, spotRegionHeight - 0.6f));
		mainMenuSpotRegions [2] = region2;
		Rect region3 = new Rect (new Vector2 (spotRegionWidth , spotRegionHeight / 2), new Vector2 (spotRegionWidth - 1, spotRegionHeight - 0.6f));
		mainMenuSpotRegions [3] = region3;

	}
		


	/// <summary>
	/// Fisher-Yates shuffle, as in Awake, applied to the eight spot cell indices.
	/// </summary>
	private void ShuffleSpotIndexArray(){
		int arrayLength = spotIndexArray.Length;
		for (int i = 0; i < arrayLength; i++) {
			int randomIndex = Random.Range (i, arrayLength);
			int swapIndex = spotIndexArray [i];
			spotIndexArray [i] = spotIndexArray [randomIndex];
			spotIndexArray [randomIndex] = swapIndex;
		}
	}

	/// <summary>
	/// Hides the claimed polygon and its collider, stops the credit timer, clears credits and
	/// spots, then scatters one spot prefab in each of the four menu cells. These are not recorded
	/// in the emptied spot lists, so no merge method can join them.
	/// </summary>
	private void InitialForMainMenu(){

		CancelInvoke ("CreditSpawnSupervisor");

		PoolManager.Pools ["Credits"].DespawnAll ();

		basePoly.gameObject.SetActive (false);
		mainPoly3D.gameObject.SetActive (false);
		deltaPoly.gameObject.SetActive (false);
		basePolyCollider.enabled = false;
		PoolManager.Pools ["Polys"].DespawnAll ();

		// With teaching status 0 the first background entry is used; otherwise a random one is
		// picked.
		if (GameDatas.teachingStatus == 0) {
			sfRenderer.ambientLight = GameManager.instance.bgColors [0].backGroundColor;
			sfRenderer.exposure = GameManager.instance.bgColors [0].exposureValue;
		} else {
			int randomBGIndex = Random.Range (0, GameManager.instance.bgColors.Length);
			sfRenderer.ambientLight = GameManager.instance.bgColors [randomBGIndex].backGroundColor;
			sfRenderer.exposure = GameManager.instance.bgColors [randomBGIndex].exposureValue;
		}

		spotVertsListList = new List<List<Vector2>> ();
		spotList = new List<Transform> ();

		for (int i = 0; i < 4; i++) {
			Rect tempregion = mainMenuSpotRegions [i];
			Vector2 randomPosition = new Vector2 (Random.Range (tempregion.x - tempregion.width / 2 + 0.5f, tempregion.x + tempregion.width / 2 - 0.5f), 
				Random.Range (tempregion.y - tempregion.height / 2 + 0.5f, tempregion.y + tempregion.height / 2 - 0.5f));
			PoolManager.Pools ["Polys"].Spawn (spotPrefab, randomPosition, Quaternion.identity);
		}
	}


	/// <summary>
	/// Resets the claimed area to a square five player sizes wide, centred on the origin, and moves
	/// the player to the centre. With player size 0.5 that is 2.5 x 2.5 = 6.25 units. Spots, one
	/// credit and the credit timer are then reset, and the area display is updated.
	/// </summary>
	private void SpawnInitialBase(){

		PoolManager.Pools ["Polys"].DespawnAll ();

		Vector2 baseCenter = Vector2.zero;		
		GameManager.instance.playController.transform.position = baseCenter;
		basePolyVerts = new List<Vector2> ();
	
		float playSize = GameManager.instance.playController.playerSize;
		basePolyVerts.Add (new Vector2 (-playSize *2.5f, -playSize*2.5f) + baseCenter);
		basePolyVerts.Add (new Vector2 (-playSize*2.5f, playSize*2.5f) + baseCenter);
		basePolyVerts.Add (new Vector2 (playSize*2.5f, playSize*2.5f) + baseCenter);
		basePolyVerts.Add (new Vector2 (playSize*2.5f, -playSize*2.5f) + baseCenter);

		SetColorData ();

		deltaPoly.gameObject.SetActive (false);
		basePolyMeshFilter.mesh = CreateNewMesh (basePolyVerts);
		basePoly.gameObject.SetActive (true);
		mainPoly3DMeshFilter.mesh = Create3DEffectMesh (basePolyVerts);
		mainPoly3D.gameObject.SetActive (true);
		basePolyCollider.points = basePolyVerts.ToArray ();
		basePolyCollider.enabled = true;

		float spotWidthOffset = spotXEdgeNum * playSize;
		float spotHeightOffset = spotYEdgeNum * playSize;
		spotVertsListList = new List<List<Vector2>> ();
		spotList = new List<Transform> ();

		// Level 0 gives 4 spots, levels 1-8 give 5, 9-16 give 6, 17-24 give 7, and 25 or higher
		// give 8; the clamp keeps it at 8 or fewer.
		int spotNum = Mathf.Clamp(4 + Mathf.CeilToInt((float)levelCounter / 8), 3, 8);

		ShuffleSpotIndexArray ();

		// i stays below 8, so every spot gets a distinct cell of the freshly shuffled
		// spotIndexArray.
		for (int i = 0; i < spotNum; i++) {
			Vector2 randomPosition = GetNextSpotPosition (i);

			CreateOneSpotPoly (randomPosition, 2, 2);
		}

		PoolManager.Pools ["Credits"].DespawnAll ();
		// The credit's cell is picked independently and may share a cell with a spot.
		int creditPositionIndex = Random.Range (0, spotIndexArray.Length);
		Vector2 creditPosition = GetNextSpotPosition (creditPositionIndex);
		PoolManager.Pools ["Credits"].Spawn (creditPrefab, creditPosition, Quaternion.identity);

		// Cancelling first ensures a rebuild never leaves two supervisor chains running.
		CancelInvoke ("CreditSpawnSupervisor");
		Invoke ("CreditSpawnSupervisor", 5f);

		CalculateAreaData ();
	}

	/// <summary>
	/// For example, 6.25 units claimed on a 10 x 20 board gives 6.25 * 100 / 200 = 3.125 percent.
	/// </summary>
	private void CalculateAreaData(){

		currentArea = CalculateCurrentPolygonArea ();
		areaPercent = currentArea * 100 / totalBaseArea;
		GameManager.instance.uiManager.UpdateAreaInfo (areaPercent);
	}

	/// <summary>
	/// Picks one of the first 11 colour settings. When selectedModelID is below 11, a draw equal to
	/// it moves to the next index, wrapping 10 to 0, so the chosen entry never equals that ID.
	/// </summary>
	private void SetColorData(){
		int randomIndex = 0;
		if (GameDatas.selectedModelID < 11) {
			randomIndex = Random.Range (0, 11);
			if (randomIndex == GameDatas.selectedModelID) {
				randomIndex = (randomIndex + 1) % 11;
			}
		} else {
			randomIndex = Random.Range (0, 11);
		}

		ColorStruct tempcs = GameManager.instance.colorSettings [randomIndex];

		mainPolyColor = tempcs.mainPolyColor;
		mainPoly3DColor = tempcs.mainPolyShadowColor;

		basePolyMat.color = tempcs.mainPolyColor;
		basePoly3DMat.color = tempcs.mainPolyShadowColor;

		// The path line takes the claimed colour and fades from 0.8 alpha at its start to 0.2 at
		// its end.
		Gradient lineGradient = new Gradient ();
		lineGradient.SetKeys (
			new GradientColorKey[]{ new GradientColorKey (tempcs.mainPolyColor, 0f), new GradientColorKey (tempcs.mainPolyColor, 1f) },
			new GradientAlphaKey[]{ new GradientAlphaKey (0.8f, 0f), new GradientAlphaKey (0.2f, 1f) }
		);
		GameManager.instance.playController.lineRenderer.colorGradient = lineGradient;

		int randomBGIndex = Random.Range (0, tempcs.bgColors.Length);
		sfRenderer.ambientLight = tempcs.bgColors [randomBGIndex].backGroundColor;
		sfRenderer.exposure =  tempcs.bgColors [randomBGIndex].exposureValue;
	}

	/// <summary>
	/// Uses the rect's x,y as a centre and keeps 0.5 inside its half-size. A cell at x = -3 with
	/// width 2 gives an x in [-3.5, -2.5].
	/// </summary>
	private Vector2 GetNextSpotPosition(int spotIndex){

		Rect tempregion = spotRegions [spotIndexArray [spotIndex]];
		return new Vector2 (Random.Range (tempregion.x - tempregion.width / 2 + 0.5f, tempregion.x + tempregion.width / 2 - 0.5f), 
			Random.Range (tempregion.y - tempregion.height / 2 + 0.5f, tempregion.y + tempregion.height / 2 - 0.5f));

	}

	/// <summary>
	/// Builds a widthNum x heightNum square in player sizes, corners ordered bottom-left, top-left,
	/// top-right, bottom-right (the same winding as the base). It records the square and its pooled
	/// transform at the same index. With player size 0.5, a 2 x 2 spot is 1 x 1 units.
	/// </summary>
	private void CreateOneSpotPoly(Vector2 centerPos, int widthNum, int heightNum){
		List<Vector2> spotVertsList = new List<Vector2> ();

		float playSize = GameManager.instance.playController.playerSize;
		spotVertsList.Add (new Vector2 (centerPos.x - playSize * widthNum / 2, centerPos.y - playSize * heightNum / 2));
		spotVertsList.Add (new Vector2 (centerPos.x - playSize * widthNum / 2, centerPos.y + playSize * heightNum / 2));
		spotVertsList.Add (new Vector2 (centerPos.x + playSize * widthNum / 2, centerPos.y + playSize * heightNum / 2));
		spotVertsList.Add (new Vector2 (centerPos.x + playSize * widthNum / 2, centerPos.y - playSize * heightNum / 2));

		spotVertsListList.Add (spotVertsList);
		Transform temptransform = PoolManager.Pools ["Polys"].Spawn (spotPrefab, new Vector3 (centerPos.x, centerPos.y, 7f), Quaternion.identity);
		temptransform.localScale = new Vector3 (playSize * widthNum, playSize * heightNum, 1f);
		Transform quadTransform = temptransform.GetChild (0);
		// The child quad's height is divided by the parent's scale so that, after scaling, it
		// matches mainPolyMeshHeight, and it is then placed just below the square.
		quadTransform.localScale = new Vector3 (1, mainPolyMeshHeight / playSize * widthNum, 1);
		quadTransform.localPosition = new Vector3 (0, -quadTransform.localScale.y / 2 - 0.5f, 1);
		spotList.Add (temptransform);
	}

	/// <summary>
	/// Extrudes a down-facing strip of height mainPolyMeshHeight under every horizontal edge that
	/// runs right to left. On a clockwise outline those are the bottom-facing edges: for the
	/// starting square, only the closing edge from bottom-right to bottom-left qualifies.
	/// </summary>
	private Mesh Create3DEffectMesh(List<Vector2> meshVertsList){
		List<Vector3> meshVertsList1 = new List<Vector3> ();
		for (int i = 0; i < meshVertsList.Count - 1; i++) {
			if (Mathf.Abs (meshVertsList [i].y - meshVertsList [i + 1].y) < 0.01f) {
				if (meshVertsList [i].x > meshVertsList [i + 1].x) {
					meshVertsList1.Add (new Vector3 (meshVertsList [i + 1].x, meshVertsList [i + 1].y, 0));
					meshVertsList1.Add (new Vector3 (meshVertsList [i].x, meshVertsList [i].y, 0));
					meshVertsList1.Add (new Vector3 (meshVertsList [i].x, meshVertsList [i].y - mainPolyMeshHeight, 0));
					meshVertsList1.Add (new Vector3 (meshVertsList [i + 1].x, meshVertsList [i + 1].y - mainPolyMeshHeight, 0));
				}
			}
		}
		// The closing edge, from the last vertex back to the first, is checked separately with the
		// same rule.
		if (Mathf.Abs (meshVertsList [meshVertsList.Count - 1].y - meshVertsList [0].y) < 0.01f) {
			if (meshVertsList [meshVertsList.Count - 1].x > meshVertsList [0].x) {
				meshVertsList1.Add (new Vector3 (meshVertsList [0].x, meshVertsList [0].y, 0));
				meshVertsList1.Add (new Vector3 (meshVertsList [meshVertsList.Count - 1].x, meshVertsList [meshVertsList.Count - 1].y, 0));
				meshVertsList1.Add (new Vector3 (meshVertsList [meshVertsList.Count - 1].x, meshVertsList [meshVertsList.Count - 1].y - mainPolyMeshHeight, 0));
				meshVertsList1.Add (new Vector3 (meshVertsList [0].x, meshVertsList [0].y - mainPolyMeshHeight, 0));
			}
		}

		Mesh myMesh = new Mesh ();
		Vector3[] verts = meshVertsList1.ToArray ();
		myMesh.vertices = verts;
		// Each quad yields two triangles, (0,1,2) and (0,2,3), over the vertex order top-left,
		// top-right, bottom-right, bottom-left.
		int faceNum = meshVertsList1.Count / 4;
		int[] tri = new int[(faceNum) * 6];
		for (int i = 0; i < faceNum; i++) {
			tri [i * 6] = i * 4 + 0;
			tri [i * 6 + 1] = i * 4 + 1;
			tri [i * 6 + 2] = i * 4 + 2;
			tri [i * 6 + 3] = i * 4 + 0;
			tri [i * 6 + 4] = i * 4 + 2;
			tri [i * 6 + 5] = i * 4 + 3;
		}
		myMesh.triangles = tri;

		Vector3[] normals = new Vector3[verts.Length];
		for (int i = 0; i < normals.Length; i++) {
			normals [i] = -Vector3.forward;
		}
		myMesh.normals = normals;

		Vector2[] uv = new Vector2[verts.Length];
		for (int i = 0; i < uv.Length; i++) {
			uv [i] = new Vector2 (0.5f, 0.5f);
		}
		myMesh.uv = uv;
		return myMesh;
	}

	/// <summary>
	/// Vertices keep the list order, and the triangle indices come from Triangulator over the same
	/// 2D points. All normals face the camera, and every UV is the texture centre, so only the
	/// material colour shows.
	/// </summary>
	public Mesh CreateNewMesh(List<Vector2> meshVertsList){

		Mesh myMesh = new Mesh ();
		Vector2[] verts2d = meshVertsList.ToArray ();
		Vector3[] verts = new Vector3[verts2d.Length];
		for (int i = 0; i < verts.Length; i++) {
			verts [i] = verts2d [i];
		}
		myMesh.vertices = verts;


		Triangulator triangulator = new Triangulator (verts2d);
		int[] tri = triangulator.Triangulate ();

		myMesh.triangles = tri;

		Vector3[] normals = new Vector3[verts.Length];
		for (int i = 0; i < normals.Length; i++) {
			normals [i] = -Vector3.forward;
		}
		myMesh.normals = normals;



		Vector2[] uv = new Vector2[verts.Length];
		for (int i = 0; i < uv.Length; i++) {
			uv [i] = new Vector2 (0.5f, 0.5f);
		}
		myMesh.uv = uv;

		return myMesh;
	}

	/// <summary>
	/// Two points count as equal when both coordinates differ by less than 0.01.
	/// </summary>
	private bool IsVector2Equal(Vector2 point1, Vector2 point2){

		if (Mathf.Abs (point1.x - point2.x) < 0.01f && Mathf.Abs (point1.y - point2.y) < 0.01f)
			return true;
		return false;
	}

	/// <summary>
	/// Returns the first edge i (from vertex i to i+1, wrapping) that contains the point, or -1. A
	/// point sitting on vertex k matches edge k-1 first, except that vertex 0 matches edge 0.
	/// </summary>
	private int FindEdgeOfPoint(Vector2 point, List<Vector2> vertsList){

		for (int i = 0; i < vertsList.Count; i++) {
			if (IsInLine (point, vertsList [i], vertsList [(i + 1) % vertsList.Count]))
				return i;
		}
		return -1;
	}

	private int FindEdgeOfPoint(Vector2 point){
		for (int i = 0; i < basePolyVerts.Count; i++) {
			if (IsInLine (point, basePolyVerts [i], basePolyVerts [(i + 1) % basePolyVerts.Count]))
				return i;
		}
		return -1;
	}

	private int IsInVertsList(Vector2 point){
		for (int i = 0; i < basePolyVerts.Count; i++) {
			if (IsVector2Equal (point, basePolyVerts [i]))
				return i;
		}
		return -1;
	}

	private bool IsSamePoint(Vector2 point1, Vector2 point2){
		if (Mathf.Abs (point1.x - point2.x) < 0.01f && Mathf.Abs (point1.y - point2.y) < 0.01f)
			return true;
		return false;
	}

	/// <summary>
	/// Recognises only axis-aligned edges. An end point within 0.01 always matches; a vertical edge
	/// needs the point's x within 0.01 and its y within the edge's span; any other edge is treated
	/// as horizontal at srcPoint's y and needs the point's x within its span.
	/// </summary>
	private bool IsInLine(Vector2 point, Vector2 srcPoint, Vector2 endPoint){
		if (IsVector2Equal (point, srcPoint) || IsVector2Equal (point, endPoint))
			return true;
		if (Mathf.Abs (srcPoint.x - endPoint.x) < 0.01f) {
			if (Mathf.Abs (point.x - srcPoint.x) < 0.01f) {
				if (srcPoint.y < endPoint.y) {
					if (point.y >= srcPoint.y && point.y <= endPoint.y)
						return true;
					return false;
				} else {
					if (point.y >= endPoint.y && point.y <= srcPoint.y)
						return true;
					return false;
				}

			} else {
				return false;
			}
		} else if (Mathf.Abs (point.y - srcPoint.y) < 0.01f) {
			if (srcPoint.x < endPoint.x) {
				if (point.x >= srcPoint.x && point.x <= endPoint.x)
					return true;
				return false;
			} else {
				if (point.x >= endPoint.x && point.x <= srcPoint.x)
					return true;
				return false;
			}
		} else {
			return false;
		}
	}

	/// <summary>
	/// Sums (x2 - x1)(y2 + y1) over the edges; a positive total means clockwise with y up. The
	/// square (0,0),(0,1),(1,1),(1,0) sums to 2, so it is clockwise.
	/// </summary>
	public bool IsClockwise(List<Vector2> vertices) {
		float sum = 0.0f;
		for (int i = 0;i < vertices.Count; i++) {
			Vector2 v1 = vertices [i];
			Vector2 v2 = vertices [(i + 1) % vertices.Count];
			sum += (v2.x - v1.x) * (v2.y + v1.y);
		}
		if (sum > 0.0)
			return true;
		return false;
	}

	/// <summary>
	/// Shoelace formula with j trailing i. It returns a signed area that is positive for clockwise
	/// outlines: the square (0,0),(0,1),(1,1),(1,0) gives +1.
	/// </summary>
	private float CalculatePolyArea(List<Vector2> vertsList){
		int j = vertsList.Count - 1;
		float area = 0;
		for (int i = 0; i < vertsList.Count; i++) {
			area += (vertsList [j].x + vertsList [i].x) * (vertsList [j].y - vertsList [i].y);
			j = i;  //j is previous vertex to i
		}
		return area / 2;
	}

	/// <summary>
	/// Same signed sum over basePolyVerts, so a clockwise base gives the positive area that
	/// CalculateAreaData turns into a percentage.
	/// </summary>
	private float CalculateCurrentPolygonArea(){
		int j = basePolyVerts.Count - 1;
		float area = 0;
		for (int i = 0; i < basePolyVerts.Count; i++) {
			area += (basePolyVerts [j].x + basePolyVerts [i].x) * (basePolyVerts [j].y - basePolyVerts [i].y);
			j = i;  //j is previous vertex to i
		}
		return area / 2;
	}

	/// <summary>
	/// Reschedules itself every 5 seconds in both branches, so the chain runs until CancelInvoke
	/// stops it. It adds a credit in a random spot cell only while fewer than 4 are counted as
	/// alive.
	/// </summary>
	private void CreditSpawnSupervisor(){
		if (aliveCreditNum >= 4) {
			Invoke ("CreditSpawnSupervisor", 5f);
		} else {
			int creditPositionIndex = Random.Range (0, spotIndexArray.Length);
			Vector2 creditPosition = GetNextSpotPosition (creditPositionIndex);
			PoolManager.Pools ["Credits"].Spawn (creditPrefab, creditPosition, Quaternion.identity);
			Invoke ("CreditSpawnSupervisor", 5f);
		}
	}
}
