/*
 * Integer constants used to tag the tire in collision handling, one category value and one id
 * value, each in its own nested struct.
 */
using DRAREBEX.RideWavesGame.Models;

namespace DRAREBEX.RideWavesGame.Common
{
    public static class CollisionData
    {
        #region Tag Categories

        public struct TagCategory
        {
            public const int Tire = 2000;
        }

        #endregion

        #region Tag Ids

        public struct TagId
        {
            public const int Tire = 3000;
        }

        #endregion
    }
}
