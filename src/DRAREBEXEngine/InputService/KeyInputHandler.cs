/*
 * Keeps one set of the keys currently down, shared by every element passed to Attach: KeyDown adds
 * a key and KeyUp removes it. Each KeyDown is forwarded to this class's own KeyDown event after
 * the set is updated, so a subscriber already sees that key as pressed.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace DRAREBEX.DRAREBEXEngine.InputService
{
    /// <summary>
    /// Follows the keys that reach an element, so the game can ask which are held.
    /// </summary>
    public class KeyInputHandler
    {
        private readonly HashSet<Key> _pressedKeys = new HashSet<Key>();

        public event KeyEventHandler KeyDown;

        public void Attach(FrameworkElement target)
        {
            target.KeyDown += new KeyEventHandler(target_KeyDown);
            target.KeyUp += new KeyEventHandler(target_KeyUp);
        }

        public bool IsKeyPressed(Key key)
        {
            return _pressedKeys.Contains(key);
        }

        private void target_KeyDown(object sender, KeyEventArgs e)
        {
            // A repeated KeyDown for a held key leaves the set unchanged.
            _pressedKeys.Add(e.Key);
            if (KeyDown != null)
                KeyDown(sender, e);
        }

        private void target_KeyUp(object sender, KeyEventArgs e)
        {
            _pressedKeys.Remove(e.Key);
        }
    }
}
