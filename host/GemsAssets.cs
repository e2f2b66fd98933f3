// The gem races "bonus_modes/bonus_mode_01" .. "_08" (RaceForGems on the root, one gem with a trigger
// sphere, a renderer and RaceForGemsTriggers per child) and the pick-up effect "bonus_particle".
// The gems hang at flying height along paths through the host's city, starting ahead of the helicopter
// (at 0,0 facing +z) on the straights of a flight that a player tilts.
using System.Globalization;
using UnityEngine;

public static class GemsAssets
{
	const float Height = 10f, Reach = 8f;
	// Each path's gems, "x,z" in flying order, one a second at full speed (24 units/s) along the straights of
	// the flight in the comment: seconds ahead at full tilt, R/L a quarter turn (1.5 s at a 0.3 side tilt).
	// From rest the first second takes 1.8 s. They keep clear of the buildings and the bonus pick-ups.
	static readonly string[] Paths =
	{
		"0,24 48,48 72,48 96,48 120,48 144,48", // 1 R 5
		"0,24 -48,48 -72,48 -95,95 -95,119 -95,143", // 1 L 2 R 3
		"0,24 -48,48 -72,48 -96,48 -119,95 -119,119", // 1 L 3 R 2
		"0,24 -48,48 -71,0 -71,-24 -71,-48 -71,-72", // 1 L 1 L 4
		"0,24 48,48 71,95 24,118 0,118 -24,118 -48,118", // 1 R 1 L 1 L 4
		"0,24 -48,48 -72,48 -95,0 -95,-24 -95,-48 -48,-72 -24,-72", // 1 L 2 L 3 L 2
		"0,24 48,48 72,48 96,48 119,0 119,-24 119,-48 72,-72 48,-72", // 1 R 3 R 3 R 2
		"0,24 48,48 71,0 118,-24 142,-24 166,24 166,48", // 1 R 1 R 1 L 2 L 2
	};

	public static void Register()
	{
		for (int k = 0; k < Paths.Length; k++)
		{
			int n = k;
			Assets.Prefab("bonus_modes/bonus_mode_0" + (n + 1), () => Path(n));
		}
		Assets.Prefab("bonus_particle", () => Scenes.Obj("bonus_particle", null, typeof(ParticleSystem)));
	}

	static GameObject Path(int n)
	{
		var root = Scenes.Obj("bonus_mode_0" + (n + 1), null, typeof(RaceForGems));
		var gems = Paths[n].Split(' ');
		for (int i = 0; i < gems.Length; i++)
		{
			var xz = gems[i].Split(',');
			var p = new Vector3(float.Parse(xz[0], CultureInfo.InvariantCulture), Height, float.Parse(xz[1], CultureInfo.InvariantCulture));
			var gem = CityScene.Put("gem" + (i + 1), root.transform, p, typeof(MeshRenderer), typeof(SphereCollider), typeof(RaceForGemsTriggers));
			gem.collider.isTrigger = true;
			((SphereCollider)gem.collider).radius = Reach;
		}
		return root;
	}
}
