// The city scenes "maiami_01", "NY_01" and "LA_01", built in code by one builder: the street net, the
// helicopter rig, camera and picker, sound holders, car templates, buildings, bonuses and the searchlight's
// PoliceTrigger. The HUD and the other prefabs the city loads are in CityAssets.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CityScene
{
	public static readonly string[] Cities = { "maiami_01", "NY_01", "LA_01" };
	// The street net: a grid of Cols x Rows nodes, Spacing apart, split into two StreetsNets.
	const int Cols = 8, Rows = 8;
	const float Spacing = 40f;
	/// <summary>
	/// Car templates are parked here, 2000 below the ground, so they exist for lookup by name or
	/// tag while staying out of the city's space.
	/// </summary>
	static readonly Vector3 Stored = new Vector3(0f, -2000f, 0f);

	public static void Register(Dictionary<string, Action> builders)
	{
		// Every city maps to the same builder. Builders branch on Engine.loadedLevelName for what
		// differs, such as the Miami light here and the LA water net in BoatMissionAssets.Scene.
		foreach (var c in Cities) builders[c] = Build;
		Host.Commands["level"] = (h, a) => Engine.LoadLevelNow(a[0]);
	}

	// An object at a local position (the world position for a root), with components.
	public static GameObject Put(string name, Transform parent, Vector3 pos, params Type[] components)
	{
		var go = Scenes.Obj(name, parent, components);
		// Set after parenting, so pos is relative to the parent; for a root it is the world
		// position.
		go.transform.localPosition = pos;
		return go;
	}

	/// <summary>
	/// Expects Put to have added the BoxCollider already, since GetComponent finds it rather than
	/// adding one. It returns the collider so a caller can also set its center.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		var b = go.GetComponent<BoxCollider>();
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	static void Build()
	{
		// Tagged "Player" because the radar set up in Helicopter centres on that tag. The looking
		// point 9 ahead on local z becomes the camera's target below.
		var pc = Put("HeliControl", null, new Vector3(0f, 10f, 0f), typeof(BoxCollider), typeof(AudioSource), typeof(PlayerController));
		pc.tag = "Player";
		Box(pc, new Vector3(2f, 2f, 4f), false);
		var look = Put("CameraLookingPoint", pc.transform, new Vector3(0f, 0f, 9f));
		// The helicopter body is a separate root, placed at the control's start position rather
		// than parented to it.
		Helicopter(pc.transform.position);
		Put("ProjectorLight", Put("Projector", null, new Vector3(0f, 9f, 0f)).transform, Vector3.zero, typeof(Projector));
		var cam = Put("Main Camera", null, new Vector3(0f, 33f, -16f), typeof(Camera), typeof(AudioSource), typeof(HeliCamera), typeof(GrayscaleEffect));
		cam.tag = "MainCamera";
		cam.GetComponent<HeliCamera>().target = look.transform;
		foreach (var n in new[] { "HelicopterSound", "CounterSound", "CounterSound2" }) Put(n, null, Vector3.zero, typeof(AudioSource));
		foreach (var n in new[] { "CarEngine", "PoliceSiren", "CarHorn", "CarDrift" })
		{
			var bank = Put(n, null, Vector3.zero);
			// Each bank gets two children with clips of the same name, e.g. CarEngine1 and
			// CarEngine2.
			for (int k = 1; k <= 2; k++) Put(n + k, bank.transform, Vector3.zero, typeof(AudioSource)).audio.clip = new AudioClip(n + k);
		}
		foreach (var n in new[] { "Joystick", "Joystick2" })
		{
			var joy = Put(n, null, Vector3.zero, typeof(GUITexture), typeof(Joystick));
			joy.guiTexture.pixelInset = new Rect(0f, 0f, 100f, 100f);
			// Only "Joystick" is the left stick; "Joystick2" is the right one.
			joy.GetComponent<Joystick>().left = n == "Joystick";
		}
		// This must run before the last line of Build, which finds "GeneralStreetNet" by name and
		// calls GetComponent on the result.
		StreetNet();
		Picker();
		Bonuses();
		Put("Particle System", null, Vector3.zero, typeof(ParticleSystem));
		var low = Put("LowBuilding", null, new Vector3(0f, 10f, 40f), typeof(BoxCollider), typeof(ParticleSystem), typeof(LowBuildingCollision));
		Box(low, new Vector3(12f, 20f, 12f), true);
		low.GetComponent<LowBuildingCollision>().ps = low.particleSystem;
		Box(Put("HighBuilding", null, new Vector3(0f, 30f, 90f), typeof(BoxCollider), typeof(HighBuildingCollision)), new Vector3(12f, 60f, 12f), false);
		foreach (var n in new[] { "thief_car", "thief_car_white", "police_car" }) Put(n, null, Stored);
		// The "00" format names the twelve templates car_01 to car_12.
		for (int k = 1; k <= 12; k++) Put("car_" + k.ToString("00"), null, Stored).tag = "carModels";
		if (Engine.loadedLevelName == "maiami_01") Put("Directional_miami", null, Vector3.zero);
		Put("FPSCounter", null, Vector3.zero, typeof(FPSCounter));
		Put("PowerUpTimer", null, Vector3.zero, typeof(GUITexture), typeof(PowerUpTimer)).guiTexture.enabled = false;
		var pt = Put("PoliceTrigger", null, Vector3.zero, typeof(BoxCollider), typeof(Rigidbody), typeof(AudioSource), typeof(PoliceTrigger));
		// The 8-high box is centred 4 up, so it spans from the trigger's origin up to 8 above it.
		Box(pt, new Vector3(6f, 8f, 6f), true).center = new Vector3(0f, 4f, 0f);
		// The kinematic body lets the trigger collider report contacts without physics moving the
		// object.
		pt.rigidbody.isKinematic = true;
		pt.GetComponent<PoliceTrigger>().player = pt.audio;
		// GameData.Apply runs before the patrol and mission builders, so they see the values set
		// from GameData.txt.
		GameData.Apply(pt.GetComponent<PoliceTrigger>());
		PatrolScene.Build(pt.GetComponent<PoliceTrigger>());
		MissionAssets.Scene(pt.GetComponent<PoliceTrigger>(), GameObject.Find("GeneralStreetNet").GetComponent<StreetSystem>());
	}

	// The body that tilts with the stick: the searchlight below it, the parent of the chosen model, the radar.
	static void Helicopter(Vector3 pos)
	{
		var heli = Put("Helicopter", null, pos, typeof(HeliController), typeof(MiniMap));
		Put("Blob Light Projector", heli.transform, new Vector3(0f, -1f, 0f), typeof(Projector)).transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
		Put("HeliModel", heli.transform, Vector3.zero).tag = "helicopter";
		var map = heli.GetComponent<MiniMap>();
		// The radar starts disabled. The chained assignment below turns on the centre and all four
		// blip channels, each bound to its own tag.
		map.enabled = false;
		map.radarLocation = MiniMap.RadarLocations.Custom;
		map.radarCenterActive = map.radarBlip1Active = map.radarBlip2Active = map.radarBlip3Active = map.radarBlip4Active = true;
		map.radarCenterTag = "Player";
		map.radarBlip1Tag = "policeCars";
		map.radarBlip2Tag = "missionObj";
		map.radarBlip3Tag = "thievesCars";
		map.radarBlip4Tag = "civilCars";
	}

	// A grid of StreetNodes on the ground, each linked to the nodes beside it; a crossing in the middle.
	static void StreetNet()
	{
		var net = Put("GeneralStreetNet", null, Vector3.zero, typeof(StreetSystem), typeof(ShadersManager));
		var parts = new[] { Put("StreetsNet01", net.transform, Vector3.zero, typeof(StreetsNet)), Put("StreetsNet02", net.transform, Vector3.zero, typeof(StreetsNet)) };
		var nodes = new GameObject[Cols, Rows];
		for (int j = 0; j < Rows; j++)
			for (int i = 0; i < Cols; i++)
				nodes[i, j] = Put("Node" + i + "_" + j, parts[j * 2 / Rows].transform, new Vector3((i - (Cols - 1) / 2f) * Spacing, 0f, (j - (Rows - 1) / 2f) * Spacing), typeof(MeshRenderer), typeof(StreetNode));
		for (int j = 0; j < Rows; j++)
			for (int i = 0; i < Cols; i++)
			{
				var links = new List<GameObject>();
				if (i > 0) links.Add(nodes[i - 1, j]);
				if (i < Cols - 1) links.Add(nodes[i + 1, j]);
				if (j > 0) links.Add(nodes[i, j - 1]);
				if (j < Rows - 1) links.Add(nodes[i, j + 1]);
				// Links go left, right, back and forward where they exist, so corner nodes get 2
				// neighbours, edge nodes 3 and inner nodes 4.
				nodes[i, j].GetComponent<StreetNode>().neighboursObj = links.ToArray();
			}
		// Police start at the four corner nodes.
		net.GetComponent<StreetSystem>().policeStartPoints.AddRange(new[] { nodes[0, 0], nodes[Cols - 1, 0], nodes[0, Rows - 1], nodes[Cols - 1, Rows - 1] });
		// With an even count no node sits at the origin: nodes[4,4] is at (20, 0, 20), because (4
		// - 3.5) * 40 = 20.
		var centre = nodes[Cols / 2, Rows / 2].transform.position;
		var crossing = Put("Crossing01", Put("Crossroads", null, Vector3.zero).transform, centre, typeof(SyncCrossTrigger));
		for (int k = 1; k <= 2; k++)
		{
			// Trigger 1 sits 6 west of the crossing and trigger 2 sits 6 south; their ids follow
			// k.
			var t = Put("CrossTrigger" + k, crossing.transform, k == 1 ? new Vector3(-6f, 0f, 0f) : new Vector3(0f, 0f, -6f), typeof(BoxCollider), typeof(CrossTrigger));
			Box(t, new Vector3(4f, 4f, 4f), true);
			t.GetComponent<CrossTrigger>().id = k;
		}
	}

	// The helicopter picker: three slots, the camera target while picking and the four models.
	static void Picker()
	{
		Put("heliPickScreen", null, Vector3.zero, typeof(HeliPick));
		Put("heliPickCameraTarget", null, new Vector3(0f, 60f, 0f));
		// PickPos01 to PickPos03 sit at x -20, 0 and 20, at height 60 above the origin like the
		// camera target.
		for (int k = 1; k <= 3; k++) Put("PickPos0" + k, null, new Vector3(20f * (k - 2), 60f, 0f));
		// Models heli_00 to heli_03 stand 20 apart along x at z 200, each tagged "helicopters".
		for (int k = 0; k < 4; k++) Put("heli_0" + k, null, new Vector3(20f * k, 60f, 200f), typeof(MeshRenderer)).tag = "helicopters";
	}

	// Bonus pick-ups with their luck machine, and the crash-point gem with its tap area.
	static void Bonuses()
	{
		Put("Luck", null, Vector3.zero, typeof(LuckMachine));
		Put("bonus_lotto", null, Vector3.zero, typeof(MeshRenderer));
		Put("bonus_lotto_2", null, Vector3.zero, typeof(MeshRenderer));
		Put("BonusCamera", null, Vector3.zero, typeof(Camera)).camera.enabled = false;
		var node = Put("BonusNode", null, Vector3.zero, typeof(BonusNode)).GetComponent<BonusNode>();
		foreach (var p in new[] { new Vector3(20f, 10f, 60f), new Vector3(-60f, 10f, -20f), new Vector3(100f, 10f, 100f) })
		{
			var b = Put("Bonus", node.transform, p, typeof(MeshRenderer), typeof(ParticleSystem), typeof(SphereCollider), typeof(Animation), typeof(Bonus));
			b.collider.isTrigger = true;
			((SphereCollider)b.collider).radius = 3f;
			node.bonusObj.Add(b);
		}
		Put("PickUpPoints", null, Vector3.zero, typeof(GUITexture), typeof(GuiButton)).guiTexture.enabled = false;
		// The gem starts 50 below the ground with its collider off.
		Put("crash_points", null, new Vector3(0f, -50f, 0f), typeof(ParticleSystem), typeof(Animation), typeof(Rigidbody), typeof(BoxCollider), typeof(MeshRenderer), typeof(CrashPoints)).collider.enabled = false;
	}
}
