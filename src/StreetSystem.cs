/*
 * Builds a city traffic scene. Start gathers the street networks under this object and the engine,
 * siren, horn and drift audio sources under fixed scene objects, then the Initialize coroutine
 * loads level art and lightmaps, spawns parked civil traffic and finally unlocks the police
 * trigger and player. The spawn methods build cars from an empty GameObject: a controller, audio,
 * a collider, a forward trigger child and an instantiated model, placed at a randomly drawn or
 * fixed node. Police routes come from A* searches through findPath, and getPoliceStartPoint
 * chooses where police begin. Spawners rely on nets and the sound lists from Start and on
 * carModels filled during Initialize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds the shared street graph and spawn state; mission and chase police controllers receive this
/// instance through their ss_ field when spawned.
/// </summary>
public class StreetSystem: MonoBehaviour{
	
	/// <summary>
	/// Street networks found among this object's children in Start. Spawners draw indexes with
	/// Random.Range(0, nets.Count), whose upper bound is exclusive, so the list and each net's node
	/// list must be non-empty.
	/// </summary>
	public List<StreetsNet> nets;
	/// <summary>
	/// fromNodes, toNodes and paths form a table filled by buildPaths: paths[i][j] holds the A*
	/// route from fromNodes[i] to toNodes[i][j].
	/// </summary>
	public List<StreetNode> fromNodes = new List<StreetNode>();
	public List<List<StreetNode>> toNodes = new List<List<StreetNode>>();
	public List<List<List<StreetNode>>> paths = new List<List<List<StreetNode>>>();
	public List<StreetNode> solvedPath = new List<StreetNode>();
	
	/// <summary>
	/// Filled in Start from children of the scene objects named CarEngine, PoliceSiren, CarHorn and
	/// CarDrift; spawners copy only the clip of a random entry onto each new car's own AudioSource.
	/// </summary>
	public List<AudioSource> engineSND;
	public List<AudioSource> sirenSND;
	public List<AudioSource> hornSND;
	public List<AudioSource> driftSND;

	/// <summary>
	/// Thief controllers found under this object in Start; spawnThieves appends only in mission
	/// type 0, and checkWhetherASpawnIsNeeded tests whether this list is empty.
	/// </summary>
	public List<EnemiesController> thieves;
	/// <summary>
	/// Civil car controllers appended by spawnCivil and spawnCivilCoroutine.
	/// </summary>
	public List<CarController> civils;
	public int activeCars = 0;
	public StreetNode policeGoal;
	
	/// <summary>
	/// Police start objects, each expected to carry a StreetNode; getPoliceStartPoint and
	/// GetClosestSpawnPoint read index 0 without a count check, so at least one entry is required.
	/// </summary>
	public List<GameObject> policeStartPoints = new List<GameObject>();
	
	/// <summary>
	/// Filled in Initialize by tag search; civil spawners draw random slots and skip null ones,
	/// while spawnThiefWithCarModel reads fixed slots.
	/// </summary>
	public GameObject[] carModels;

	/// <summary>
	/// Loading overlay created in Start and destroyed near the end of Initialize.
	/// </summary>
	private GameObject loadingIndicator;
	
	/// <summary>
	/// Receives every node of every net in Initialize, in net order and then node order.
	/// </summary>
	public List<StreetNode> sources;
	public GameObject start;
	public GameObject end;
	public bool reset;
	private int startIndex;
	private int endIndex;
	private int lastEndIndex;
	private int lastStartIndex;
	private bool donePath;
	public GameObject policeStartPoint;
	/// <summary>
	/// Fixed routes for spawnPolice_Mission_WithModel: pathMission7 in maiami_01 and pathMission7NY
	/// in NY_01 and LA_01 for mission 7, pathMission4 for mission 4. The first node of the route
	/// sets the spawn position.
	/// </summary>
	public List<StreetNode> pathMission7;
	public List<StreetNode> pathMission4;
	public List<StreetNode> pathMission7NY;
	/// <summary>
	/// Fixed start objects: madmanPos for the madman model and two mission types, VanStartPos and
	/// VanStartPos2 for bomb vans chosen by vanID, pizzaBoyStart for spawnPizzaBoy.
	/// </summary>
	public GameObject madmanPos;
	public GameObject VanStartPos;
	public GameObject VanStartPos2;
	public GameObject pizzaBoyStart;

	/// <summary>
	/// Gathers components synchronously so the spawners can use them, creates the HUD and loading
	/// indicator, then hands the slow level loading to the Initialize coroutine.
	/// </summary>
	void Start(){
		
		// GetComponentsInChildren with a Type returns Component[], so each element is cast into a
		// typed list.
		var _nets = new List<Component>(GetComponentsInChildren(typeof(StreetsNet)));
		nets = _nets.ConvertAll<StreetsNet>( c => (StreetsNet) c );
		
		// GameObject.Find returns null when no object has the name, and the chained call would
		// then throw, so these four scene objects must exist before Start runs.
		var _sounds = new List<Component>(GameObject.Find("CarEngine").GetComponentsInChildren(typeof(AudioSource)));
		engineSND = _sounds.ConvertAll<AudioSource>( c => (AudioSource) c );
		
		_sounds = new List<Component>(GameObject.Find("PoliceSiren").GetComponentsInChildren(typeof(AudioSource)));
		sirenSND = _sounds.ConvertAll<AudioSource>( c => (AudioSource) c );
		
		_sounds = new List<Component>(GameObject.Find("CarHorn").GetComponentsInChildren(typeof(AudioSource)));
		hornSND = _sounds.ConvertAll<AudioSource>( c => (AudioSource) c );
		
		_sounds = new List<Component>(GameObject.Find("CarDrift").GetComponentsInChildren(typeof(AudioSource)));
		driftSND = _sounds.ConvertAll<AudioSource>( c => (AudioSource) c );
		
		var _thieves = new List<Component>(GetComponentsInChildren(typeof(EnemiesController)));
		thieves = _thieves.ConvertAll<EnemiesController>( c => (EnemiesController) c );
		
		
		// The clone is renamed HUD so the GameObject.Find("HUD") call in EnableMinimap can locate
		// it.
		GameObject hud = (GameObject)Instantiate(Resources.Load("PrefabsSuspect/HUD"));
		hud.name = "HUD";
		
		loadingIndicator = (GameObject) GameObject.Instantiate(Resources.Load("LoadingIndicator/AdditionalLoadingIndicator"));
		
		StartCoroutine(Initialize());
	}
	
	/// <summary>
	/// Loads the level in stages and yields between heavy steps so frames keep rendering while the
	/// loading indicator is shown. The two canStart flags at the end unlock play, so mission and
	/// player logic wait until every step above has finished.
	/// </summary>
	private IEnumerator Initialize(){
		
		// Half a second passes before any loading, letting the HUD and indicator from Start render
		// first.
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine(unloadAssets());
		
		// Although 0.01 s is short, each WaitForSeconds still ends the current frame, so each
		// prefab below is instantiated in its own frame.
		float breakTime = 0.01f;
		
		// The projector child gets one ignore-layer bit mask on High quality and a different one
		// otherwise.
		if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.High) {
			GameObject.Find ("Projector").transform.GetChild (0).GetComponent<Projector> ().ignoreLayers = 512;
		} else {
			GameObject.Find ("Projector").transform.GetChild (0).GetComponent<Projector> ().ignoreLayers = 687;
		}
		
		// Each recognised level loads its art as several Resources prefabs, one per frame; any
		// other level name skips straight to car models and spawning.
		if (Application.loadedLevelName == "LA_01") {
			GameObject.Instantiate (Resources.Load ("Assets_LA"));
			yield return new WaitForSeconds (breakTime);
			
		} else if (Application.loadedLevelName == "NY_01") {
			
			GameObject.Instantiate (Resources.Load ("AssetsNY01"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsNY01a"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsNY02"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsNY02a"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsNY03"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsNY03a"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsNY04"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsNY05")); 
			yield return new WaitForSeconds (breakTime);
			
			if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.High) {
				
				GameObject.Instantiate (Resources.Load ("Art_highend_only"));
				
				yield return new WaitForSeconds (breakTime);
				
				// LightmapData is a class, so editing mapdata edits the array element in place.
				// The array is written back afterwards because LightmapSettings.lightmaps returns
				// a copy and only assignment applies changes. Slot i gets the far texture with
				// suffix i, so slot 2 loads LightmapFar-2.
				LightmapData[] lightmaparray = LightmapSettings.lightmaps;
				
				LightmapData mapdata = new LightmapData ();
				
				for (int i = 0; i < lightmaparray.Length; i++) {
					
					mapdata = lightmaparray [i];
					mapdata.lightmapFar = (Texture2D)Resources.Load ("NY_lightmap_highend/LightmapFar-" + i.ToString ());
					lightmaparray [i] = mapdata;
					
				}
				
				LightmapSettings.lightmaps = lightmaparray;
				
			} else {
				GameObject.Instantiate (Resources.Load ("Art_lowend_ony"));
			}
			
		} else if (Application.loadedLevelName == "maiami_01") {
			
			GameObject.Instantiate (Resources.Load ("AssetsMiami01"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsMiami01a"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsMiami02")); 
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsMiami02a"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsMiami03"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsMiami03a"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsMiami04"));
			yield return new WaitForSeconds (breakTime);
			GameObject.Instantiate (Resources.Load ("AssetsMiami04a"));
			yield return new WaitForSeconds (breakTime);
			
			if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.High) {
				GameObject.Instantiate (Resources.Load ("Assets_Art_highend_only"));
				yield return new WaitForSeconds (breakTime);
				
				// On High quality this level also removes the object named Directional_miami
				// before the high-end lightmaps are applied.
				Destroy (GameObject.Find ("Directional_miami"));
				
				LightmapData[] lightmaparray = LightmapSettings.lightmaps;
				
				LightmapData mapdata = new LightmapData ();
				
				for (int i = 0; i < lightmaparray.Length; i++) {
					
					mapdata = lightmaparray [i];
					mapdata.lightmapFar = (Texture2D)Resources.Load ("miami_lightmap_highend/LightmapFar-" + i.ToString ());
					lightmaparray [i] = mapdata;
					
				}
				
				
				LightmapSettings.lightmaps = lightmaparray;
				
			} else {
				GameObject.Instantiate (Resources.Load ("Asset_Art_lowend_only"));
				yield return new WaitForSeconds (breakTime);
			}
			
		}
		
		// Runs after the level prefabs above are instantiated, so tagged models they bring are
		// included; slot order is whatever the tag search returns.
		carModels = GameObject.FindGameObjectsWithTag("carModels");
		
		// Outside bonus mode, 30 civil cars spawn on High quality and 15 otherwise. Path -1 skips
		// the visibility re-roll, so these cars may be placed in view.
		if( !SetOfOptions.Instance.bonusMode ){
			if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.High) {
				spawnCivil (30, -1);
			} else {
				// Lower quality also removes the object named Crossroads.
				Destroy (GameObject.Find ("Crossroads"));
				spawnCivil (15, -1);
			}

		}
		
		// SendMessage calls setShadersLodLevel on any component of this GameObject that has it;
		// with no receiver, Unity logs an error by default.
		gameObject.SendMessage("setShadersLodLevel");
		
		for(int i=0;i<nets.Count;i++){
			for(int j=0;j<nets[i].nodes.Count;j++){
				sources.Add(nets[i].nodes[j]);
					}
			}
		
		yield return new WaitForSeconds(breakTime);
		
		// Bonus mode pauses the police trigger and resets its clock to zero.
		if(SetOfOptions.Instance.bonusMode){
			PoliceTrigger.Instance.bPause = true;
			PoliceTrigger.Instance.worldTime = 0.0f;
		}
		
		if (loadingIndicator!=null){
			Destroy(loadingIndicator);
		}
		
		// Starts helicopter selection on CHOOSE_HELI; EnableMinimap then waits for an object named
		// Helicopter to appear.
		GameObject.Find ("CHOOSE_HELI").SendMessage("RunHeliSelector");
		
		StartCoroutine(EnableMinimap());
		
		StartCoroutine(unloadAssets());
		
		yield return new WaitForSeconds(breakTime);
		
		// These flags come last so the mission logic and player controller begin only after
		// assets, traffic and UI are set up.
		PoliceTrigger.Instance.canStart = true;
		
		GameObject.Find("HeliControl").GetComponent<PlayerController> ().canStart = true;
		
	}
	
	
	/// <summary>
	/// Waits one frame, then polls every 0.2 s and keeps waiting while no object named Helicopter
	/// exists. Once one is found, it enables that object's MiniMap and sends calibrate to
	/// HeliControl.
	/// </summary>
	private IEnumerator EnableMinimap(){
		
		yield return null;
		
		while(GameObject.Find("Helicopter") == null){
			yield return new WaitForSeconds(0.2f);
		}
		
		GameObject.Find("Helicopter").GetComponent<MiniMap>().enabled = true;	
		
		GameObject.Find("HeliControl").SendMessage("calibrate");
		
		if (SetOfOptions.Instance.bonusMode) {
				
			// A stored FirstTimeGems of 0 shows the gems tutorial, stores 1 so later runs skip it,
			// and pauses both the police trigger and the player.
			if (DataFile.Instance.LoadIntValue ("FirstTimeGems") == 0) {
					
			    GameObject.Find ("HUD").GetComponent<HUDController> ().gemsTutorial.SetActive (true);
				DataFile.Instance.SaveIntValue ("FirstTimeGems", 1);
				PoliceTrigger.Instance.bPause = true;
				GameObject.Find ("HeliControl").GetComponent<PlayerController> ().bPause = true;
				

			}
			
			// The key is the prefix followed by the path index, so index 3 reads bonus_mode_03;
			// the value is shown through FloatToTimeStr.
			float record = DataFile.Instance.LoadFloatValue ("bonus_mode_0" + SetOfOptions.Instance.gemsPathIdx);
			
			PoliceTrigger.Instance.hud.SetRecord(FloatToTimeStr(record));
			
		}
				
	}
	
	/// <summary>
	/// Formats seconds as MM:SS:HH with hundredths. For 125.5: m = 2, s = 5, and (int)12550 % 100 =
	/// 50, giving 02:05:50. Minutes are not capped: 6000 s gives m = 100 and m1 = 10, so the result
	/// is 100:00:00. Hundredths come from truncating time*100, so float rounding can lower them by
	/// one.
	/// </summary>
	private string FloatToTimeStr(float time){
		
		int m = ((int)time) / 60;
		int s = ((int)time) % 60;
		
		int m1 = m / 10;
		int m2 = m % 10;
		
		int s1 = s / 10;
		int s2 = s % 10;
		
		int ws = ((int)(time*100)) % 100;
		
		int ws1 = ws / 10;
		int ws2 = ws % 10;
		
		return m1.ToString() + m2.ToString() + ":" + s1.ToString() + s2.ToString() + ":" + ws1.ToString() + ws2.ToString();
	}
	
	public static int streetsNetCounter;
	
	/// <summary>
	/// Draws random net, node and neighbour indexes and draws again while the node's renderer is
	/// visible and the matching path holds no cars. It stops at the first draw where the node is
	/// off screen or that path already holds a car. Each node needs a Renderer, at least one
	/// neighbour, and at least as many Paths entries as neighbours, because the neighbour index is
	/// used to read Paths.
	/// </summary>
	public CarPath getInvisiblePos(){
		
		int netId = UnityEngine.Random.Range(0, nets.Count);
		int nodeId = UnityEngine.Random.Range(0, nets[netId].nodes.Count);
		int neighbourId = UnityEngine.Random.Range(0, nets[netId].nodes[nodeId].neighbours.Count);
		
		while(nets[netId].nodes[nodeId].gameObject.renderer.isVisible && nets[netId].nodes[nodeId].Paths[neighbourId].cars.Count < 1){
			netId = UnityEngine.Random.Range(0, nets.Count);
			nodeId = UnityEngine.Random.Range(0, nets[netId].nodes.Count);
			neighbourId = UnityEngine.Random.Range(0, nets[netId].nodes[nodeId].neighbours.Count);
		}
		
		return nets[netId].nodes[nodeId].Paths[neighbourId];
	}
	
	/// <summary>
	/// Picks the police start for a target node. In NY_01 only the first and last entries compete,
	/// by straight-line distance, and a tie goes to the last. In other levels every entry competes
	/// by A* route length in nodes, and the first node of the winning route is returned.
	/// </summary>
	public GameObject getPoliceStartPoint(StreetNode pos){
		
		StreetNode startPosition0 = (StreetNode)policeStartPoints[0].GetComponent("StreetNode");
		
		if(Application.loadedLevelName == "NY_01"){
			float closestDistance = (pos.transform.position - startPosition0.transform.position).magnitude; 
			StreetNode startPosition1 = (StreetNode)policeStartPoints[policeStartPoints.Count-1].GetComponent("StreetNode");
			float secondClosestDistance = (pos.transform.position - startPosition1.transform.position).magnitude; 
		
			if(closestDistance < secondClosestDistance){
				return startPosition0.gameObject;
			}else
				return startPosition1.gameObject;
		}else{
			// Start 0's route becomes the first candidate without the length check the others
			// face. A later route replaces the current candidate only if it has more than one node
			// and is strictly shorter: with routes of 7, 5 and 5 nodes, the second start wins. The
			// result is null only when start 0's route is null and no later route qualifies.
			List<StreetNode> closestPath = findPath(startPosition0, pos);
		
			for(int i=1; i<policeStartPoints.Count; i++){
				StreetNode startPosition = (StreetNode)policeStartPoints[i].GetComponent("StreetNode");
				List<StreetNode> potentialPath = findPath(startPosition, pos);
				
				if(potentialPath != null && potentialPath.Count > 1){
					if(closestPath!=null){
						if(potentialPath.Count < closestPath.Count){
							closestPath = potentialPath;
						}
					}else{
						closestPath = potentialPath;	
					}
				}
			}
			if(closestPath!=null)
				return closestPath[0].gameObject;
			else
				return null;
			
		}
	}
	
	/// <summary>
	/// Nearest start by straight-line distance between transforms, ignoring the street graph; a tie
	/// keeps the lower index. The distance is computed again on a win rather than reused from the
	/// comparison.
	/// </summary>
	public GameObject GetClosestSpawnPoint( StreetNode pos){
		
		float minDistance = Vector3.Distance(policeStartPoints[0].transform.position, pos.transform.position);
		int minDistanceIndex = 0;
		
		for(int i=1; i<policeStartPoints.Count; i++){
			
			if( Vector3.Distance(policeStartPoints[i].transform.position, pos.transform.position) < minDistance ){
				minDistance = Vector3.Distance(policeStartPoints[i].transform.position, pos.transform.position);
				minDistanceIndex = i;
			}
		}
		
		return policeStartPoints[minDistanceIndex];
	}
	 
	/// <summary>
	/// Spawns one civil car with path 0, so unlike the loading-time call it re-rolls away from
	/// visible nodes, PizzaBoy nets and bridge-tagged nodes.
	/// </summary>
	public void spawnCivil(){
		spawnCivil(1,0);
	}
	
	/// <summary>
	/// Builds the pizza-boy car at pizzaBoyStart. The root gets a PizzaBoyController, looping
	/// engine audio and a capsule collider, plus a forward trigger child and the pizza_boy model
	/// turned 270 degrees about z. prevStreetNode and nextStreetNode both point at the start node
	/// and bReachedNode is set, so the controller begins as if it had just arrived there.
	/// </summary>
	public GameObject spawnPizzaBoy(float speedStep, string _tag="thievesCars"){
		
		int engineSoundIndex = UnityEngine.Random.Range(0, engineSND.Count);
			
		GameObject newThiefCarObj = new GameObject();
		newThiefCarObj.name = "dynamicThiefCar";
		newThiefCarObj.tag = _tag;
		newThiefCarObj.AddComponent("PizzaBoyController");
		newThiefCarObj.AddComponent("AudioSource");
		CapsuleCollider cap = newThiefCarObj.AddComponent<CapsuleCollider>();
		newThiefCarObj.AddComponent("MeshRenderer");
		
		cap.isTrigger = false;
		cap.enabled = true;
		cap.radius = 1f;
		cap.height = 4f;
		// Direction 2 is the z axis, so the 4-unit capsule runs along the car's length.
		cap.direction = 2;
		cap.center = new Vector3(0f,0.73f,0f);
		newThiefCarObj.audio.clip = engineSND[engineSoundIndex].clip;
		newThiefCarObj.audio.loop = true;
		newThiefCarObj.audio.maxDistance = 75;
		newThiefCarObj.audio.volume = 0.4f;
		newThiefCarObj.audio.rolloffMode = AudioRolloffMode.Linear;
		newThiefCarObj.audio.Play();
		
		// Forward trigger child, repeated in the other thief and police spawners: it sits 5 units
		// ahead on local z, is scaled 2 by 1 by 4, and carries a trigger BoxCollider that the
		// controller receives through its trigger field.
		GameObject newTriggerF = new GameObject("ThiefCarTriggerF");
		newTriggerF.transform.parent = newThiefCarObj.transform;
		newTriggerF.transform.localPosition = new Vector3(0f,0.3f,5f);
		newTriggerF.transform.localScale = new Vector3(2f,1f,4f);
		newTriggerF.AddComponent("ThiefCarTriggerF");
		newTriggerF.AddComponent("BoxCollider");
		((BoxCollider)newTriggerF.GetComponent("BoxCollider")).enabled = true;
		((BoxCollider)newTriggerF.GetComponent("BoxCollider")).isTrigger = true;
		
		GameObject carObj = (GameObject)Instantiate(Resources.Load("cars/pizza_boy"));
		carObj.transform.parent = newThiefCarObj.transform;
		carObj.transform.localPosition = new Vector3(0,0,0);
		carObj.transform.Rotate(new Vector3(0,0,1),270);
		// The model's own MeshCollider is removed so that only the root's collider takes hits.
		Destroy((MeshCollider)carObj.GetComponent("MeshCollider"));
		
		EnemiesController tCtrl = (EnemiesController)newThiefCarObj.GetComponent("EnemiesController");
		tCtrl.prevStreetNode = pizzaBoyStart;
		tCtrl.nextStreetNode = pizzaBoyStart;
		newThiefCarObj.transform.position = tCtrl.nextStreetNode.transform.position;
		tCtrl.bReachedNode = true;
		tCtrl.boostV = speedStep;
		tCtrl.carMesh = carObj;
		tCtrl.trigger = newTriggerF;
		
		return newThiefCarObj;
		
	}
	
	/// <summary>
	/// Spawns a mission car on a random node of a net not named PizzaBoy, with no visibility check.
	/// carModel picks the mesh: taxi and van take fixed carModels slots, and madman loads a
	/// Resources prefab. controller names the component added by type. Placement is then overridden
	/// in turn by the madman start, the bomb-van start and two mission-type rules, so the last
	/// matching rule decides where the car ends up.
	/// </summary>
	public GameObject spawnThiefWithCarModel(string carModel, float speedStep, string _tag="missionObj", string controller = "EnemiesController", GameObject o = null, int vanID = -1){
		
		int engineSoundIndex = UnityEngine.Random.Range(0, engineSND.Count);
		
		int startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		// The draw repeats while the net is named PizzaBoy, so at least one net must have another
		// name or the loop never ends.
		while(nets[startNetIdx].name == "PizzaBoy")
			startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		int startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
		
		int pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);
		
		GameObject newTaxiCarObj = new GameObject();
		newTaxiCarObj.name = "dynamicTaxiCar";
		newTaxiCarObj.tag = _tag;
		newTaxiCarObj.AddComponent(controller);
		newTaxiCarObj.AddComponent("AudioSource");
		newTaxiCarObj.AddComponent("CapsuleCollider");
		newTaxiCarObj.AddComponent("MeshRenderer");
		((Collider)newTaxiCarObj.GetComponent("Collider")).isTrigger = false;
		((Collider)newTaxiCarObj.GetComponent("Collider")).enabled = true;
		((CapsuleCollider)newTaxiCarObj.GetComponent("CapsuleCollider")).radius = 1f;
		((CapsuleCollider)newTaxiCarObj.GetComponent("CapsuleCollider")).height = 4f;
		((CapsuleCollider)newTaxiCarObj.GetComponent("CapsuleCollider")).direction = 2;
		((CapsuleCollider)newTaxiCarObj.GetComponent("CapsuleCollider")).center = new Vector3(0f,0.73f,0f);
		((AudioSource)newTaxiCarObj.GetComponent("AudioSource")).clip = engineSND[engineSoundIndex].clip;
		((AudioSource)newTaxiCarObj.GetComponent("AudioSource")).loop = true;
		((AudioSource)newTaxiCarObj.GetComponent("AudioSource")).maxDistance = 75;
		((AudioSource)newTaxiCarObj.GetComponent("AudioSource")).volume = 0.4f;
		((AudioSource)newTaxiCarObj.GetComponent("AudioSource")).rolloffMode = AudioRolloffMode.Linear;
		((AudioSource)newTaxiCarObj.GetComponent("AudioSource")).Play();
		
		GameObject newTriggerF = new GameObject("ThiefCarTriggerF");
		newTriggerF.transform.parent = newTaxiCarObj.transform;
		newTriggerF.transform.localPosition = new Vector3(0f,0.3f,5f);
		newTriggerF.transform.localScale = new Vector3(2f,1f,4f);
		newTriggerF.AddComponent("ThiefCarTriggerF");
		newTriggerF.AddComponent("BoxCollider");
		((BoxCollider)newTriggerF.GetComponent("BoxCollider")).enabled = true;
		((BoxCollider)newTriggerF.GetComponent("BoxCollider")).isTrigger = true;
		
		GameObject carModelObj = null;
		
		if(carModel == "taxi")
			carModelObj = (GameObject)Instantiate(carModels[11]);
		else if(carModel == "van")
			carModelObj = (GameObject)Instantiate(carModels[1]);
		else if(carModel == "madman")
			carModelObj = (GameObject)Instantiate(Resources.Load("cars/madman_truck"));
		
		
		carModelObj.transform.parent = newTaxiCarObj.transform;
		// The root is still at the origin, so zeroing the world position also zeroes the local
		// offset; local y is then raised by 0.2.
		carModelObj.transform.position = new Vector3(0,0,0);
		carModelObj.transform.Rotate(new Vector3(0,0,1),270);
		carModelObj.transform.localPosition = new Vector3(carModelObj.transform.localPosition.x,carModelObj.transform.localPosition.y+0.2f,carModelObj.transform.localPosition.z);
		Destroy((MeshCollider)carModelObj.GetComponent("MeshCollider"));
		
		EnemiesController tCtrl = (EnemiesController)newTaxiCarObj.GetComponent("EnemiesController");
		tCtrl.prevStreetNode = nets[startNetIdx].nodes[startPosIdx].gameObject;
		tCtrl.nextStreetNode = (GameObject)nets[startNetIdx].nodes[startPosIdx].neighbours[pathIdx];
		newTaxiCarObj.transform.position = tCtrl.nextStreetNode.transform.position;
		tCtrl.bReachedNode = true;
		tCtrl.boostV = speedStep;
		tCtrl.carMesh = carModelObj;
		tCtrl.trigger = newTriggerF;
		
		// The madman starts idle: not in sight, with zero acceleration and velocity, parked at
		// madmanPos as its next node.
		if(carModel == "madman"){
			tCtrl.suspectInSight = false;
			tCtrl.acceleration = 0;
			tCtrl.currentVelocity = 0;
			tCtrl.transform.position = madmanPos.transform.position;
			tCtrl.nextStreetNode = madmanPos;
		}
		
		// Bomb vans need o to carry a PoliceCarController_Mission, which becomes the limo and is
		// activated. The van's start is VanStartPos and its goal is the limo's previous node.
		// vanID 1 places the van at VanStartPos2; any other value places it at VanStartPos.
		if(controller == "VanWithBombController"){
			VanWithBombController vanCtrl = (VanWithBombController)newTaxiCarObj.GetComponent("VanWithBombController");
			PoliceCarController_Mission limoCtrl = (PoliceCarController_Mission)o.GetComponent("PoliceCarController_Mission");
			vanCtrl.limo = limoCtrl;
			vanCtrl.limo.bIsActive = true;
			vanCtrl.start = (StreetNode)VanStartPos.GetComponent("StreetNode");
			vanCtrl.goal = (StreetNode)limoCtrl.prevStreetNode.GetComponent("StreetNode");
			
			if( vanID == -1 ){
				vanCtrl.prevStreetNode = vanCtrl.nextStreetNode = VanStartPos;
			}else if( vanID == 1 ){
				vanCtrl.prevStreetNode = vanCtrl.nextStreetNode = VanStartPos2;
			}else{
				vanCtrl.prevStreetNode = vanCtrl.nextStreetNode = VanStartPos;
			}
			
			// The van is placed at the start node chosen above.
			newTaxiCarObj.transform.position = vanCtrl.nextStreetNode.transform.position;
		}
		
	
		// Mission 10 in NY_01 moves the car to the object named Cube02Bank and makes that object
		// its next node.
		if(PoliceTrigger.Instance.missionType == 10 && Application.loadedLevelName=="NY_01"){

			tCtrl.nextStreetNode = GameObject.Find("Cube02Bank");
			tCtrl.transform.position = tCtrl.nextStreetNode.transform.position;
			tCtrl.boostV = speedStep;
		}
		
		// Mission 6 in NY_01 and mission 5 in LA_01 start the car at madmanPos.
		if(( PoliceTrigger.Instance.missionType == 6 && Application.loadedLevelName == "NY_01") || ( PoliceTrigger.Instance.missionType==5 && Application.loadedLevelName == "LA_01")){
			tCtrl.transform.position = madmanPos.transform.position;
			tCtrl.nextStreetNode = madmanPos;
		}
		
		return newTaxiCarObj;
		
	}
	
	/// <summary>
	/// Spawns one thief car off screen. The start node is drawn again, still skipping PizzaBoy
	/// nets, until its renderer is not visible. The mesh is a copy of the scene object thief_car,
	/// or thief_car_white when DataFile's AC_130 flag is set.
	/// </summary>
	public GameObject spawnThieves(int num, float speedStep, string _tag="thievesCars"){
		
		int engineSoundIndex = UnityEngine.Random.Range(0, engineSND.Count);
		
		int startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		while(nets[startNetIdx].name == "PizzaBoy")
			startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		int startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
		
		int pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);
		
		// isVisible is true while any camera renders the node, including the scene view in the
		// editor.
		while(nets[startNetIdx].nodes[startPosIdx].gameObject.renderer.isVisible){
			startNetIdx = UnityEngine.Random.Range(0, nets.Count);
			while(nets[startNetIdx].name == "PizzaBoy")
				startNetIdx = UnityEngine.Random.Range(0, nets.Count);
			
			startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
			
			pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);
		}
		
		GameObject newThiefCarObj = new GameObject();
		newThiefCarObj.name = "dynamicThiefCar";
		newThiefCarObj.tag = _tag;
		newThiefCarObj.AddComponent("EnemiesController");
		newThiefCarObj.AddComponent("AudioSource");
		newThiefCarObj.AddComponent("CapsuleCollider");
		newThiefCarObj.AddComponent("MeshRenderer");
		((Collider)newThiefCarObj.GetComponent("Collider")).isTrigger = false;
		((Collider)newThiefCarObj.GetComponent("Collider")).enabled = true;
		((CapsuleCollider)newThiefCarObj.GetComponent("CapsuleCollider")).radius = 1f;
		((CapsuleCollider)newThiefCarObj.GetComponent("CapsuleCollider")).height = 4f;
		((CapsuleCollider)newThiefCarObj.GetComponent("CapsuleCollider")).direction = 2;
		((CapsuleCollider)newThiefCarObj.GetComponent("CapsuleCollider")).center = new Vector3(0f,0.73f,0f);
		((AudioSource)newThiefCarObj.GetComponent("AudioSource")).clip = engineSND[engineSoundIndex].clip;
		((AudioSource)newThiefCarObj.GetComponent("AudioSource")).loop = true;
		((AudioSource)newThiefCarObj.GetComponent("AudioSource")).maxDistance = 75;
		((AudioSource)newThiefCarObj.GetComponent("AudioSource")).volume = 0.4f;
		((AudioSource)newThiefCarObj.GetComponent("AudioSource")).rolloffMode = AudioRolloffMode.Linear;
		((AudioSource)newThiefCarObj.GetComponent("AudioSource")).Play();
		
		GameObject newTriggerF = new GameObject("ThiefCarTriggerF");
		newTriggerF.transform.parent = newThiefCarObj.transform;
		newTriggerF.transform.localPosition = new Vector3(0f,0.3f,5f);
		newTriggerF.transform.localScale = new Vector3(2f,1f,4f);
		newTriggerF.AddComponent("ThiefCarTriggerF");
		newTriggerF.AddComponent("BoxCollider");
		((BoxCollider)newTriggerF.GetComponent("BoxCollider")).enabled = true;
		((BoxCollider)newTriggerF.GetComponent("BoxCollider")).isTrigger = true;
		
		GameObject carModelO=null;
		
		if( !DataFile.Instance.AC_130 ){
			carModelO = GameObject.Find ("thief_car");
		}else{
			carModelO = GameObject.Find ("thief_car_white");
		}
		
	
		
		GameObject carObj = (GameObject)Instantiate(carModelO);
		carObj.transform.parent = newThiefCarObj.transform;
		carObj.transform.localPosition = new Vector3(0,0,0);
		Destroy((MeshCollider)carObj.GetComponent("MeshCollider"));
		
		EnemiesController tCtrl = (EnemiesController)newThiefCarObj.GetComponent("EnemiesController");
		tCtrl.prevStreetNode = nets[startNetIdx].nodes[startPosIdx].gameObject;
		// The chained assignment replaces the previous line's value, leaving prevStreetNode and
		// nextStreetNode both on the chosen neighbour.
		tCtrl.prevStreetNode = tCtrl.nextStreetNode = (GameObject)nets[startNetIdx].nodes[startPosIdx].neighbours[pathIdx];
		newThiefCarObj.transform.position = tCtrl.nextStreetNode.transform.position;
		tCtrl.bReachedNode = true;
		tCtrl.boostV = speedStep;
		tCtrl.carMesh = carObj;
		tCtrl.trigger = newTriggerF;
			
		// Only mission type 0 registers the thief in thieves, the list that
		// checkWhetherASpawnIsNeeded checks.
		if( PoliceTrigger.Instance.missionType == 0 )
			thieves.Add(tCtrl); //mission_01
		
		return newThiefCarObj;
		
	}
	
	/// <summary>
	/// Builds a scripted police or limo car with a PoliceCarController_Mission. A random start node
	/// is drawn even when startPoint is given, and startPoint, when set, replaces it. Missions 7
	/// and 4 follow fixed node lists and spawn at the first node of their list. Other missions
	/// spawn on the start node and follow an A* route to the goal. The siren plays for mission 8 in
	/// NY_01, for mission 4 in maiami_01 at volume 0.4, or when play is true.
	/// </summary>
	public GameObject spawnPolice_Mission_WithModel(int missionID = 4, bool bIsInSight = false, string model="police_car", StreetNode startPoint=null, StreetNode goal=null, string _tag="policeCars", int velocity = 20, bool play = false){
		
		int sirenSoundIndex = UnityEngine.Random.Range(0, sirenSND.Count);
		
		int startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		while(nets[startNetIdx].name == "PizzaBoy")
			startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		
		int startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
		
		GameObject newPoliceMissionCarObj = new GameObject();
		newPoliceMissionCarObj.name = "dynamicPoliceCar_Mission";
		newPoliceMissionCarObj.tag = _tag;
		newPoliceMissionCarObj.AddComponent("PoliceCarController_Mission");
		PoliceCarController_Mission pCtrl = (PoliceCarController_Mission)newPoliceMissionCarObj.GetComponent("PoliceCarController_Mission");
		
		newPoliceMissionCarObj.AddComponent("AudioSource");
		newPoliceMissionCarObj.AddComponent("MeshRenderer");
		newPoliceMissionCarObj.AddComponent("BoxCollider");
		((Collider)newPoliceMissionCarObj.GetComponent("Collider")).isTrigger = false;
		((Collider)newPoliceMissionCarObj.GetComponent("Collider")).enabled = true;
		((BoxCollider)newPoliceMissionCarObj.GetComponent("BoxCollider")).size = new Vector3(1.34f, 1.63f, 3.21f);
		((BoxCollider)newPoliceMissionCarObj.GetComponent("BoxCollider")).center = new Vector3(0f,0.87f,0.47f);
		
		// Limos get a box collider 8.54 units long with its centre moved back by 1.48, instead of
		// the 3.21-unit box used for other models.
		if(model == "limo_black" || model == "limo_white"){
			((BoxCollider)newPoliceMissionCarObj.GetComponent("BoxCollider")).size = new Vector3(1.34f, 1.63f, 8.54f);
			((BoxCollider)newPoliceMissionCarObj.GetComponent("BoxCollider")).center = new Vector3(0f,1.10f,-1.48f);
		}
		
		((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).clip = sirenSND[sirenSoundIndex].clip;
		((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).maxDistance = 75;
		((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).loop = true;
		((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).volume = 0.5f;
		((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).rolloffMode = AudioRolloffMode.Linear;
		
		if(missionID == 8 && Application.loadedLevelName == "NY_01"){
			((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).Play();
		}
		
		
		if(play){
			((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).Play();
		}
		
		if(missionID == 4 && Application.loadedLevelName == "maiami_01"){
			((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).volume = 0.4f;
			((AudioSource)newPoliceMissionCarObj.GetComponent("AudioSource")).Play();
		}
		
		GameObject newTriggerF = null;
		
		// The forward trigger is built only when the mission is not 7 and the level is not
		// maiami_01; otherwise null is assigned to triggerF.
		if(missionID != 7 && Application.loadedLevelName != "maiami_01"){	
			newTriggerF = new GameObject("PoliceCarTriggerF");
			newTriggerF.transform.parent = newPoliceMissionCarObj.transform;
			newTriggerF.transform.localPosition = new Vector3(0f,0.3f,5f);
			newTriggerF.transform.localScale = new Vector3(2f,1f,4f);
			newTriggerF.AddComponent("PoliceCar_MissionTriggerF");
			newTriggerF.AddComponent("BoxCollider");
			((BoxCollider)newTriggerF.GetComponent("BoxCollider")).enabled = true;
			((BoxCollider)newTriggerF.GetComponent("BoxCollider")).isTrigger = true;
		}
		
		GameObject carObj;
		
		// police_car is copied from the scene object of that name; any other model loads from
		// Resources under cars/.
		if(model == "police_car")
			carObj = (GameObject)Instantiate(GameObject.Find(model));
		else{
			carObj = (GameObject)Instantiate(Resources.Load("cars/"+model));
		}
		
		carObj.transform.parent = newPoliceMissionCarObj.transform;
		carObj.transform.position = new Vector3(0,0,0);
		carObj.transform.Rotate(new Vector3(0,0,1),270);
		
		// NY_01 models are flipped 180 degrees about x; for the black limo in mission 8 that flip
		// is undone by rotating back.
		if(Application.loadedLevelName == "NY_01"){
			carObj.transform.Rotate(new Vector3(1,0,0),180);
			if(missionID == 8 && model == "limo_black"){
				carObj.transform.Rotate(new Vector3(1,0,0),-180);
			}
		}
		
		if(startPoint == null)
			pCtrl.prevStreetNode = nets[startNetIdx].nodes[startPosIdx].gameObject;
		else
			pCtrl.prevStreetNode = startPoint.gameObject;
		
		
		if(goal == null){
			// With no goal given, the goal becomes the start chosen by getPoliceStartPoint for
			// this car's start node.
			pCtrl.goal = (StreetNode) getPoliceStartPoint((StreetNode)pCtrl.prevStreetNode.GetComponent("StreetNode")).GetComponent("StreetNode");
			
		}
		
		else
			pCtrl.goal = goal;
		
			pCtrl.bReachedNode = false;
			pCtrl.triggerF = newTriggerF;
			
			
			
		// Missions other than 7 and 4 sit on the start node. Mission 7 uses the first node of
		// pathMission7 in maiami_01 or of pathMission7NY in NY_01 and LA_01; in any other level
		// the root stays at the origin. Mission 4 uses the first node of pathMission4.
		if(missionID != 7 && missionID != 4)
			newPoliceMissionCarObj.transform.position = pCtrl.prevStreetNode.transform.position;
		else if(missionID == 7){
			if(Application.loadedLevelName == "maiami_01")
				newPoliceMissionCarObj.transform.position = pathMission7[0].transform.position;
			else if(Application.loadedLevelName=="NY_01" || Application.loadedLevelName=="LA_01")
				newPoliceMissionCarObj.transform.position = pathMission7NY[0].transform.position;
		}
			
		else if(missionID == 4)
			newPoliceMissionCarObj.transform.position = pathMission4[0].transform.position;
			
			
			
			// Chooses the route. For pathMission7NY the goal also becomes its last node. The car
			// then heads for the route's first node, so the route needs at least one entry.
			if(missionID == 7){
			
				if(Application.loadedLevelName == "maiami_01")
					pCtrl.pathNode = pathMission7;
				else if(Application.loadedLevelName == "NY_01" || Application.loadedLevelName=="LA_01"){
					
					pCtrl.pathNode = pathMission7NY;
					pCtrl.goal = pathMission7NY[pathMission7NY.Count-1];
				}
			}
			
			else if(missionID == 4)
				pCtrl.pathNode = pathMission4;
			
			else
				pCtrl.pathNode = findPath((StreetNode)pCtrl.prevStreetNode.GetComponent("StreetNode"),pCtrl.goal);
			
			pCtrl.nextStreetNode = pCtrl.pathNode[0].gameObject;
			
			pCtrl.currentVelocity = velocity;
			pCtrl.ss_ = this;
			
		
		// bIsGoingToGoal copies bIsInSight, so both flags start equal.
		pCtrl.bIsInSight = bIsInSight;
		pCtrl.bIsGoingToGoal = bIsInSight;
		
			return newPoliceMissionCarObj;
		
	}
	
	/// <summary>
	/// Spawns a chase car for a thief object that must carry an EnemiesController. The start is
	/// getPoliceStartPoint of the thief's previous node, and the route is an A* search from there
	/// to goal. bVan swaps the scene police_car copy for the swat_car prefab, which gets two extra
	/// 180-degree turns.
	/// </summary>
	public GameObject spawnPolice(StreetNode goal, GameObject thief, bool bVan = false){
		
		int sirenSoundIndex = UnityEngine.Random.Range(0, sirenSND.Count);
		
		GameObject newPoliceCarObj = new GameObject();
		newPoliceCarObj.name = "dynamicPoliceCar";
		newPoliceCarObj.tag = "policeCars";
		newPoliceCarObj.AddComponent("PoliceCarController");
		newPoliceCarObj.AddComponent("AudioSource");
		newPoliceCarObj.AddComponent("MeshRenderer");

		BoxCollider box = newPoliceCarObj.AddComponent<BoxCollider>();
		box.isTrigger = false;
		box.enabled = true;
		box.size = new Vector3(1.34f, 1.63f, 3.21f);
		box.center = new Vector3(0f,0.87f,0.47f);
		newPoliceCarObj.audio.clip = sirenSND[sirenSoundIndex].clip;
		newPoliceCarObj.audio.maxDistance = 75;
		newPoliceCarObj.audio.loop = true;
		newPoliceCarObj.audio.volume = 0.5f;
		newPoliceCarObj.audio.rolloffMode = AudioRolloffMode.Linear;
		
		GameObject newTriggerF = new GameObject("PoliceCarTriggerF");
		newTriggerF.transform.parent = newPoliceCarObj.transform;
		newTriggerF.transform.localPosition = new Vector3(0f,0.3f,5f);
		newTriggerF.transform.localScale = new Vector3(2f,1f,4f);
		newTriggerF.AddComponent("PoliceCarTriggerF");
		box = newTriggerF.AddComponent<BoxCollider>();
		box.enabled = true;
		box.isTrigger = true;
		
		GameObject carObj=null;
		
		if(!bVan)
			carObj = (GameObject)Instantiate(GameObject.Find("police_car"));
		else{
			carObj = (GameObject)Instantiate(Resources.Load("cars/swat_car"));
			carObj.transform.Rotate(new Vector3(1,0,0),180);
			carObj.transform.Rotate(new Vector3(0,0,1),180);
		}
		
		carObj.transform.parent = newPoliceCarObj.transform;
		carObj.transform.position = new Vector3(0,0,0);
		carObj.transform.Rotate(new Vector3(0,0,1),270);
		
		// NY_01 flips the model 180 degrees about x, as spawnPolice_Mission_WithModel does.
		if(Application.loadedLevelName == "NY_01"){
			carObj.transform.Rotate(new Vector3(1,0,0),180);
		}
		
		
		PoliceCarController pCtrl = (PoliceCarController)newPoliceCarObj.GetComponent("PoliceCarController");
		pCtrl.thiefCtrl = (EnemiesController)thief.GetComponent("EnemiesController");
		pCtrl.prevStreetNode = getPoliceStartPoint((StreetNode)pCtrl.thiefCtrl.prevStreetNode.GetComponent("StreetNode"));
		pCtrl.thiefObject = thief;
		pCtrl.bReachedNode = false;
		pCtrl.triggerF = newTriggerF;
		newPoliceCarObj.transform.position = pCtrl.prevStreetNode.transform.position;
		
		pCtrl.pathNode = findPath((StreetNode)pCtrl.prevStreetNode.GetComponent("StreetNode"),goal);
		// The car heads first for route index 1, so the route needs at least two nodes.
		pCtrl.nextStreetNode = pCtrl.pathNode[1].gameObject;
		// Speed is 3.5 times the thief's current velocity, truncated: a thief at 20 gives 70.
		pCtrl.currentVelocity = (int)(pCtrl.thiefCtrl.currentVelocity*3.5f);
		pCtrl.ss_ = this;
		
		return newPoliceCarObj;
		
	}
	
	/// <summary>
	/// Spawns an off-screen car tagged missionCar that has a CarControllerDonuts component, a copy
	/// of the scene's police_car mesh, a horn clip and dontDestroy set. It is placed on the chosen
	/// neighbour with bReachedNode set.
	/// </summary>
	public GameObject spawnCivilWithPoliceModel(){
		
		int startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		// Null net slots are drawn again before the name check reads them.
		while(nets[startNetIdx] == null)
			startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		while(nets[startNetIdx].name == "PizzaBoy")
			startNetIdx = UnityEngine.Random.Range(0, nets.Count);
		
		int startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
		
		int pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);

		
		int hornSoundIndex = UnityEngine.Random.Range(0, hornSND.Count);
		
		if(nets[startNetIdx].nodes[startPosIdx] != null){
			// The start is drawn again until the node is off screen, outside PizzaBoy nets and not
			// tagged bridge; the new net index is checked only by this condition.
			while( nets[startNetIdx].nodes[startPosIdx].gameObject.renderer.isVisible || nets[startNetIdx].name=="PizzaBoy"
				  || nets[startNetIdx].nodes[startPosIdx].gameObject.tag == "bridge"){
				startNetIdx = UnityEngine.Random.Range(0, nets.Count);
				startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
				pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);
			}
		}
		
		GameObject newCivilObj = new GameObject();
		newCivilObj.name = "dynamicCivilCarWithPoliceModel";
		newCivilObj.tag = "missionCar";
		newCivilObj.AddComponent("CarControllerDonuts");
		newCivilObj.AddComponent("AudioSource");
		BoxCollider box = newCivilObj.AddComponent<BoxCollider>();
		newCivilObj.AddComponent("MeshRenderer");
		box.isTrigger = false;
		box.enabled = true;
		box.size = new Vector3(1.25f, 4f, 5f);
		
		
		newCivilObj.audio.clip = hornSND[hornSoundIndex].clip;
		newCivilObj.audio.rolloffMode = AudioRolloffMode.Linear;
		newCivilObj.audio.maxDistance = 50;
		
		Destroy((MeshFilter)newCivilObj.GetComponent("MeshFilter"));
		
		
		int carModelIndex = UnityEngine.Random.Range(0, carModels.Length);
		
		while(carModels[carModelIndex] == null)
			carModelIndex = UnityEngine.Random.Range(0, carModels.Length);
		
		GameObject carObj = (GameObject)Instantiate(GameObject.Find("police_car"));
		carObj.transform.parent = newCivilObj.transform;
		carObj.transform.position = new Vector3(0,0,0);
		carObj.transform.Rotate(new Vector3(0,0,1),270);
		carObj.transform.localPosition = new Vector3(carObj.transform.localPosition.x,carObj.transform.localPosition.y+0.2f,carObj.transform.localPosition.z);
		Destroy((MeshCollider)carObj.GetComponent("MeshCollider"));
		
		CarController cCtrl = (CarController)newCivilObj.GetComponent("CarControllerDonuts");
		cCtrl.dontDestroy = true;
		
		cCtrl.prevStreetNode = nets[startNetIdx].nodes[startPosIdx].gameObject;
		cCtrl.nextStreetNode = (GameObject)nets[startNetIdx].nodes[startPosIdx].neighbours[pathIdx];
		newCivilObj.transform.position = cCtrl.nextStreetNode.transform.position;
		cCtrl.bReachedNode = true;
		
		return newCivilObj;
		
	}
	
	/// <summary>
	/// Creates count civil cars in one frame. Each car is parked inactive on a random neighbour
	/// node and added to civils. Path -1 skips the re-roll; any other value draws again until the
	/// node is off screen, not in a PizzaBoy net and not tagged bridge. A null net slot returns at
	/// once, so fewer than count cars may be made.
	/// </summary>
	public void spawnCivil(int count, int path){
		
			for(int k=0;k<count;k++){
				
				int startNetIdx = UnityEngine.Random.Range(0, nets.Count);
				
				if(nets[startNetIdx] == null){
					return;
				}
				
				while(nets[startNetIdx].name == "PizzaBoy")
					startNetIdx = UnityEngine.Random.Range(0, nets.Count);
				
				int startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
				
				int pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);
				
				int hornSoundIndex = UnityEngine.Random.Range(0, hornSND.Count);

				if(path != -1 && nets[startNetIdx].nodes[startPosIdx]!=null){
					while( nets[startNetIdx].nodes[startPosIdx].gameObject.renderer.isVisible || nets[startNetIdx].name=="PizzaBoy"
						  || nets[startNetIdx].nodes[startPosIdx].gameObject.tag == "bridge"){
						startNetIdx = UnityEngine.Random.Range(0, nets.Count);
						startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
						pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);
					}
				}
				
				GameObject newCivilObj = new GameObject();
				newCivilObj.name = "dynamicCivilCar";
				newCivilObj.tag = "civilCars";
				newCivilObj.AddComponent("CarController");
				newCivilObj.AddComponent("AudioSource");
				BoxCollider box = newCivilObj.AddComponent<BoxCollider>();
				newCivilObj.AddComponent("MeshRenderer");
				box.isTrigger = false;
				box.enabled = true;
				box.size = new Vector3(1.25f, 4f, 5f);
				
				// The horn clip is copied only when the index is in range and the clip exists;
				// with an empty hornSND, Random.Range(0, 0) returns 0 and the first check fails.
				if(hornSoundIndex < hornSND.Count)
				if(hornSND[hornSoundIndex].clip != null)
					newCivilObj.audio.clip = hornSND[hornSoundIndex].clip;
				
				newCivilObj.audio.rolloffMode = AudioRolloffMode.Linear;
				newCivilObj.audio.maxDistance = 50;
				
				Destroy((MeshFilter)newCivilObj.GetComponent("MeshFilter"));
				
				
				// Slots are drawn until a non-null model turns up, so carModels needs at least one
				// non-null entry.
				int carModelIndex = UnityEngine.Random.Range(0, carModels.Length);
				
				while(carModels[carModelIndex] == null)
					carModelIndex = UnityEngine.Random.Range(0, carModels.Length);
			
				GameObject carObj = (GameObject)Instantiate(carModels[carModelIndex]);
				
				// In NY_01, models from slot 11 on are tagged taxi, and a model named car_13 ends
				// up tagged taxiCars because that check runs second.
				if(Application.loadedLevelName == "NY_01" && carModelIndex > 10){
					carObj.tag= "taxi";
				}
				
				if(Application.loadedLevelName == "NY_01" && carModels[carModelIndex].name == "car_13"){
					carObj.tag = "taxiCars";
				}
				
				carObj.transform.parent = newCivilObj.transform;
				carObj.transform.position = new Vector3(0,0,0);
				carObj.transform.Rotate(new Vector3(0,0,1),270);
				carObj.transform.localPosition = new Vector3(carObj.transform.localPosition.x,carObj.transform.localPosition.y+0.2f,carObj.transform.localPosition.z);
				Destroy((MeshCollider)carObj.GetComponent("MeshCollider"));
				
				CarController cCtrl = (CarController)newCivilObj.GetComponent("CarController");
					
					// The bounds checks guard the node assignments, but nextStreetNode must still
					// be set by this point because the next step reads its position.
					if(startNetIdx < nets.Count && startPosIdx < nets[startNetIdx].nodes.Count){
						cCtrl.prevStreetNode = nets[startNetIdx].nodes[startPosIdx].gameObject;
						
						if(pathIdx < nets[startNetIdx].nodes[startPosIdx].neighbours.Count)
							cCtrl.nextStreetNode = (GameObject)nets[startNetIdx].nodes[startPosIdx].neighbours[pathIdx];
						
					}
					
					newCivilObj.transform.position = cCtrl.nextStreetNode.transform.position;
					cCtrl.bReachedNode = true;
					
					cCtrl.bIsActive = false;
					
					civils.Add(cCtrl);
				
				
			}
	}
	
	/// <summary>
	/// Builds the same cars as spawnCivil but spread over time, waiting 0.165 s after each car, so
	/// 15 cars take about 2.5 s. Here the start is drawn again only while the node is visible and
	/// its net is named PizzaBoy.
	/// </summary>
	IEnumerator spawnCivilCoroutine(int count, int path){
	
		for(int k=0;k<count;k++){
			
			int startNetIdx = UnityEngine.Random.Range(0, nets.Count);
			
			if(nets[startNetIdx] == null){
				yield return null;
			}
			
			while(nets[startNetIdx].name == "PizzaBoy")
				startNetIdx = UnityEngine.Random.Range(0, nets.Count);
			
			int startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
			
			int pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);
			
			int hornSoundIndex = UnityEngine.Random.Range(0, hornSND.Count);
			
			if(path != -1 && nets[startNetIdx].nodes[startPosIdx]!=null){
				while(nets[startNetIdx].nodes[startPosIdx].gameObject.renderer.isVisible && nets[startNetIdx].name=="PizzaBoy"){
					startNetIdx = UnityEngine.Random.Range(0, nets.Count);
					startPosIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes.Count);
					pathIdx = UnityEngine.Random.Range(0, nets[startNetIdx].nodes[startPosIdx].neighbours.Count);
				}
			}
			
			GameObject newCivilObj = new GameObject();
			newCivilObj.name = "dynamicCivilCar";
			newCivilObj.tag = "civilCars";
			newCivilObj.AddComponent("CarController");
			newCivilObj.AddComponent("AudioSource");
			BoxCollider box = newCivilObj.AddComponent<BoxCollider>();
			newCivilObj.AddComponent("MeshRenderer");
			box.isTrigger = false;
			box.enabled = true;
			box.size = new Vector3(1.25f, 4f, 5f);
			
			
			newCivilObj.audio.clip = hornSND[hornSoundIndex].clip;
			newCivilObj.audio.rolloffMode = AudioRolloffMode.Linear;
			newCivilObj.audio.maxDistance = 50;
			
			Destroy((MeshFilter)newCivilObj.GetComponent("MeshFilter"));
			
			
			int carModelIndex = UnityEngine.Random.Range(0, carModels.Length);
			
			while(carModels[carModelIndex] == null)
				carModelIndex = UnityEngine.Random.Range(0, carModels.Length);
			
			GameObject carObj = (GameObject)Instantiate(carModels[carModelIndex]);
			
			
			if(Application.loadedLevelName == "NY_01" && carModelIndex > 10){
				carObj.tag= "taxi";
			}
			
			if(Application.loadedLevelName == "NY_01" && carModels[carModelIndex].name == "car_13"){
				carObj.tag = "taxiCars";
			}
			
			carObj.transform.parent = newCivilObj.transform;
			carObj.transform.position = new Vector3(0,0,0);
			carObj.transform.Rotate(new Vector3(0,0,1),270);
			carObj.transform.localPosition = new Vector3(carObj.transform.localPosition.x,carObj.transform.localPosition.y+0.2f,carObj.transform.localPosition.z);
			Destroy((MeshCollider)carObj.GetComponent("MeshCollider"));
			
			CarController cCtrl = (CarController)newCivilObj.GetComponent("CarController");
			
			cCtrl.prevStreetNode = nets[startNetIdx].nodes[startPosIdx].gameObject;
			cCtrl.nextStreetNode = (GameObject)nets[startNetIdx].nodes[startPosIdx].neighbours[pathIdx];
			
			newCivilObj.transform.position = cCtrl.nextStreetNode.transform.position;
			cCtrl.bReachedNode = true;
			
			cCtrl.bIsActive = false;
			
			civils.Add(cCtrl);
			
			yield return new WaitForSeconds(0.165f);
			
			
		}
		
		
		yield return null;
	}

	/// <summary>
	/// True only when no thief controllers are registered.
	/// </summary>
	public bool checkWhetherASpawnIsNeeded(){
		
		if(thieves.Count == 0)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Returns the index of the valid node nearest toPoint, skipping nodes that AStarHelper.Invalid
	/// rejects. Only strictly greater distances are skipped, so a later node at an equal distance
	/// replaces an earlier one. An empty list, or one with no valid node, returns 0.
	/// </summary>
	static private int Closest(List<StreetNode> inNodes, Vector3 toPoint)
	{
		int bestNode = 0;
		float bestDistance = Single.MaxValue;
		for (int i = 0; i < inNodes.Count; i++)
		{
			if (AStarHelper.Invalid(inNodes[i]))
				continue;
			float distance = Vector3.Distance(toPoint, inNodes[i].Position);
			if (distance > bestDistance)
				continue;
			bestDistance = distance;
			bestNode = i;
		}
		
		return bestNode;
	}
	
	/// <summary>
	/// Returns AStarHelper.Calculate's result directly; the local solvedPath hides the field of the
	/// same name, so the field is not updated. getPoliceStartPoint treats a null result as no
	/// route.
	/// </summary>
	public List<StreetNode> findPath(StreetNode _from, StreetNode _to)
	{
		List<StreetNode> solvedPath = AStarHelper.Calculate( _from, _to );
		
		return solvedPath;
	}
	
	/// <summary>
	/// Fills the fromNodes, toNodes and paths table with one A* search for every pair of start
	/// point and network node. Rows are located with IndexOf, so a start listed twice appends to
	/// its first row. A node present in two nets has its route written into its first slot, while
	/// the slot added for it keeps an empty list.
	/// </summary>
	public void buildPaths(){
		foreach(GameObject startPosition in policeStartPoints){
			StreetNode startPos = (StreetNode)startPosition.GetComponent("StreetNode");
			fromNodes.Add(startPos);
			toNodes.Add(new List<StreetNode>());
			paths.Add(new List<List<StreetNode>>());
					
				foreach(StreetsNet sn in nets){
					foreach(StreetNode t in sn.nodes){
						toNodes[fromNodes.IndexOf(startPos)].Add(t);
						paths[fromNodes.IndexOf(startPos)].Add(new List<StreetNode>());
						paths[fromNodes.IndexOf(startPos)][toNodes[fromNodes.IndexOf(startPos)].IndexOf(t)] = findPath(startPos,t);
					}
				}
			
		}
	}
	
	/// <summary>
	/// Asks Unity to release assets nothing references and then yields once; the unload is
	/// asynchronous, so the coroutine ending does not mean the unload has finished.
	/// </summary>
	private IEnumerator unloadAssets(){
		
		Resources.UnloadUnusedAssets ();
		
		yield return 0;
	}
}
