/*
 * Holds one on/off event state and the Win32API.GetTickCount tick of its last change. Context is
 * the only public way to change it, and Value is derived from Context. Re-setting a context that
 * gives the same boolean leaves LastUpdateTick untouched.
 */
using RENSATO.SSM.Libraries.DataStructure;
using SunapiServerWeb.datastructure;
using SunapiServerWeb.Utility;
using System;

[Serializable]
public class EventData
{
    public uint LastUpdateTick;

    public EventData()
    {
        Context = EVENT_CONTEXT.EVENT_OFF;
        LastUpdateTick = Win32API.GetTickCount();
    }

    public EventData(bool value)
        : this()
    {
        this.Value = value;
    }

    public EventData Copy()
    {
        return Utility.DeepClone(this);
    }

    public bool Get()
    {
        return this.Value;
    }

    EVENT_CONTEXT _context;
    public EVENT_CONTEXT Context
    {
        get
        {
            return _context;
        }

        set
        {
            _context = value;
            // EVENT_ON and EVENT_ON_CONTINUE map to true; every other context maps to false.
            this.Value = _context == EVENT_CONTEXT.EVENT_ON ? true : _context == EVENT_CONTEXT.EVENT_ON_CONTINUE ? true : false;
        }
    }

    bool _value;
    public bool Value
    {
        get
        {
            return _value;
        }

        private set
        {
            if (_value != value)
            {
                LastUpdateTick = Win32API.GetTickCount();
                _value = value;
            }
        }
    }
}
