// The boat missions' parts (../notes/missions.md): in LA_01 the water net "WaterNet" (a StreetsNet apart from
// GeneralStreetNet, so no car spawns on it: a one-way ring with the smugglers' start nodes "DragSmugglersStart"
// and "DragSmugglersStart2"); the prefabs of LA 1 (shark), LA 8 (drunk boat and its route), LA 9 (the two drug
// smugglers), Miami 6 (yacht) and NY 5 (tow boat, falling car and goal), each built at its world place, and the
// coast-guard boat, its spawn slots and spawn points, the boat effects and their sounds. The host command
// "tow NAME SECONDS" turns the helicopter toward an object and tilts the device gently forward, at a pace a
// towed boat (8 per second) can follow; level once above it.
using System;
using UnityEngine;

public static class BoatMissionAssets
{
	// Miami's yacht and NY's tow boat lie east of the streets; LA's water is south of them.
	static readonly Vector3 YachtPos = new Vector3(230f, 0f, -40f), TowSpot = new Vector3(240f, 0f, -40f);

	public static void RegisterAssets()
	{
		// The drunk boat's blast sounds (Samples/trafienie_rakieta_1, _2) are in StreetMissionAssets.
		Assets.Clip("Samples/auto_wpada_do_wody");
		foreach (var p in new[] { "Additionals/Effects/Boat_partices", "DrunkBoat/ExplosionDrunk", "DrunkBoat/SmokeDrunk" })
			Assets.Prefab("MissionPrefabs/" + p, () => Scenes.Obj(p.Substring(p.LastIndexOf('/') + 1), null, typeof(ParticleSystem)));
		Assets.Prefab("MissionPrefabs/Additionals/Effects/Boat_trail", () => Scenes.Obj("Boat_trail"));
		Assets.Prefab("MissionPrefabs/UnitPrefabs/CoastGuardBoat", CoastGuard);
		Assets.Prefab("MissionPrefabs/DrugSmugglers/CoastGuardBoatSlot", () => Slot("CoastGuardBoatSlot", null, new Vector3(0f, 0f, -170f), 180f));
		Assets.Prefab("MissionPrefabs/DrugSmugglers/CoastGuardBoatSlot_Shark", () => Slot("CoastGuardBoatSlot_Shark", null, new Vector3(-260f, 0f, -230f), 90f));
		Assets.Prefab("MissionPrefabs/DrugSmugglers/DrugSmugglers", () => Boat("DrugSmugglers", null, Ring(0), Ring(1), typeof(DrugSmuglerrs), 18f, 22f));
		Assets.Prefab("MissionPrefabs/DrugSmugglers/DrugSmugglers2", () => Boat("DrugSmugglers2", null, Ring(4), Ring(5), typeof(DrugSmuglerrs), 18f, 22f));
		// SharkController finds its start node only under the first smuggler's clone name.
		Assets.Prefab("MissionPrefabs/Shark/Shark_LA", () => Boat("DrugSmugglers", null, Ring(0), Ring(1), typeof(SharkController), 16f, 20f));
		Assets.Prefab("MissionPrefabs/DrunkBoat/DrunkBoat_LA", DrunkBoat);
		Assets.Prefab("MissionPrefabs/Yachts/Yacht_Miami", Yacht);
		// Spawn points in world space (the root stays at the origin); the one nearest the yacht is used.
		Assets.Prefab("MissionPrefabs/Yachts/CoastGuards", () =>
		{
			var go = Scenes.Obj("CoastGuards", null, typeof(CoastGuardSaver));
			foreach (var p in new[] { new Vector3(330f, 0f, -40f), new Vector3(230f, 0f, -180f), new Vector3(230f, 0f, 120f) })
				Slot("CoastGuard", go.transform, p, 0f);
			return go;
		});
		Assets.Prefab("MissionPrefabs/FallingCar/FallingCar_NY", FallingCar);
	}

	public static void Register()
	{
		Host.Commands["tow"] = (h, a) => Tow(a[0], float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture));
	}

	// Called from MissionAssets.Scene: the water net of the LA boats.
	public static void Scene(PoliceTrigger pt, StreetSystem ss)
	{
		if (Engine.loadedLevelName != "LA_01") return;
		var ring = new Vector3[8];
		for (int k = 0; k < 8; k++) ring[k] = Ring(k);
		var nodes = Route(CityScene.Put("WaterNet", null, Vector3.zero, typeof(StreetsNet)).transform, "WaterNode", ring, true);
		nodes[0].name = "DragSmugglersStart";
		nodes[4].name = "DragSmugglersStart2";
	}

	// Node k of the ring south of the streets, counter-clockwise.
	static Vector3 Ring(int k)
	{
		float a = k * Mathf.PI / 4f;
		return new Vector3(160f * Mathf.Cos(a), 0f, -300f + 80f * Mathf.Sin(a));
	}

	// Water nodes, each leading on to the next; on a loop the last leads back to the first, else nowhere.
	static GameObject[] Route(Transform net, string name, Vector3[] pos, bool loop)
	{
		var nodes = new GameObject[pos.Length];
		for (int k = 0; k < pos.Length; k++) nodes[k] = CityScene.Put(name + k, net, pos[k], typeof(MeshRenderer), typeof(StreetNode));
		for (int k = 0; k < pos.Length; k++)
			if (loop || k + 1 < pos.Length) nodes[k].GetComponent<StreetNode>().neighboursObj = new[] { nodes[(k + 1) % pos.Length] };
		return nodes;
	}

	static GameObject Slot(string name, Transform parent, Vector3 pos, float yaw)
	{
		var go = CityScene.Put(name, parent, pos);
		go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		return go;
	}

	// A hull with its collider and model; a mission target is tagged for the radar and carries a pointer above it.
	static GameObject Hull(string name, Transform parent, Vector3 pos, Vector3 size, bool target, params Type[] types)
	{
		var go = CityScene.Put(name, parent, pos, types);
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<MeshRenderer>();
		if (!target) return go;
		go.tag = "missionObj";
		CityScene.Put("ptr", go.transform, new Vector3(0f, 4f, 0f), typeof(MeshRenderer)).tag = "ptr";
		return go;
	}

	// The looped engine sound.
	static void Sound(GameObject go, string clip)
	{
		go.audio.clip = new AudioClip(clip);
		go.audio.loop = true;
	}

	// A fleeing boat facing its first leg, with its speeds in the light (it cruises at 15, the drunk boat at 35).
	static GameObject Boat(string name, Transform parent, Vector3 pos, Vector3 to, Type script, float min, float max)
	{
		var go = Hull(name, parent, pos, new Vector3(3f, 2f, 8f), true, typeof(AudioSource), script);
		Sound(go, "boat_engine");
		go.transform.rotation = Quaternion.LookRotation(to - pos);
		var b = go.GetComponent<BoatController>();
		b.minVelocity = min;
		b.maxVelocity = max;
		b.acceleration = 20f;
		return go;
	}

	static GameObject CoastGuard()
	{
		var go = Hull("CoastGuardBoat", null, Vector3.zero, new Vector3(3f, 2f, 6f), false, typeof(Rigidbody), typeof(AudioSource), typeof(CoastGuardBoat));
		Sound(go, "coast_guard_engine");
		go.rigidbody.useGravity = false;
		go.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		return go;
	}

	// The drunk boat leaves the shore south of mission point 08 for the open water and turns back; a node just past
	// the turn puts it on its outbound line again, head-on to a helicopter that followed it out. It ends west along
	// the shore. It slows fast in the light, so the light holds it while the helicopter turns round.
	static GameObject DrunkBoat()
	{
		var root = Scenes.Obj("DrunkBoat_LA", null, typeof(StreetsNet));
		var route = Route(root.transform, "DrunkNode", new[] { new Vector3(-70f, 0f, -200f), new Vector3(-70f, 0f, -600f),
			new Vector3(-70f, 0f, -550f), new Vector3(-70f, 0f, -260f), new Vector3(-110f, 0f, -215f), new Vector3(-180f, 0f, -215f) }, false);
		var boat = Boat("DrunkBoat", root.transform, route[0].transform.position, route[1].transform.position, typeof(DrunkBoatController), 14f, 18f);
		boat.GetComponent<DrunkBoatController>().prevStreetNode = boat.GetComponent<DrunkBoatController>().nextStreetNode = route[0];
		boat.GetComponent<DrunkBoatController>().acceleration = 60f;
		return root;
	}

	// The yacht's model lies on its back until Yacht.Start stands it up, so its pointer sits at local +z. Its
	// collider is a trigger: the coast-guard boat comes alongside without a crash.
	static GameObject Yacht()
	{
		var go = Hull("Yacht", null, YachtPos, new Vector3(4f, 4f, 8f), true, typeof(Yacht));
		go.collider.isTrigger = true;
		go.transform.Find("ptr").localPosition = new Vector3(0f, 0f, 4f);
		return go;
	}

	// The tow boat north of the goal on the water, facing it; the car waits on the quay above the goal, where
	// its tumbling fall meets a boat stopped on the goal.
	static GameObject FallingCar()
	{
		var root = Scenes.Obj("FallingCar_NY");
		var goal = CityScene.Put("TowGoal", root.transform, TowSpot, typeof(MeshRenderer));
		goal.renderer.enabled = false;
		var car = Hull("FallingCar", root.transform, TowSpot + new Vector3(-1f, 4.5f, 0f), new Vector3(2f, 1.5f, 4f), false, typeof(Suicide));
		car.collider.isTrigger = true;
		var tow = Hull("TowBoat", root.transform, TowSpot + new Vector3(0f, 0f, 80f), new Vector3(3f, 2f, 8f), true, typeof(CoastGuardBoat_Suicide)).GetComponent<CoastGuardBoat_Suicide>();
		tow.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		tow.suicide = car;
		tow.pointerRenderer = goal.renderer;
		return root;
	}

	static void Tow(string name, float seconds)
	{
		var heli = GameObject.Find("HeliControl").transform;
		for (float t = 0; t < seconds - 1e-4f && !PoliceTrigger.Instance.bPause && Host.FindAny(name) != null; t += Host.FrameTime)
		{
			Vector3 d = heli.InverseTransformPoint(Host.FindAny(name).transform.position);
			float turn = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg / 30f, far = new Vector2(d.x, d.z).magnitude;
			Input.acceleration = new Vector3(far > 2f ? Mathf.Clamp(turn, -1f, 1f) : 0f, far > 2f && Math.Abs(turn) < 1f ? -0.15f : -0.3f, -1f);
			Engine.Frame(Host.FrameTime);
		}
		Input.acceleration = new Vector3(0f, -0.3f, -1f);
		Engine.Frame(Host.FrameTime);
	}
}
