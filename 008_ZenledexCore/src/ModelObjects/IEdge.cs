/*
 * Edge of a body, with its two vertices, its end points and its pair of adjacent faces.
 * EvaluatePoint and EvaluateTangent take a parameter u, whose range GetUBounds reports.
 */
using Zenledex.Core.Numerics;
using System;

namespace Zenledex.Core.ModelObjects
{
    public interface IEdge : IAttributeRef
    {
        ValueTuple<IVertex, IVertex> GetVertices();
        ValueTuple<Point, Point> GetPoints();
        ValueTuple<double, double> GetUBounds();
        Point EvaluatePoint(double u);
        Vector EvaluateTangent(double u);
        IBody GetBody();
        ValueTuple<IFace, IFace> GetAdjacentFaces();
    }
}
