using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Mathematics;

namespace DRAREBEX.FGEngine.Models
{
    public class WaterModel
    {
        public WaveController WaveController { get; private set; }
        public FluidDragController FluidDragController { get; private set; }
        public FluidDragController TireFluidDragController { get; private set; }

        public void Initialize(PhysicsSimulator physicsSimulator)
        {
            // The water spans the 700 x 500 view from its 400 px rest level down to the bottom.
            WaveController = new WaveController();
            WaveController.Position = ConvertUnits.ToSimUnits(0, 400);
            WaveController.Width = ConvertUnits.ToSimUnits(700);
            WaveController.Height = ConvertUnits.ToSimUnits(100);
            WaveController.NodeCount = 57;
            SetWaveStrength(10, -10, 2.5f);
            WaveController.Initialize();

            FluidDragController = CreateDragController(physicsSimulator, 1.5f, 2.5f, 2.25f);
            TireFluidDragController = CreateDragController(physicsSimulator, 1, 2, .1f);
        }

        public void Update(TimeSpan elapsedTime)
        {
            WaveController.Update((float)elapsedTime.TotalSeconds);
        }

        public void SetWaveStrength(float max, float min, float step)
        {
            WaveController.WaveGeneratorMax = ConvertUnits.ToSimUnits(max);
            WaveController.WaveGeneratorMin = ConvertUnits.ToSimUnits(min);
            WaveController.WaveGeneratorStep = ConvertUnits.ToSimUnits(step);
        }

        private FluidDragController CreateDragController(PhysicsSimulator physicsSimulator, float density, float linearDrag, float rotationalDrag)
        {
            FluidDragController controller = new FluidDragController(WaveController);
            controller.Density = density;
            controller.LinearDragCoefficient = linearDrag;
            controller.RotationalDragCoefficient = rotationalDrag;
            physicsSimulator.Add(controller);
            return controller;
        }
    }
}
