// Stand-in for the Farseer Physics library: the simulator that steps bodies, controllers and contacts.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics;

public class PhysicsSimulator : IDisposable
{
    private const int Iterations = 8;
    private const float Friction = 0.8f, CorrectionFactor = 0.5f;

    private readonly List<Body> _bodies = new();
    private readonly List<Controller> _controllers = new();
    private readonly List<(Body, Body, ContactList)> _pairs = new();

    public PhysicsSimulator(Vector2 gravity)
    {
        Gravity = gravity;
    }

    public Vector2 Gravity { get; set; }
    public float AllowedPenetration { get; set; } = 0.05f;
    public List<Geom> GeomList { get; } = new();

    public void Add(Body body) => _bodies.Add(body);

    public void Add(Geom geom) => GeomList.Add(geom);

    public void Add(Controller controller)
    {
        controller.Simulator = this;
        _controllers.Add(controller);
    }

    public void Update(float dt)
    {
        foreach (Controller controller in _controllers)
        {
            if (controller.Enabled)
            {
                controller.Update(dt);
            }
        }
        foreach (Body b in _bodies)
        {
            if (b.IsMoving)
            {
                b.LinearVelocity += (Gravity + b.Force / b.Mass) * dt;
                b.AngularVelocity += b.Torque / b.MomentOfInertia * dt;
            }
        }
        Collide();
        for (int i = 0; i < Iterations; i++)
        {
            foreach (var (a, b, contacts) in _pairs)
            {
                foreach (Contact c in contacts)
                {
                    Solve(a, b, c);
                }
            }
        }
        foreach (Body b in _bodies)
        {
            if (b.IsMoving)
            {
                b.Position += b.LinearVelocity * dt;
                b.Rotation += b.AngularVelocity * dt;
            }
            b.Force = Vector2.Zero;
            b.Torque = 0;
        }
        CorrectPositions();
        foreach (Geom g in GeomList)
        {
            g.Update();
        }
    }

    public void Dispose()
    {
        _bodies.Clear();
        GeomList.Clear();
        _controllers.Clear();
        _pairs.Clear();
    }

    private void Collide()
    {
        _pairs.Clear();
        for (int i = 0; i < GeomList.Count; i++)
        {
            for (int j = i + 1; j < GeomList.Count; j++)
            {
                Geom g1 = GeomList[i], g2 = GeomList[j];
                Body a = g1.Body, b = g2.Body;
                if (a == b || !a.Enabled || !b.Enabled || a.IsStatic && b.IsStatic || !g1.AABB.Intersects(g2.AABB))
                {
                    continue;
                }
                ContactList contacts = null;
                g1.FindContacts(g2, -1, ref contacts);
                g2.FindContacts(g1, 1, ref contacts);
                // Both handlers always run; either one can cancel the response.
                if (contacts != null && (g1.OnCollision?.Invoke(g1, g2, contacts) ?? true) & (g2.OnCollision?.Invoke(g2, g1, contacts) ?? true))
                {
                    foreach (Contact c in contacts)
                    {
                        c.RA = c.Position - a.Position;
                        c.RB = c.Position - b.Position;
                        c.MassNormal = EffectiveMass(a, b, c, c.Normal);
                        c.MassTangent = EffectiveMass(a, b, c, Tangent(c));
                    }
                    _pairs.Add((a, b, contacts));
                }
            }
        }
    }

    private static Vector2 Tangent(Contact c) => new Vector2(-c.Normal.Y, c.Normal.X);

    private static float EffectiveMass(Body a, Body b, Contact c, Vector2 d)
    {
        float ra = Vector2.Cross(c.RA, d), rb = Vector2.Cross(c.RB, d);
        return 1 / (a.InverseMass + b.InverseMass + a.InverseInertia * ra * ra + b.InverseInertia * rb * rb);
    }

    // Sequential impulses without bounce; friction is limited by the normal impulse.
    private static void Solve(Body a, Body b, Contact c)
    {
        float pn = Math.Max(c.ImpulseNormal - Vector2.Dot(RelativeVelocity(a, b, c), c.Normal) * c.MassNormal, 0);
        Apply(a, b, c, c.Normal * (pn - c.ImpulseNormal));
        c.ImpulseNormal = pn;
        Vector2 t = Tangent(c);
        float pt = Math.Clamp(c.ImpulseTangent - Vector2.Dot(RelativeVelocity(a, b, c), t) * c.MassTangent, -Friction * pn, Friction * pn);
        Apply(a, b, c, t * (pt - c.ImpulseTangent));
        c.ImpulseTangent = pt;
    }

    private static Vector2 RelativeVelocity(Body a, Body b, Contact c)
    {
        return b.LinearVelocity + Vector2.Cross(b.AngularVelocity, c.RB) - a.LinearVelocity - Vector2.Cross(a.AngularVelocity, c.RA);
    }

    private static void Apply(Body a, Body b, Contact c, Vector2 impulse)
    {
        a.LinearVelocity -= impulse * a.InverseMass;
        a.AngularVelocity -= Vector2.Cross(c.RA, impulse) * a.InverseInertia;
        b.LinearVelocity += impulse * b.InverseMass;
        b.AngularVelocity += Vector2.Cross(c.RB, impulse) * b.InverseInertia;
    }

    // Moves each pair apart along its deepest contact by part of the depth beyond a quarter of
    // AllowedPenetration, so a resting body sinks in only a little.
    private void CorrectPositions()
    {
        foreach (var (a, b, contacts) in _pairs)
        {
            Contact deepest = contacts[0];
            foreach (Contact c in contacts)
            {
                deepest = c.Separation < deepest.Separation ? c : deepest;
            }
            float depth = -deepest.Separation - AllowedPenetration / 4;
            if (depth > 0)
            {
                Vector2 d = deepest.Normal * (CorrectionFactor * depth / (a.InverseMass + b.InverseMass));
                a.Position -= d * a.InverseMass;
                b.Position += d * b.InverseMass;
            }
        }
    }
}
