using System.Collections.Generic;
using UnityEngine;
using Xunit;

// AStarHelper over a street net joined as the program joins it: a StreetsNet with child
// StreetNodes linked through neighboursObj, started by the engine loop.
[Collection("Engine")]
public class AStarHelperTests
{
	// a-b-c along x (20), a-d-e-c around (40), e-c listed by c alone; f has no links.
	static Dictionary<string, StreetNode> BuildNet()
	{
		GameObject net = new GameObject("TestNet");
		net.AddComponent<StreetsNet>();
		Dictionary<string, GameObject> gos = new Dictionary<string, GameObject>();
		string[] names = { "a", "b", "c", "d", "e", "f" };
		Vector3[] places = { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(20, 0, 0),
			new Vector3(0, 0, 10), new Vector3(0, 0, 20), new Vector3(50, 0, 50) };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject go = new GameObject(names[i]);
			go.transform.parent = net.transform;
			go.transform.position = places[i];
			go.AddComponent<MeshRenderer>();
			// A scene gives every serialized list an empty value, so connections is never null.
			go.AddComponent<StreetNode>().connections = new List<StreetNode>();
			gos[names[i]] = go;
		}
		string[][] links = { new[] { "b", "d" }, new[] { "a", "c" }, new[] { "b", "e" },
			new[] { "a", "e" }, new[] { "d" }, new string[0] };
		for (int i = 0; i < names.Length; i++)
			gos[names[i]].GetComponent<StreetNode>().neighboursObj = System.Array.ConvertAll(links[i], n => gos[n]);
		Engine.Frame(1f / 60f);

		Dictionary<string, StreetNode> nodes = new Dictionary<string, StreetNode>();
		foreach (StreetNode node in net.GetComponent<StreetsNet>().nodes)
			nodes[node.name] = node;
		return nodes;
	}

	[Fact]
	public void FindsShortestPathStartFirst()
	{
		Dictionary<string, StreetNode> n = BuildNet();
		List<StreetNode> path = AStarHelper.Calculate(n["a"], n["c"]);
		Assert.Equal(new[] { "a", "b", "c" }, path.ConvertAll(p => p.name));
		Assert.Equal(new object[] { n["b"].gameObject, n["e"].gameObject }, n["c"].neighbours.ToArray());
		// c, started before e, links back from e as well.
		Assert.Equal(new[] { "e", "c" }, AStarHelper.Calculate(n["e"], n["c"]).ConvertAll(p => p.name));
	}

	[Fact]
	public void NullWhenNoPath()
	{
		Dictionary<string, StreetNode> n = BuildNet();
		Assert.Null(AStarHelper.Calculate(n["a"], n["f"]));
	}

	[Fact]
	public void SingleNodeWhenStartIsGoal()
	{
		Dictionary<string, StreetNode> n = BuildNet();
		Assert.Equal(new[] { n["d"] }, AStarHelper.Calculate(n["d"], n["d"]));
	}
}
