using DRAREBEX.FGEngine.Models;
using DRAREBEX.RideWavesGame.Common;

using FarseerGames.FarseerPhysics; 
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics; 
using DRAREBEX.DRAREBEXEngine.CommandService;

namespace DRAREBEX.RideWavesGame.Models
{
	public class LogModel : BoxModel
	{
		public LogModel (BoxModelDef boxModelDef) : base (boxModelDef)
		{
		}
	}
}
