/*
 * Marks one node of the street graph and the directed car paths leaving it. In Start, each node
 * links itself both ways to its listed neighbours and to an optional node in another street
 * system. On NY_01 it also links to tagged nodes within 7.5 units at exactly the same height.
 * Because links are added from both ends, connections can hold the same node more than once. For
 * every outgoing path, checkCarsVelocity passes speeds down to the cars behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


[Serializable()]
public class StreetNode : MonoBehaviour, IPathNode
{
	
	public StreetsNet streetNet;
	
	public ArrayList neighbours = new ArrayList();
	public GameObject[] neighboursObj;
	
	private int carsNum;
	public GameObject anotherStreetSystem;
	
	public ArrayList additionalNegbours = new ArrayList();

    public bool Invalid
    {
        get 
        {
            // This uses Unity's overloaded equality, so it turns true once the component has been
            // destroyed, not only for a real null.
            return this == null;
        }
    }

    public List<StreetNode> Connections
    {
        get
        {
            return connections;
        }
    }

    public Vector3 Position
    {
        get
        { 
            return this.transform.position;
        }
    }

	
	public void addNode(GameObject obj)
	{
		additionalNegbours.Add(obj);
	}
	
	[ExecuteInEditMode]
	void OnDrawGizmos()
	{
		if(neighboursObj != null)
		{
		for(int i = 0; i < neighboursObj.Length; i++)
		{
			float dist = (transform.position - neighboursObj[i].transform.position).magnitude;
			dist *= 2f;
			// The red part grows with the line's length: a neighbour 0.25 units away gives 0.5, so
			// longer lines look more yellow.
			Gizmos.color = new Color(dist, 1f, 0f, 1f);
			Gizmos.DrawLine(transform.position, neighboursObj[i].transform.position);
		}	
		} 
		if(anotherStreetSystem != null)
		{
			float dist = (transform.position - anotherStreetSystem.transform.position).magnitude;
			dist *= 2f;
			Gizmos.color = new Color(dist, 0f, 0f, 1f);
			Gizmos.DrawLine(transform.position, anotherStreetSystem.transform.position);
		}
	}
   	
	public List<StreetNode> connections;
	
	
	void Start () 
	{
		tag = "StreetNode";
		// Each node adds itself to its neighbours' lists here, so a neighbour whose Start runs
		// later keeps the links already added to its list.
		if (connections == null) connections = new List<StreetNode>();
	
		foreach (GameObject obj in neighboursObj)
		{
			StreetNode oneConn = (StreetNode) obj.GetComponent("StreetNode");
			connections.Add(oneConn);
			oneConn.connections.Add(this);
			
			CarPath p = new CarPath();
			p.prevNode = this;
			p.nextNode = (StreetNode)obj.GetComponent("StreetNode");
			p.cars = new List<CarController>();
			Paths.Add(p);
		}
		
		
		if(anotherStreetSystem != null && (StreetNode)anotherStreetSystem.GetComponent("StreetNode") != null)
		{
			connections.Add((StreetNode)anotherStreetSystem.GetComponent("StreetNode"));
			((StreetNode)anotherStreetSystem.GetComponent("StreetNode")).connections.Add(this);
		}
		
		// Only objects already tagged are found. A node whose tag is set by its own Start later
		// will link to this one when that Start runs.
		GameObject[] roads = GameObject.FindGameObjectsWithTag("StreetNode");
		
		int proximityLinks = 0;
		foreach (GameObject obj in roads) 
		{
			
			if(Vector3.Distance(gameObject.transform.position, obj.transform.position) < 7.5f)
			{
				if(!gameObject.Equals(obj))
				{
					if(gameObject.transform.position.y == obj.transform.position.y && Application.loadedLevelName == "NY_01") 
					{
	
						connections.Add((StreetNode)obj.GetComponent("StreetNode"));
						((StreetNode)obj.GetComponent("StreetNode")).connections.Add(this);
						proximityLinks++;
					}
				}
			}
		}
		
		checkTime = Time.realtimeSinceStartup;
		if(crossTriggerObj != null)
		{
			crossTrigger = (CrossTrigger)crossTriggerObj.GetComponent("CrossTrigger");
		}
		
		((MeshRenderer)GetComponent("MeshRenderer")).enabled = true;
		
	}
	
	public bool  properDist()
	{
		// True only when the object named "Helicopter" is more than 75 units away.
		if(Vector3.Distance(GameObject.Find("Helicopter").transform.position, gameObject.transform.position) > 75)
			return true;
		return false;
	}
	
	public float checkTime;
	
	public GameObject crossTriggerObj;
	public CrossTrigger crossTrigger;
	
	
	
	public List<CarPath> Paths = new List<CarPath>();
	
	public void checkCarsVelocity()
	{
		foreach(CarPath p in Paths)
		{
			if(p.cars.Count == 0)
				continue;
			
			// A stopped first car gets a new random speed, so a path never stays blocked from its
			// front.
			if(p.cars[0].currentVelocity == 0f)
			{
				p.cars[0].currentVelocity = UnityEngine.Random.Range(p.cars[0].minVelocity, p.cars[0].maxVelocity);
			}
			
			for (int i = 0; i < p.cars.Count - 1; i++)
			{
				float dist = Vector3.Distance(p.cars[i].transform.position, p.cars[i+1].transform.position);
				// Speeds pass down the list in order. If cars[0] runs at 10, cars[1] is 3 units
				// behind it and cars[2] is 3.5 units behind cars[1], both followers end up at 10.
				if(dist < 4f)
				{
					p.cars[i+1].currentVelocity = p.cars[i].currentVelocity;
				}
			}
		}
	}
	
}

/// <summary>
/// A directed edge between two nodes. The order of cars is treated as queue order, with index 0 as
/// the front car.
/// </summary>
public class CarPath
{
	public StreetNode prevNode;
	public StreetNode nextNode;
	
	public List<CarController> cars;
}
