/*
 * Encloses a rectangle of the given width and height, centred on a point, with four static
 * rectangular bodies placed against its outside. Initialize adds them to the simulator and keeps
 * no reference to them.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace DRAREBEX.FGEngine.Models
{
    public class CollisionBorderModel
    {
        private readonly float _width;
        private readonly float _height;
        private readonly float _borderWidth;
        private readonly Vector2 _center;

        public CollisionBorderModel(float width, float height, float borderWidth, Vector2 center)
        {
            _width = width;
            _height = height;
            _borderWidth = borderWidth;
            _center = center;
        }

        public void Initialize(PhysicsSimulator physicsSimulator)
        {
            // Each wall lies just outside the view; the side walls also cover the corners.
            float x = (_width + _borderWidth) / 2, y = (_height + _borderWidth) / 2;
            // For a 20 x 15 area with borders of 1, the side walls sit at x = ±10.5 and are 17
            // tall, and the top and bottom walls sit at y = ±8 and are 20 wide.
            float tall = _height + 2 * _borderWidth;
            AddWall(physicsSimulator, _borderWidth, tall, new Vector2(-x, 0));
            AddWall(physicsSimulator, _borderWidth, tall, new Vector2(x, 0));
            AddWall(physicsSimulator, _width, _borderWidth, new Vector2(0, -y));
            AddWall(physicsSimulator, _width, _borderWidth, new Vector2(0, y));
        }

        private void AddWall(PhysicsSimulator physicsSimulator, float width, float height, Vector2 offset)
        {
            Body body = BodyFactory.CreateRectangleBody(physicsSimulator, width, height, 1);
            // Static, so gravity and contacts do not move the walls.
            body.IsStatic = true;
            body.Position = _center + offset;
            GeomFactory.CreateRectangleGeom(physicsSimulator, body, width, height);
        }
    }
}
