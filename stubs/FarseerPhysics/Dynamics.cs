// Stand-in for the Farseer Physics library: rigid bodies.
using System;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics;

public class Body
{
    internal Vector2 Force;
    internal float Torque;

    public Vector2 Position { get; set; }
    public float Rotation { get; set; }
    public Vector2 LinearVelocity { get; set; }
    public float AngularVelocity { get; set; }
    public bool IsStatic { get; set; }
    public bool Enabled { get; set; } = true;
    public float Mass { get; set; }
    public float MomentOfInertia { get; set; }

    internal bool IsMoving => Enabled && !IsStatic;
    internal float InverseMass => IsStatic ? 0 : 1 / Mass;
    internal float InverseInertia => IsStatic ? 0 : 1 / MomentOfInertia;

    public void ApplyForce(Vector2 force) => Force += force;

    public void ApplyTorque(float torque) => Torque += torque;

    public Vector2 GetWorldPosition(Vector2 localPosition)
    {
        return Position + localPosition.Rotate((float)Math.Cos(Rotation), (float)Math.Sin(Rotation));
    }
}
