/*
 * Builds the game's sound elements and registers them in the shared sound player, so other code
 * can play them by name.
 */
using System.Windows.Controls;
using DRAREBEX.DRAREBEXEngine.SoundService;
using System;

namespace DRAREBEX.RideWavesGame.Sounds
{
	public class SoundLoader
	{
        /// <summary>
        /// Runs from the game controller after the sound player is initialized. It creates nine
        /// MediaElements, one per sound. Each element gets an element name and a source path
        /// relative to the application under /Content/Sounds. The elements are not added to any
        /// layout here; each is handed to the sound player in the block below.
        /// </summary>
        public void Initialize()
        {
            MediaElement startSound = new MediaElement();
            startSound.SetValue(MediaElement.NameProperty, "startBackgroundSound");
            startSound.Source = new Uri("/Content/Sounds/startBackgroundSound.wma", UriKind.Relative);
        	
        	MediaElement tireImpact1 = new MediaElement();
            tireImpact1.SetValue(MediaElement.NameProperty, "tireImpact1");
            tireImpact1.Source = new Uri("/Content/Sounds/TireImpact.wma", UriKind.Relative);
        	
        	MediaElement waves = new MediaElement();
            waves.SetValue(MediaElement.NameProperty, "waves");
            waves.Source = new Uri("/Content/Sounds/Waves.wma", UriKind.Relative);
        	
        	MediaElement thunderStorm = new MediaElement();
            thunderStorm.SetValue(MediaElement.NameProperty, "thunderStorm");
            thunderStorm.Source = new Uri("/Content/Sounds/Thunderstorm.wma", UriKind.Relative);
        	
        	MediaElement lightningThunder1 = new MediaElement();
            lightningThunder1.SetValue(MediaElement.NameProperty, "lightningThunder1");
            lightningThunder1.Source = new Uri("/Content/Sounds/LightningThunder1.wma", UriKind.Relative);
        	
        	MediaElement lightningThunder2 = new MediaElement();
            lightningThunder2.SetValue(MediaElement.NameProperty, "lightningThunder2");
            lightningThunder2.Source = new Uri("/Content/Sounds/LightningThunder2.wma", UriKind.Relative);
        	
        	MediaElement siren = new MediaElement();
            siren.SetValue(MediaElement.NameProperty, "siren");
            siren.Source = new Uri("/Content/Sounds/Siren.wma", UriKind.Relative);
        	
        	MediaElement birds = new MediaElement();
            birds.SetValue(MediaElement.NameProperty, "birds");
            birds.Source = new Uri("/Content/Sounds/Birds.wma", UriKind.Relative);
        	
        	MediaElement bell = new MediaElement();
            bell.SetValue(MediaElement.NameProperty, "bell");
            bell.Source = new Uri("/Content/Sounds/Bell.wma", UriKind.Relative);
        	
            // Playback uses these GameSounds keys, not the element names above. The TireImpact key
            // maps to the element named tireImpact1. A new sound needs both an element built above
            // and an Add call here with its own key.
            SoundPlayer.Instance.Add(GameSounds.Name.StartBackgroundSound, startSound);
            SoundPlayer.Instance.Add(GameSounds.Name.TireImpact, tireImpact1); 
            SoundPlayer.Instance.Add(GameSounds.Name.Waves, waves); 
            SoundPlayer.Instance.Add(GameSounds.Name.ThunderStorm, thunderStorm); 
            SoundPlayer.Instance.Add(GameSounds.Name.LightningThunder1, lightningThunder1); 
            SoundPlayer.Instance.Add(GameSounds.Name.LightningThunder2, lightningThunder2); 
            SoundPlayer.Instance.Add(GameSounds.Name.Siren, siren); 
            SoundPlayer.Instance.Add(GameSounds.Name.Birds, birds); 
            SoundPlayer.Instance.Add(GameSounds.Name.Bell, bell); 
        }
	}	
	
}
