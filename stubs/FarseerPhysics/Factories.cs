// Stand-in for the Farseer Physics library: factories for circle and rectangle bodies and geoms.
using System;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Factories;

public static class BodyFactory
{
    public static Body CreateCircleBody(PhysicsSimulator physicsSimulator, float radius, float mass)
    {
        return Add(physicsSimulator, mass, mass * radius * radius / 2);
    }

    public static Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
    {
        return Add(physicsSimulator, mass, mass * (width * width + height * height) / 12);
    }

    private static Body Add(PhysicsSimulator physicsSimulator, float mass, float inertia)
    {
        Body body = new Body { Mass = mass, MomentOfInertia = inertia };
        physicsSimulator.Add(body);
        return body;
    }
}

public static class GeomFactory
{
    // The bottom of an unrotated circle is the middle of an edge, so it rests flat.
    public static Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges)
    {
        Vector2[] v = new Vector2[numberOfEdges];
        for (int i = 0; i < numberOfEdges; i++)
        {
            double a = Math.PI * ((2 * i + 1.0) / numberOfEdges + 0.5);
            v[i] = new Vector2((float)Math.Cos(a), (float)Math.Sin(a)) * radius;
        }
        return Add(physicsSimulator, new Geom(body, v));
    }

    public static Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height)
    {
        float x = width / 2, y = height / 2;
        return Add(physicsSimulator, new Geom(body, new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }));
    }

    private static Geom Add(PhysicsSimulator physicsSimulator, Geom geom)
    {
        physicsSimulator.Add(geom);
        return geom;
    }
}
