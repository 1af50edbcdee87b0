/*
 * A navigable area made of graph nodes plus the bounding polygon, with helpers that clamp points
 * into it; GraphProvider is the component type that hands one out.
 */
using System.Collections.Generic;
using UnityEngine;

public class Graph
{
    public Graph(List<Node> nodes, Polygon polygon)
    {
        this.nodes = nodes;
        this.polygon = polygon;
    }

    public List<Node> nodes { get; private set; }
    public Polygon polygon { get; private set; }

    public Vector2 EnsurePointInsideGraph(Vector2 point, float offset)
    {
        if (polygon.PointInside(point))
        {
            return point;
        }

        return polygon.PointOnEdgeClosest(point, offset);
    }

    /// <summary>
    /// Unlike EnsurePointInsideGraph, this always projects onto the edge, even for points already
    /// inside.
    /// </summary>
    public Vector2 EnsureEdgePointInside(Vector2 point, float offset)
    {
        return polygon.PointOnEdgeClosest(point, offset);
    }

    public bool LineInsideGraph(Vector2 start, Vector2 end)
    {
        return polygon.LineInside(start, end);
    }
}

public abstract class GraphProvider : MonoBehaviour
{
    public abstract Graph GetGraph();
}
