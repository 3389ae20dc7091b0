/*
 * CircleModelDef holds a circle's radius, position and mass, and Initialize builds a body and a
 * circle geometry from them in the given simulator. Body and Geom are null before that call.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace DRAREBEX.FGEngine.Models
{
    public class CircleModelDef
    {
        public float Radius { get; set; }
        public Vector2 Position { get; set; }
        public float Mass { get; set; }
    }

    public class CircleModel
    {
        private readonly CircleModelDef _def;

        public CircleModel(CircleModelDef def)
        {
            _def = def;
        }

        public Body Body { get; private set; }
        public Geom Geom { get; private set; }

        public void Initialize(PhysicsSimulator physicsSimulator)
        {
            Body = BodyFactory.CreateCircleBody(physicsSimulator, _def.Radius, _def.Mass);
            Body.Position = _def.Position;
            // Every circle gets 24 edges whatever its radius, so a larger circle has longer edges.
            Geom = GeomFactory.CreateCircleGeom(physicsSimulator, Body, _def.Radius, 24);
        }
    }
}
