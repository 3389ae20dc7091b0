/*
 * Plays MediaElement sounds by integer id through one shared instance. Initialize must run before
 * Add, since Add uses the panel and the collections that Initialize creates. Ids started through
 * PlayLoop form a loop set: when such a sound ends, its MediaEnded handler rewinds and replays it
 * at its current volume. The stop, pause and resume calls act only on that set, and resume
 * continues from the paused point, while Play starts over. The mute state is kept once and copied
 * onto every element, including ones added later.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace DRAREBEX.DRAREBEXEngine.SoundService
{
    /// <summary>
    /// Plays the game's sounds by id. The MediaElements live in the panel given to Initialize.
    /// </summary>
    public class SoundPlayer
    {
        private static readonly SoundPlayer _instance = new SoundPlayer();

        private Panel _panel;
        private Dictionary<int, MediaElement> _sounds;
        private HashSet<int> _loops;

        public static SoundPlayer Instance
        {
            get { return _instance; }
        }

        public bool IsMuted { get; private set; }

        public void Initialize(Panel panel)
        {
            _panel = panel;
            _sounds = new Dictionary<int, MediaElement>();
            _loops = new HashSet<int>();
            IsMuted = false;
        }

        public void Add(int id, MediaElement sound)
        {
            // Adding an id again replaces its entry, but the earlier element stays in the panel.
            _sounds[id] = sound;
            sound.IsMuted = IsMuted;
            sound.MediaEnded += (sender, e) =>
            {
                if (_loops.Contains(id))
                    Play(id, (float)sound.Volume);
            };
            _panel.Children.Add(sound);
        }

        public void Play(int id, float volume)
        {
            // An id that was never added throws KeyNotFoundException here.
            MediaElement sound = _sounds[id];
            sound.Volume = volume;
            sound.Position = TimeSpan.Zero;
            sound.Play();
        }

        public void PlayLoop(int id, float volume)
        {
            _loops.Add(id);
            Play(id, volume);
        }

        public void SetVolume(int id, float volume)
        {
            _sounds[id].Volume = volume;
        }

        public void StopAllLoops()
        {
            foreach (int id in _loops)
                _sounds[id].Stop();
            _loops.Clear();
        }

        public void PauseAllLoops()
        {
            foreach (int id in _loops)
                _sounds[id].Pause();
        }

        public void ResumeAllLoops()
        {
            foreach (int id in _loops)
                _sounds[id].Play();
        }

        public void Mute(bool muted)
        {
            IsMuted = muted;
            foreach (MediaElement sound in _sounds.Values)
                sound.IsMuted = muted;
        }
    }
}
