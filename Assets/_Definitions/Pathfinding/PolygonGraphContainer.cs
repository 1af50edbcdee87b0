using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a walkable-area graph from the first path of the attached PolygonCollider2D: each vertex,
/// offset by the object's x and y, becomes a node linked to its two neighbours around the loop, and
/// the same loop becomes the bounding polygon with no holes. The graph is rebuilt on Awake and
/// again whenever gizmos are drawn in the editor, with AlwaysVisible choosing between drawing
/// always and only when selected.
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
public class PolygonGraphContainer : GraphProvider
{
    public enum FloorTexture {Default,Stone,Wood,Carpet,Mud}

	public Graph graph;
    public Color GraphColour = new Color(1, 1, 1, 1);
    public bool AlwaysVisible;
    public FloorTexture floorTexture;

    public override Graph GetGraph()
    {
        return graph;
    }

    void Awake()
    {
        RebuildGraph();
        // Pushes the object to z = 1000 after the graph is built; the nodes use only x and y, so
        // this does not move them.
        transform.position = new Vector3(transform.position.x, transform.position.y, 1000f);
    }

    void OnDrawGizmosSelected()
    {
        if (AlwaysVisible != true)
        {
            // Rebuilding before each draw shows collider edits without entering play mode.
            RebuildGraph();
            foreach (var node in graph.nodes)
            {
                if (node.edges != null)
                {
                    Gizmos.color = GraphColour;
                    foreach (var edge in node.edges)
                    {
                        Gizmos.DrawLine(node.position, edge.endNode.position);
                    }
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        if (AlwaysVisible == true)
        {
            RebuildGraph();
            foreach (var node in graph.nodes)
            {
                if (node.edges != null)
                {
                    Gizmos.color = GraphColour;
                    foreach (var edge in node.edges)
                    {
                        Gizmos.DrawLine(node.position, edge.endNode.position);
                    }
                }
            }
        }
    }

    void RebuildGraph()
    {
        var polygonCollider2D = GetComponent<PolygonCollider2D>();
        var nodes = new List<Node>();

        var colliderPosition = new Vector2(transform.position.x, transform.position.y);

        // Get the nodes
        var path = polygonCollider2D.GetPath(0);
        // Collider points are relative to the object; adding its position turns (1, 0) on an
        // object at (4, 2) into (5, 2).
        for (int i = 0; i < path.Length; i++)
        {
            path[i] += colliderPosition;
        }

        foreach (var position in path)
        {
            nodes.Add(new Node(position));
        }

        // Build the (bidirectional) edges
        var edges = new List<Edge>();
        // The first and last nodes are wired by hand to close the loop; this needs at least two
        // collider points.
        edges.Add(new Edge(nodes[1], Vector2.Distance(nodes[1].position, nodes[0].position)));
        edges.Add(new Edge(nodes.GetLast(), Vector2.Distance(nodes.GetLast().position, nodes[0].position)));
        nodes[0].edges = edges;

        edges = new List<Edge>();
        edges.Add(new Edge(nodes[0], Vector2.Distance(nodes[0].position, nodes.GetLast().position)));
        edges.Add(new Edge(nodes[nodes.Count - 2], Vector2.Distance(nodes[nodes.Count - 2].position, nodes.GetLast().position)));
        nodes.GetLast().edges = edges;

        // Each inner node links to the previous and next node, with the straight-line distance as
        // cost.
        for (int i = 1; i < nodes.Count - 1; i++)
        {
            edges = new List<Edge>();

            edges.Add(new Edge(nodes[i - 1], Vector2.Distance(nodes[i].position, nodes[i - 1].position)));
            edges.Add(new Edge(nodes[i + 1], Vector2.Distance(nodes[i].position, nodes[i + 1].position)));
            nodes[i].edges = edges;
        }

        var edgeLoop = new List<Vector2>();
        edgeLoop.AddRange(path);

        var holes = new List<List<Vector2>>();

        graph = new Graph(nodes, new Polygon(edgeLoop, holes));
    }
}
