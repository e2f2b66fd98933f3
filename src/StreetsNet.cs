using System.Collections.Generic;
using UnityEngine;

// One street net under "GeneralStreetNet": gathers its StreetNodes and gives each node its
// neighbours, in neighboursObj order (the order of the node's Paths).
public class StreetsNet : MonoBehaviour
{
	public List<StreetNode> nodes = new List<StreetNode>();

	void Start()
	{
		nodes = new List<StreetNode>(GetComponentsInChildren<StreetNode>());
		foreach (StreetNode node in nodes)
		{
			node.streetNet = this;
			node.neighbours.Clear();
			if (node.neighboursObj == null)
				continue;
			foreach (GameObject obj in node.neighboursObj)
				node.neighbours.Add(obj);
		}
	}
}
