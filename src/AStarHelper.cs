using System.Collections.Generic;
using UnityEngine;

// A* over StreetNode connections with straight-line distances.
public static class AStarHelper
{
	public static bool Invalid(StreetNode node)
	{
		return node == null || node.Invalid;
	}

	// The path from start to goal, both included and start first; [start] when start is goal;
	// null when goal cannot be reached. Invalid nodes are skipped.
	public static List<StreetNode> Calculate(StreetNode start, StreetNode goal)
	{
		if (Invalid(start) || Invalid(goal))
			return null;

		Dictionary<StreetNode, float> cost = new Dictionary<StreetNode, float>();
		Dictionary<StreetNode, StreetNode> cameFrom = new Dictionary<StreetNode, StreetNode>();
		HashSet<StreetNode> closed = new HashSet<StreetNode>();
		PriorityQueue<StreetNode, float> open = new PriorityQueue<StreetNode, float>();
		cost[start] = 0f;
		open.Enqueue(start, Vector3.Distance(start.Position, goal.Position));

		while (open.Count > 0)
		{
			StreetNode node = open.Dequeue();
			if (node == goal)
			{
				List<StreetNode> path = new List<StreetNode>();
				for (StreetNode n = goal; n != start; n = cameFrom[n])
					path.Add(n);
				path.Add(start);
				path.Reverse();
				return path;
			}
			if (!closed.Add(node) || node.Connections == null)
				continue;

			foreach (StreetNode next in node.Connections)
			{
				if (Invalid(next) || closed.Contains(next))
					continue;
				float g = cost[node] + Vector3.Distance(node.Position, next.Position);
				float old;
				if (cost.TryGetValue(next, out old) && old <= g)
					continue;
				cost[next] = g;
				cameFrom[next] = node;
				open.Enqueue(next, g + Vector3.Distance(next.Position, goal.Position));
			}
		}
		return null;
	}
}
