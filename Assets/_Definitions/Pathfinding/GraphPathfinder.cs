/*
 * Finds a route between two positions by snapping each to its nearest node and running a
 * best-first search from start node to end node. The result holds node positions only, start node
 * first; the given start and end positions themselves are not included.
 */
using System.Collections.Generic;
using UnityEngine;


public class GraphPathfinder
{
    private NodeList nodes;

    public GraphPathfinder(List<Node> nodes)
    {
        this.nodes = new NodeList();
        this.nodes.AddRange(nodes);
    }

    public List<Vector2> GetPath(Vector2 start, Vector2 end)
    {
        Node startNode = FindNearestNode(start);
        Node endNode = FindNearestNode(end);

        return DerpStar(startNode, endNode);
    }

    private List<Vector2> DerpStar(Node startNode, Node endNode)
    {
        var distances = new Dictionary<Node, float>(nodes.Count);

        var parent = new Dictionary<Node, Node>(nodes.Count);

        foreach (var node in nodes)
        {
            parent[node] = null;
            distances[node] = float.PositiveInfinity;
        }

        var problems = new List<Node>();
        var done = new List<Node>();

        problems.Add(startNode);
        distances[startNode] = 0;

        while (problems.Count > 0)
        {
            // Select nearest node
            Node current = null;
            float min = float.PositiveInfinity;

            // Picks the open node with the smallest known distance plus straight-line distance to
            // the end node.
            foreach (var node in problems)
            {
                float guess = Vector2.Distance(endNode.position, node.position);

                if (distances[node] + guess < min)
                {
                    min = distances[node] + guess;
                    current = node;
                }
            }

            // The search stops as soon as the end node is picked; if start and end are the same
            // node this happens on the first pass.
            if (current == endNode)
            {
                break;
            }

            // Update nodes
            problems.Remove(current);
            done.Add(current);

            foreach(Edge edge in current.edges)
            { 
                if(done.Contains(edge.endNode))
                {
                    // We've done this one
                    continue;
                }

                if (!problems.Contains(edge.endNode))
                {
                    problems.Add(edge.endNode);
                }

                // Example: reaching C at 5 directly from A, then at 1 + 1 = 2 through B, replaces
                // its distance with 2 and its parent with B.
                var newDistance = distances[current] + edge.cost;
                if (newDistance < distances[edge.endNode])
                {
                    distances[edge.endNode] = newDistance;
                    parent[edge.endNode] = current;
                }
            }
        }

        var path = new List<Vector2>();
        {
            Node current = endNode;

            // Walks parents back from the end node; if the end was never reached its parent is
            // null and the path holds only the end position.
            while (current != startNode && parent[current] != null)
            {
                path.Add(current.position);
                current = parent[current];
            }

            path.Add(current.position);

            path.Reverse();
            return path;
        }
    }

    private Node FindNearestNode(Vector2 position)
    {
        // The node list must not be empty, since the first node seeds the result; ties keep the
        // earlier node.
        Node result = nodes[0];
        float distance = float.MaxValue;
        
        foreach (var node in nodes) 
        {
            float newDistance = Vector2.Distance(position, node.position);

            if (distance > newDistance)
            {
                result = node;
                distance = newDistance;
            }
        }

        return result;
    }

    class NodeList : List<Node> {}
}
