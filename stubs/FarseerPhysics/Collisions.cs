// Stand-in for the Farseer Physics library: polygon geometries, bounding boxes and contacts.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Collisions;

public class Geom
{
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    public CollisionEventHandler OnCollision;

    private readonly Vector2[] _local, _localNormals;
    internal readonly Vector2[] World, Normals;

    // Vertices run so that the outward normal of edge a->b is (e.Y, -e.X).
    internal Geom(Body body, Vector2[] local)
    {
        Body = body;
        _local = local;
        int n = local.Length;
        _localNormals = new Vector2[n];
        for (int i = 0; i < n; i++)
        {
            Vector2 e = local[(i + 1) % n] - local[i];
            _localNormals[i] = new Vector2(e.Y, -e.X) / e.Length();
        }
        World = new Vector2[n];
        Normals = new Vector2[n];
        Update();
    }

    public Body Body { get; private set; }
    public object Tag { get; set; }
    public AABB AABB { get; } = new AABB();

    internal void Update()
    {
        float cos = (float)Math.Cos(Body.Rotation), sin = (float)Math.Sin(Body.Rotation);
        AABB.Min = new Vector2(float.MaxValue, float.MaxValue);
        AABB.Max = -AABB.Min;
        for (int i = 0; i < World.Length; i++)
        {
            Vector2 v = World[i] = Body.Position + _local[i].Rotate(cos, sin);
            Normals[i] = _localNormals[i].Rotate(cos, sin);
            AABB.Min = new Vector2(Math.Min(AABB.Min.X, v.X), Math.Min(AABB.Min.Y, v.Y));
            AABB.Max = new Vector2(Math.Max(AABB.Max.X, v.X), Math.Max(AABB.Max.Y, v.Y));
        }
    }

    // Adds a contact for each vertex inside the other polygon, at its shallowest edge; sign
    // turns that edge's normal so it points from the pair's first geom to its second.
    internal void FindContacts(Geom other, float sign, ref ContactList list)
    {
        foreach (Vector2 v in World)
        {
            float best = other.AABB.Contains(v) ? float.MaxValue : 0;
            int edge = 0;
            for (int k = 0; k < other.World.Length && best > 0; k++)
            {
                float depth = Vector2.Dot(other.World[k] - v, other.Normals[k]);
                if (depth < best)
                {
                    best = depth;
                    edge = k;
                }
            }
            if (best > 0)
            {
                list ??= new ContactList();
                list.Add(new Contact { Position = v, Normal = other.Normals[edge] * sign, Separation = -best });
            }
        }
    }
}

public class AABB
{
    public Vector2 Min, Max;

    internal bool Contains(Vector2 p) => p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y;

    internal bool Intersects(AABB o) => Min.X <= o.Max.X && o.Min.X <= Max.X && Min.Y <= o.Max.Y && o.Min.Y <= Max.Y;
}

public class ContactList : List<Contact>
{
}

public class Contact
{
    public Vector2 Position, Normal;
    public float Separation;
    internal Vector2 RA, RB;
    internal float MassNormal, MassTangent, ImpulseNormal, ImpulseTangent;
}
