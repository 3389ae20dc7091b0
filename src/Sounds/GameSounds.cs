/*
 * Holds sound identifiers and volume levels as compile-time constants grouped in nested structs,
 * so callers read them without creating instances. The two groups are independent: an id names a
 * sound and a volume is chosen separately from the numbered levels.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DRAREBEX.DRAREBEXEngine.SoundService;

namespace DRAREBEX.RideWavesGame.Sounds {
   public class GameSounds {
      #region Definitions
      /// <summary>
      /// Ids 1 to 10, each distinct, so each value maps to a single sound.
      /// </summary>
      public struct Name {
         public const int SmallSplash = 1;
         public const int TireImpact = 2;
         public const int Waves = 3;
         public const int ThunderStorm = 4;
         public const int LightningThunder1 = 5;
         public const int LightningThunder2 = 6;
         public const int StartBackgroundSound = 7;
         public const int Siren = 8;
         public const int Birds = 9;
         public const int Bell = 10;
      }

      /// <summary>
      /// The numbered series rise in even steps: waves from 0.1 to 0.275 by 0.025, thunderstorm and
      /// lightning thunder from 0.3 to 0.9 by 0.2, birds from 0.2 to 0.6 by 0.2, and bell from 0.15
      /// to 0.45 by 0.15.
      /// </summary>
      public struct Volume {
         public const float TireImpactHard = 0.5f;
         public const float TireImpactSoft = 0.3f;
         public const float Waves1 = 0.1f;
         public const float Waves2 = 0.125f;
         public const float Waves3 = 0.15f;
         public const float Waves4 = 0.175f;
         public const float Waves5 = 0.2f;
         public const float Waves6 = 0.225f;
         public const float Waves7 = 0.25f;
         public const float Waves8 = 0.275f;
         public const float ThunderStorm1 = 0.3f;
         public const float ThunderStorm2 = 0.5f;
         public const float ThunderStorm3 = 0.7f;
         public const float ThunderStorm4 = 0.9f;
         public const float LightningThunder1 = 0.3f;
         public const float LightningThunder2 = 0.5f;
         public const float LightningThunder3 = 0.7f;
         public const float LightningThunder4 = 0.9f;
         public const float StartBackgroundSound = 0.7f;
         public const float Siren = 0.5f;
         public const float Birds1 = 0.2f;
         public const float Birds2 = 0.4f;
         public const float Birds3 = 0.6f;
         public const float Bell1 = 0.15f;
         public const float Bell2 = 0.3f;
         public const float Bell3 = 0.45f;
      }

      #endregion
   }
}
