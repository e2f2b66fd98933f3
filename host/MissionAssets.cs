// The missions' shared parts (../notes/missions.md): in each city the mission points ("MissionTriggers", one
// per mission index) and the "PizzaBoy" street net with its start; the prefabs "PrefabsSuspect/MissionScreen"
// (the briefing), "MissionPrefabs/Additionals/MissionPointer" (the "ptr" marker) and "cars/pizza_boy". The host
// command "fly NAME|@TAG [SECONDS]" tilts the device to steer the helicopter to an object, as a player would; "drag
// VALUE" drags the debug mission slider (MissionSelection, in Miami when mission selection is enabled).
using System;
using System.Linq;
using UnityEngine;

public static class MissionAssets
{
	static readonly Vector3 Level = new Vector3(0f, -0.3f, -1f);

	public static void RegisterAssets()
	{
		Assets.Prefab("PrefabsSuspect/MissionScreen", Briefing);
		Assets.Prefab("MissionPrefabs/Additionals/MissionPointer", () =>
		{
			var go = Scenes.Obj("MissionPointer", null, typeof(MeshRenderer));
			go.tag = "ptr";
			return go;
		});
		Assets.Prefab("cars/pizza_boy", () => Scenes.Obj("pizza_boy", null, typeof(MeshRenderer)));
	}

	public static void Register()
	{
		Host.Commands["fly"] = (h, a) => Fly(a[0], a.Length > 1 ? F(a[1]) : 20f);
		Host.Commands["drag"] = (h, a) => { GUI.Drag = F(a[0]); Engine.Frame(Host.FrameTime); };
	}

	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	// Called at the end of the city builder; the other mission-assets files add their scene parts here.
	public static void Scene(PoliceTrigger pt, StreetSystem ss)
	{
		var mtm = CityScene.Put("MissionTriggers", null, Vector3.zero, typeof(MissionTriggerManager)).GetComponent<MissionTriggerManager>();
		for (int k = 0; k < 10; k++)
		{
			float a = (18f + 36f * k) * Mathf.Deg2Rad;
			var t = CityScene.Put("MissionTrigger" + (k + 1).ToString("00"), mtm.transform, new Vector3(70f * Mathf.Sin(a), 10f, 70f * Mathf.Cos(a)), typeof(BoxCollider), typeof(MeshRenderer), typeof(MissionTrigger));
			((BoxCollider)t.collider).size = new Vector3(8f, 8f, 8f);
			t.collider.isTrigger = true;
			mtm.missionTriggersList.Add(t.GetComponent<MissionTrigger>());
		}
		PizzaNet(ss);
		if (Engine.loadedLevelName == "maiami_01" && MissionProperties.Instance.enableMissionSelection)
			CityScene.Put("MissionSelection", null, Vector3.zero, typeof(MissionSelection));
		ObjectiveMissionAssets.Scene(pt, ss);
		BoatMissionAssets.Scene(pt, ss);
		StreetMissionAssets.Scene(pt, ss);
	}

	// A one-way loop of four nodes north of the grid, joined to the grid at both southern corners.
	static void PizzaNet(StreetSystem ss)
	{
		var net = CityScene.Put("PizzaBoy", ss.transform, Vector3.zero, typeof(StreetsNet));
		var pos = new[] { new Vector3(-60f, 0f, 180f), new Vector3(60f, 0f, 180f), new Vector3(60f, 0f, 220f), new Vector3(-60f, 0f, 220f) };
		var nodes = new StreetNode[4];
		for (int k = 0; k < 4; k++) nodes[k] = CityScene.Put("PizzaNode" + k, net.transform, pos[k], typeof(MeshRenderer), typeof(StreetNode)).GetComponent<StreetNode>();
		for (int k = 0; k < 4; k++) nodes[k].neighboursObj = new[] { nodes[(k + 1) % 4].gameObject };
		nodes[0].anotherStreetSystem = GameObject.Find("Node2_7");
		nodes[1].anotherStreetSystem = GameObject.Find("Node5_7");
		ss.pizzaBoyStart = nodes[0].gameObject;
	}

	// The briefing: one panel per mission index, best stars, time and reward labels, the four buttons.
	static GameObject Briefing()
	{
		var go = Scenes.Obj("MissionScreen", null, typeof(MissionsController));
		var m = go.GetComponent<MissionsController>();
		for (int k = 1; k <= 10; k++)
		{
			var p = Scenes.Obj("mission" + k.ToString("00"), go.transform, typeof(UILabel));
			p.GetComponent<UILabel>().text = "Mission " + k;
			p.SetActive(false);
			m.missions.Add(p);
		}
		for (int k = 0; k < 3; k++) m.stars.Add(Scenes.Obj("star" + k, go.transform));
		m.best = Scenes.Obj("best", go.transform);
		m.previous = CityAssets.Button("Previous", go.transform, go, "Previous");
		m.next = CityAssets.Button("Next", go.transform, go, "Next");
		CityAssets.Button("Accept", go.transform, go, "Accept");
		CityAssets.Button("Decline", go.transform, go, "Decline");
		CityAssets.Fill(m, typeof(UILabel));
		return go;
	}

	// Tilts toward the object ("@TAG": the nearest active object with that tag) and hovers once above it, until
	// play pauses (a mission point, the result screen), the object is gone or the time runs out; then holds level.
	static void Fly(string name, float seconds)
	{
		var heli = GameObject.Find("HeliControl").transform;
		for (float t = 0; t < seconds - 1e-4f && !PoliceTrigger.Instance.bPause; t += Host.FrameTime)
		{
			var target = name.StartsWith("@") ? GameObject.FindGameObjectsWithTag(name.Substring(1)).OrderBy(g => Vector3.Distance(g.transform.position, heli.position)).FirstOrDefault() : Host.FindAny(name);
			if (target == null) break;
			var to = target.transform.position - heli.position;
			to.y = 0f;
			var fwd = heli.forward;
			fwd.y = 0f;
			float ang = Vector3.Angle(fwd, to) * Mathf.Sign(Vector3.Cross(fwd, to).y);
			bool ahead = Math.Abs(ang) < 30f && to.magnitude > 2f;
			Input.acceleration = to.magnitude > 2f ? new Vector3(Mathf.Clamp(ang / 30f, -1f, 1f), ahead ? 0.8f : -0.3f, ahead ? -0.6f : -1f) : Level;
			Engine.Frame(Host.FrameTime);
		}
		Input.acceleration = Level;
		Engine.Frame(Host.FrameTime);
	}
}
