// Stand-in for DxLibD3D11Sound, the DirectSound wrapper: a sound device bound to a window.
// Nothing is played here; it records the window and level it was bound with.
using System;

namespace DxLibD3D11Sound
{
    public enum CooperativeLevel { Normal, Priority }

    public class DxSoundDevice : IDisposable
    {
        public IntPtr Window { get; private set; }
        public CooperativeLevel Level { get; private set; }

        public void SetCooperativeLevel(IntPtr hWnd, CooperativeLevel level)
        {
            Window = hWnd;
            Level = level;
        }

        public void Dispose() { Window = IntPtr.Zero; }
    }
}
