// Stand-in for the Farseer Physics library: controllers for a wavy water surface and its buoyancy and drag.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Controllers;

public abstract class Controller
{
    public bool Enabled = true;
    internal PhysicsSimulator Simulator;

    public abstract void Update(float dt);
}

// Node heights are offsets from Position.Y. The generator sets node 0 and moves by Step every
// tenth of a second; the nodes carry the wave rightward and fade it.
public class WaveController : Controller
{
    private const float GeneratorRate = 10, WaveSpeed = 3, Damping = 0.8f;

    private float[] _heights;
    private float _spacing, _generator, _direction = 1;

    public Vector2 Position { get; set; }
    public float Width { get; set; }
    public float Height { get; set; }
    public int NodeCount { get; set; }
    public float WaveGeneratorMax { get; set; }
    public float WaveGeneratorMin { get; set; }
    public float WaveGeneratorStep { get; set; }

    public void Initialize()
    {
        _heights = new float[NodeCount];
        _spacing = Width / (NodeCount - 1);
    }

    public override void Update(float dt)
    {
        if (!Enabled)
        {
            return;
        }
        _generator += _direction * WaveGeneratorStep * GeneratorRate * dt;
        if (_generator >= WaveGeneratorMax || _generator <= WaveGeneratorMin)
        {
            _direction = _generator >= WaveGeneratorMax ? -1 : 1;
            _generator = Math.Clamp(_generator, WaveGeneratorMin, WaveGeneratorMax);
        }
        float k = Math.Min(1, WaveSpeed * dt / _spacing), keep = 1 - Damping * dt;
        for (int i = _heights.Length - 1; i > 0; i--)
        {
            _heights[i] = (_heights[i] + (_heights[i - 1] - _heights[i]) * k) * keep;
        }
        _heights[0] = _generator;
    }

    public float GetWaveHeight(float x)
    {
        float t = Math.Clamp((x - Position.X) / _spacing, 0, _heights.Length - 1);
        int i = Math.Min((int)t, _heights.Length - 2);
        return Position.Y + _heights[i] + (_heights[i + 1] - _heights[i]) * (t - i);
    }
}

public class FluidDragController : Controller
{
    private readonly WaveController _waveController;
    private readonly List<Geom> _geoms = new();
    private Vector2[] _clip = new Vector2[0];

    public FluidDragController(WaveController waveController)
    {
        _waveController = waveController;
    }

    public float Density { get; set; }
    public float LinearDragCoefficient { get; set; }
    public float RotationalDragCoefficient { get; set; }

    public void AddGeom(Geom geom)
    {
        _geoms.Add(geom);
        _clip = new Vector2[Math.Max(_clip.Length, geom.World.Length * 2)];
    }

    // Clips each polygon to its part below the surface (greater Y), then applies buoyancy at
    // that part's centroid and drag in proportion to its area.
    public override void Update(float dt)
    {
        foreach (Geom geom in _geoms)
        {
            Body body = geom.Body;
            Vector2[] v = geom.World;
            int n = v.Length, count = 0;
            for (int i = 0; i < n && body.IsMoving; i++)
            {
                Vector2 p = v[i], q = v[(i + 1) % n];
                float dp = p.Y - _waveController.GetWaveHeight(p.X), dq = q.Y - _waveController.GetWaveHeight(q.X);
                if (dp > 0)
                {
                    _clip[count++] = p - body.Position;
                }
                if (dp > 0 != dq > 0)
                {
                    _clip[count++] = p + (q - p) * (dp / (dp - dq)) - body.Position;
                }
            }
            float area = 0;
            Vector2 centroid = Vector2.Zero;
            for (int i = 0; i < count; i++)
            {
                float cross = Vector2.Cross(_clip[i], _clip[(i + 1) % count]);
                area += cross;
                centroid += (_clip[i] + _clip[(i + 1) % count]) * cross;
            }
            if (area != 0)
            {
                Vector2 buoyancy = Simulator.Gravity * (-Density * Math.Abs(area) / 2);
                body.ApplyForce(buoyancy - body.LinearVelocity * (LinearDragCoefficient * Math.Abs(area) / 2));
                body.ApplyTorque(Vector2.Cross(centroid / (3 * area), buoyancy) - RotationalDragCoefficient * Math.Abs(area) / 2 * body.AngularVelocity);
            }
        }
    }
}
