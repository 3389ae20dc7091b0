/*
 * A log defined as a box-shaped body model that takes all its setup from the given definition and
 * adds nothing of its own.
 */
using DRAREBEX.FGEngine.Models;
using DRAREBEX.RideWavesGame.Common;

using FarseerGames.FarseerPhysics; 
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics; 

namespace DRAREBEX.RideWavesGame.Models
{
	public class LogModel : BoxModel
	{
		public LogModel (BoxModelDef boxModelDef) : base (boxModelDef)
		{
		}
	}
}
