// Stand-in for DxLibD3D11Sound, the DirectSound wrapper: a sound device bound to a window.
// Nothing is played here (XScreen's tiles play no sound in this build), so it keeps nothing.
using System;

namespace DxLibD3D11Sound
{
    public enum CooperativeLevel { Normal, Priority }

    public class DxSoundDevice : IDisposable
    {
        public void SetCooperativeLevel(IntPtr hWnd, CooperativeLevel level) { }

        public void Dispose() { }
    }
}
