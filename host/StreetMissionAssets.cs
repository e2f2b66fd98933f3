// The street missions' parts (../notes/missions.md). In each city: the escort path (pathMission4), the madman's
// parking node (madmanPos), the bomb vans' start nodes, policeGoal (the limo's place and the Tony / Night Wolf car's
// goal) and, in NY, the "Cube02Bank" node. Prefabs: the car models madman_truck, swat_car, limo_black and limo_white,
// the Dust and Fire effects, the rockets, Tony and Night Wolf beside policeGoal, and the terrorists' posts.
using System;
using UnityEngine;

public static class StreetMissionAssets
{
	static readonly Vector3 Boss = new Vector3(-128f, 0f, 152f), Bank = new Vector3(80f, 0f, -60f);

	public static void Register()
	{
		foreach (var m in new[] { "madman_truck", "swat_car", "limo_black", "limo_white" }) Assets.Prefab("cars/" + m, () => Scenes.Obj(m, null, typeof(MeshRenderer)));
		Assets.Prefab("MissionPrefabs/Additionals/Effects/Dust", () => Scenes.Obj("Dust", null, typeof(ParticleSystem)));
		Assets.Prefab("MissionPrefabs/Tony/Fire", () => Scenes.Obj("Fire", null, typeof(ParticleSystem), typeof(FireDestructor)));
		Assets.Clip("Samples/trafienie_rakieta_1", "Samples/trafienie_rakieta_2");
		foreach (var n in new[] { "RocketObj", "RocketObjCar", "RocketObjLAM5", "RocketObjTony" }) Rocket(n, typeof(Rocket), 25f, 1f);
		Rocket("RocketObjLA", typeof(RocketLA), 15f, 4f);
		Assets.Prefab("MissionPrefabs/Tony/Tony", () => Target("Tony", typeof(TonyMontanaController), typeof(TonysPath)));
		Assets.Prefab("MissionPrefabs/NightWolf/NightWolfLA", () => Target("NightWolfLA", typeof(AudioSource), typeof(NightWolfLA), typeof(TonyMontanaController)));
		foreach (var n in new[] { "Terrorists_NY4", "Terrorists_LA5" }) Terrorists(n, new Vector3(90f, 0f, 76f), new Vector3(110f, 0f, 76f));
		Terrorists("Terrorists_Miami10", new Vector3(-116f, 0f, 124f), new Vector3(-152f, 0f, 124f));
		Terrorists("Terrorists_NY10", new Vector3(70f, 0f, -84f), new Vector3(90f, 0f, -84f));
	}

	// The root that the script flies and, on a child, the script with a renderer (a rocket that leaves the view is
	// destroyed) and a box. Rockets aim 4 above the helicopter's pivot, where the game's helicopter body is; the host's
	// helicopter box is on the pivot, so the box hangs 4 below the rocket. RocketLA's box is on it, with the sound
	// source it plays and a kinematic body so that Night Wolf's collider reports the hit.
	static void Rocket(string name, Type script, float max, float turn)
	{
		Assets.Prefab("MissionPrefabs/Tony/" + name, () =>
		{
			var root = Scenes.Obj(name);
			var go = Scenes.Obj("Rocket", root.transform, typeof(MeshRenderer), typeof(BoxCollider), script);
			var r = (Rocket)go.GetComponent(script);
			r.speed = 5f;
			r.maxVelocity = max;
			r.threshold = 8f;
			r.accel = 15f;
			r.rotationRate = turn;
			if (script != typeof(RocketLA)) ((BoxCollider)go.collider).center = new Vector3(0f, -4f, 0f);
			else
			{
				go.AddComponent<AudioSource>();
				go.AddComponent<Rigidbody>().isKinematic = true;
			}
			return root;
		});
	}

	// Tony or Night Wolf beside policeGoal: a solid box the light finds, the radar's "missionObj" tag, a pointer above.
	static GameObject Target(string name, params Type[] types)
	{
		var go = CityScene.Put(name, null, Boss, typeof(BoxCollider));
		foreach (var t in types) go.AddComponent(t);
		((BoxCollider)go.collider).size = new Vector3(2f, 2f, 2f);
		((BoxCollider)go.collider).center = new Vector3(0f, 1f, 0f);
		go.tag = "missionObj";
		CityScene.Put("ptr", go.transform, new Vector3(0f, 6f, 0f), typeof(MeshRenderer)).tag = "ptr";
		return go;
	}

	static void Terrorists(string name, params Vector3[] at)
	{
		Assets.Prefab("MissionPrefabs/Terrorists/" + name, () =>
		{
			var root = Scenes.Obj(name);
			foreach (var p in at) CityScene.Put("Terrorist", root.transform, p, typeof(MeshRenderer), typeof(Terrorist));
			return root;
		});
	}

	static GameObject Node(int i, int j) { return GameObject.Find("Node" + i + "_" + j); }

	// Called from MissionAssets.Scene. The escort runs east along the north and turns south; the madman parks in the
	// north-east; the vans start in the south-east corner and cross to the limo in the north-west corner (policeGoal),
	// beyond which Tony and Night Wolf stand; the bank stands on the street between two nodes.
	public static void Scene(PoliceTrigger pt, StreetSystem ss)
	{
		for (int i = 1; i <= 5; i++) ss.pathMission4.Add(Node(i, 5).GetComponent<StreetNode>());
		for (int j = 4; j >= 2; j--) ss.pathMission4.Add(Node(5, j).GetComponent<StreetNode>());
		ss.madmanPos = Node(6, 6);
		ss.VanStartPos = Node(7, 0);
		ss.VanStartPos2 = Node(6, 0);
		ss.policeGoal = Node(0, 7).GetComponent<StreetNode>();
		if (Engine.loadedLevelName != "NY_01") return;
		var bank = CityScene.Put("Cube02Bank", Node(5, 2).transform.parent, Bank, typeof(MeshRenderer), typeof(StreetNode));
		bank.GetComponent<StreetNode>().neighboursObj = new[] { Node(5, 2), Node(6, 2) };
	}
}
