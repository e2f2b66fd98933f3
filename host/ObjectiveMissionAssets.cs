// The objective missions' prefabs (../notes/missions.md), each built at its world place: speed cameras, spec-ops
// drops, spy balloons, sniper spots, checkpoint rings and the NY race (rings, finish line, explosion spots),
// containers and donuts, with what their scripts load. In each city: the mission police car's fixed paths
// (pathMission7 along the south, pathMission7NY round the west to a finish node beyond the grid that no traffic
// reaches) and the shared knob (PoliceTrigger.knob: Knob with its GUITexture bar, hidden until used).
using System;
using UnityEngine;

public static class ObjectiveMissionAssets
{
	static readonly Vector3 Above = new Vector3(0f, 4f, 0f);
	static readonly Vector3 RaceEnd = new Vector3(140f, 0f, 180f);

	static Vector3 At(float x, float z, float y = 10f) { return new Vector3(x, y, z); }

	public static void Register()
	{
		Assets.Clip("Samples/polozenie_radaru", "Samples/polozenie_swat", "Samples/polozenie_wiezyczki", "Samples/zebranie_okregu");
		Spots("SpeedCameras/SpeedCameras_Miami", true, false, new[] { typeof(SpeedCamera) }, At(100f, -60f), At(-100f, -60f), At(-60f, 100f));
		Spots("SpecOps/SpecOps_NY", true, true, new[] { typeof(ParticleSystem), typeof(SpecOps) }, At(-100f, -20f), At(100f, -20f), At(20f, 120f));
		var balloon = new[] { typeof(AudioSource), typeof(ParticleSystem), typeof(SpyBalloon) };
		Spots("SpyBalloons/SpyBalloons_Miami", false, true, balloon, At(60f, 100f), At(-100f, 20f), At(100f, 20f));
		Spots("SpyBalloons/SpyBalloons_NY", false, true, balloon, At(-100f, 100f), At(100f, 100f), At(0f, -120f));
		Spots("SpyBalloons/SpyBalloons_LA", false, true, balloon, At(100f, -100f), At(-100f, -100f), At(0f, 120f));
		Spots("Snipers/Snipers_Miami", true, true, new[] { typeof(DeploySniper) }, At(-60f, -85f), At(20f, -85f), At(100f, -85f));
		Spots("Snipers/Snipers_LA", true, true, new[] { typeof(DeploySniper) }, At(40f, -125f), At(-125f, 0f), At(0f, 125f));
		Spots("Checkpoints/Checkpoints_Miami", true, false, new[] { typeof(CoastGuardCheckpoints) }, At(-110f, -40f), At(-110f, 40f), At(-50f, 100f), At(30f, 120f));
		Spots("Checkpoints/Checkpoints_LA", true, false, new[] { typeof(CoastGuardCheckpoints) }, At(40f, -100f), At(110f, -60f), At(120f, 20f), At(80f, 90f));
		Assets.Prefab("MissionPrefabs/Checkpoints/Race_NY", Race);
		Assets.Prefab("MissionPrefabs/Containers/Containers_NY", Containers);
		Spots("Donuts/Donuts_LA", true, false, new[] { typeof(DonutsGet) }, At(-100f, 100f));
		Assets.Prefab("MissionPrefabs/Donuts/DonutsGoalPos", () => CityScene.Put("DonutsGoalPos", null, At(80f, -120f)));
		Assets.Prefab("MissionPrefabs/Donuts/DonutsGoal", () => Spot(null, "DonutsGoal", Vector3.zero, true, Above, typeof(DonutsDeploy)));
		Assets.Prefab("MissionPrefabs/Containers/Container", () => Scenes.Obj("Container", null, typeof(BoxCollider), typeof(MeshRenderer)));
		Assets.Prefab("MissionPrefabs/Containers/ContainerPhys", ContainerPhys);
		Assets.Prefab("MissionPrefabs/UnitPrefabs/Sniper", () => Scenes.Obj("Sniper", null, typeof(MeshRenderer)));
		foreach (var n in new[] { "FireMovie", "SmokeMovie" }) Assets.Prefab("MissionPrefabs/MissionRace/" + n, () => Scenes.Obj(n, null, typeof(ParticleSystem)));
	}

	// A target: a 10-unit box (a trigger, or solid for the player to ram), a renderer, its scripts, the radar's
	// "missionObj" tag and, unless ptr is zero, a "ptr" child there.
	static GameObject Spot(Transform root, string name, Vector3 pos, bool trigger, Vector3 ptr, params Type[] types)
	{
		var go = CityScene.Put(name, root, pos, typeof(BoxCollider), typeof(MeshRenderer));
		foreach (var t in types) go.AddComponent(t);
		((BoxCollider)go.collider).size = new Vector3(10f, 10f, 10f);
		go.collider.isTrigger = trigger;
		go.tag = "missionObj";
		if (ptr != Vector3.zero) CityScene.Put("ptr", go.transform, ptr, typeof(MeshRenderer)).tag = "ptr";
		if (go.audio != null) go.audio.clip = new AudioClip(name + "_hit");
		return go;
	}

	// A prefab of numbered targets with pointers under a root named after it (checkpoint rings: no pointers, a
	// CoastGuardManager root). Lying targets are turned 90 degrees about x: their script stands them up in Start.
	static void Spots(string path, bool trigger, bool lying, Type[] types, params Vector3[] at)
	{
		string name = path.Substring(path.IndexOf('/') + 1);
		Assets.Prefab("MissionPrefabs/" + path, () =>
		{
			bool rings = types[0] == typeof(CoastGuardCheckpoints);
			var root = Scenes.Obj(name, null, rings ? new[] { typeof(CoastGuardManager) } : new Type[0]);
			for (int k = 0; k < at.Length; k++)
				Spot(root.transform, types[types.Length - 1].Name + (k + 1), at[k], trigger, rings ? Vector3.zero : Above, types).transform.localRotation = Quaternion.Euler(lying ? 90f : 0f, 0f, 0f);
			return root;
		});
	}

	// Rings towards the north-east, the last one in the finish line round the police car's last node, and two spots
	// on the way whose fire and smoke go off at the spot and on the ground beside it.
	static GameObject Race()
	{
		var root = Scenes.Obj("Race_NY", null, typeof(CoastGuardManager));
		var rings = new[] { At(20f, -20f), At(80f, 40f), At(120f, 110f), At(RaceEnd.x, RaceEnd.z) };
		for (int k = 0; k < rings.Length; k++) Spot(root.transform, "CoastGuardCheckpoints" + (k + 1), rings[k], true, Vector3.zero, typeof(CoastGuardCheckpoints));
		var finish = Spot(root.transform, "RaceFinish", RaceEnd, true, Vector3.zero, typeof(MissionRaceStopTrigger));
		((BoxCollider)finish.collider).size = new Vector3(16f, 30f, 16f);
		finish.GetComponent<MissionRaceStopTrigger>().cgm = root.GetComponent<CoastGuardManager>();
		foreach (var p in new[] { At(50f, 10f), At(100f, 75f) })
		{
			var spot = CityScene.Put("ExplosionMovie", root.transform, p, typeof(BoxCollider), typeof(ExplosionMovie));
			((BoxCollider)spot.collider).size = new Vector3(10f, 10f, 10f);
			spot.collider.isTrigger = true;
			CityScene.Put("blast", spot.transform, new Vector3(8f, -10f, 0f));
		}
		return root;
	}

	// Three pickups on the ground in the west and the goal east of them (hidden until a container hangs below the
	// helicopter); their boxes reach up to the flying height.
	static GameObject Containers()
	{
		var root = Scenes.Obj("Containers_NY");
		var goal = Spot(root.transform, "ContainerGoal", At(-60f, -60f, 0f), true, new Vector3(0f, 16f, 0f), typeof(ContainerGoal));
		((BoxCollider)goal.collider).center = At(0f, 0f);
		foreach (var z in new[] { -20f, -60f, -100f })
		{
			var p = Spot(root.transform, "GetContainer", At(-120f, z, 0f), true, new Vector3(0f, 16f, 0f), typeof(GetContainer));
			((BoxCollider)p.collider).center = At(0f, 0f);
			p.GetComponent<GetContainer>().containerGoal = goal;
			goal.GetComponent<ContainerGoal>().containers.Add(p);
		}
		return root;
	}

	// The container on its cable: a pull above 3.5 (flying away from it faster than 21 units a second) snaps it.
	static GameObject ContainerPhys()
	{
		var go = Scenes.Obj("ContainerPhys", null, typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(SpringJoint), typeof(SmoothFollow));
		((BoxCollider)go.collider).size = new Vector3(2f, 2f, 2f);
		go.GetComponent<SpringJoint>().breakForce = 3.5f;
		go.GetComponent<SmoothFollow>().modifier = 2f;
		return go;
	}

	// Called from MissionAssets.Scene: the two fixed paths and the knob.
	public static void Scene(PoliceTrigger pt, StreetSystem ss)
	{
		for (int i = 0; i < 8; i++) ss.pathMission7.Add(Node(i, 1));
		for (int i = 7; i > 0; i--) ss.pathMission7NY.Add(Node(i, 0));
		for (int j = 0; j < 7; j++) ss.pathMission7NY.Add(Node(0, j));
		for (int i = 0; i < 8; i++) ss.pathMission7NY.Add(Node(i, 7));
		ss.pathMission7NY.Add(CityScene.Put("RaceEnd", null, RaceEnd, typeof(MeshRenderer), typeof(StreetNode)).GetComponent<StreetNode>());
		var knob = CityScene.Put("Knob", null, Vector3.zero, typeof(GUITexture), typeof(AudioSource), typeof(Knob));
		knob.guiTexture.texture = Assets.Blank("knob_bar");
		knob.guiTexture.pixelInset = new Rect(20f, 200f, 0.3f, 24f);
		knob.audio.clip = new AudioClip("knob_turn");
		knob.SetActive(false);
		pt.knob = knob;
	}

	static StreetNode Node(int i, int j) { return GameObject.Find("Node" + i + "_" + j).GetComponent<StreetNode>(); }
}
