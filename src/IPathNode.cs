using System.Collections.Generic;
using UnityEngine;

// A node AStarHelper can search: its links, its place and whether it is gone.
public interface IPathNode
{
	List<StreetNode> Connections { get; }
	Vector3 Position { get; }
	bool Invalid { get; }
}
