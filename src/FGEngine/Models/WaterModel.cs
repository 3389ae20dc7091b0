/*
 * Sets up a wave surface and two drag controllers that read it, then advances the waves by the
 * elapsed seconds on each Update call. Initialize must run before Update or SetWaveStrength, since
 * both use the WaveController it creates. The drag controllers are added to the simulator but the
 * wave controller is not, so the waves move only through Update here.
 */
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
            // 57 nodes over 700 px place one node every 12.5 px.
            WaveController.NodeCount = 57;
            WaveController.Initialize();

            // The game view sets the wave strength and the controllers' density and drag.
            FluidDragController = CreateDragController(physicsSimulator);
            TireFluidDragController = CreateDragController(physicsSimulator);
        }

        public void Update(TimeSpan elapsedTime)
        {
            WaveController.Update((float)elapsedTime.TotalSeconds);
        }

        public void SetWaveStrength(float max, float min, float step)
        {
            // All three values are passed in pixels and stored in simulation units.
            WaveController.WaveGeneratorMax = ConvertUnits.ToSimUnits(max);
            WaveController.WaveGeneratorMin = ConvertUnits.ToSimUnits(min);
            WaveController.WaveGeneratorStep = ConvertUnits.ToSimUnits(step);
        }

        private FluidDragController CreateDragController(PhysicsSimulator physicsSimulator)
        {
            FluidDragController controller = new FluidDragController(WaveController);
            physicsSimulator.Add(controller);
            return controller;
        }
    }
}
