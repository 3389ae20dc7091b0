/*
 * BoxModelDef holds a rectangle's size, position and mass, and Initialize turns them into a body
 * and a rectangle geometry in the given simulator. Body and Geom stay null until Initialize runs.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace DRAREBEX.FGEngine.Models
{
    public class BoxModelDef
    {
        public float Width { get; set; }
        public float Height { get; set; }
        public Vector2 Position { get; set; }
        public float Mass { get; set; }
    }

    public class BoxModel
    {
        private readonly BoxModelDef _def;

        public BoxModel(BoxModelDef def)
        {
            _def = def;
        }

        public Body Body { get; private set; }
        public Geom Geom { get; private set; }

        public void Initialize(PhysicsSimulator physicsSimulator)
        {
            Body = BodyFactory.CreateRectangleBody(physicsSimulator, _def.Width, _def.Height, _def.Mass);
            Body.Position = _def.Position;
            // The geometry gets the same width and height as the body, so the collision shape
            // matches the size the body was created with.
            Geom = GeomFactory.CreateRectangleGeom(physicsSimulator, Body, _def.Width, _def.Height);
        }
    }
}
