/*
 * Graph vertices and directed weighted edges; an Edge stores only its end node, so a two-way link
 * needs an edge in each node's list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Node
{
    public Node(Vector2 position)
    {
        this.position = position;
        this.edges = new List<Edge>();
    }

    public Node(Vector2 position, List<Edge> edges)
    {
        this.position = position;
        this.edges = edges;
    }

    public List<Edge> edges { get; set; }
    public Vector2 position { get; private set; }
}

[System.Serializable]
public class Edge
{
    /// <summary>
    /// The pathfinder adds cost as-is to its running distances.
    /// </summary>
    public Edge(Node endNode, float cost) {
        this.endNode = endNode;
        this.cost = cost;
    }

    public Node endNode {get; private set;}
    public float cost {get; private set;}
}
