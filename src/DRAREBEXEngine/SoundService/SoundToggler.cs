using System;
using System.Windows.Controls;

namespace DRAREBEX.DRAREBEXEngine.SoundService
{
    /// <summary>
    /// A button that switches sound on and off; each click flips IsOn and raises Changed.
    /// </summary>
    public class SoundToggler : Button
    {
        private bool _isOn;

        public SoundToggler()
        {
            IsOn = true;
        }

        public event EventHandler Changed;

        public bool IsOn
        {
            get { return _isOn; }
            set
            {
                _isOn = value;
                Content = value ? "Sound on" : "Sound off";
            }
        }

        protected override void OnClick()
        {
            IsOn = !IsOn;
            if (Changed != null)
                Changed(this, EventArgs.Empty);
            base.OnClick();
        }
    }
}
