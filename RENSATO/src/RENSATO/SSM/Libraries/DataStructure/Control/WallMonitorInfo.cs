/*
 * Defines command-typed BaseObjects that each carry m_nMonitorIndex. WallMonitorInfo holds a full
 * set of unsigned picture values plus signed zoom and offset. The smaller classes each carry one
 * group: auto-phase, power saving, test pattern, mode, a color option with a value, and bezel zoom
 * and offset. Every field declared in these classes is a value type, so each Copy, a
 * MemberwiseClone, gives a duplicate whose declared fields are independent of the source.
 */
using mediaserver.weldelor.objects;
using System;

namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    [Serializable]
    public class WallMonitorInfo : BaseObject
    {
        public uint m_nMonitorIndex;
        public uint m_nVideoMode;
        public uint m_nWhiteBalance;
        public uint m_nContrast;
        public uint m_nColor;
        public uint m_nSharpness;
        public uint m_nTint;
        public uint m_nColorTemp;
        public uint m_nBrightness;
        /// <summary>
        /// Zoom and offset are signed Int32, unlike the unsigned picture values, so they can hold
        /// negative numbers.
        /// </summary>
        public Int32 m_nXZoom;
        public Int32 m_nYZoom;
        public Int32 m_nXOffset;
        public Int32 m_nYOffset;

        public WallMonitorInfo() : base(ObjectType.COMMAND)
        {
            // Sets every field to 0, the value the runtime already gives numeric fields, so a new
            // instance reads as all zeros either way.
            this.m_nMonitorIndex = 0;
            this.m_nVideoMode = 0;
            this.m_nWhiteBalance = 0;
            this.m_nContrast = 0;
            this.m_nColor = 0;
            this.m_nSharpness = 0;
            this.m_nTint = 0;
            this.m_nColorTemp = 0;
            this.m_nBrightness = 0;
            this.m_nXZoom = 0;
            this.m_nYZoom = 0;
            this.m_nXOffset = 0;
            this.m_nYOffset = 0;
        }
        
        public WallMonitorInfo Copy()
        {
            return (WallMonitorInfo)this.MemberwiseClone();
        }
    }

    [Serializable]
    public class MonitorAnalogAutoPhase : BaseObject
    {
        public uint m_nMonitorIndex;

        public MonitorAnalogAutoPhase Copy()
        {
            return (MonitorAnalogAutoPhase)this.MemberwiseClone();
        }

        public MonitorAnalogAutoPhase() : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class PowerSaving : BaseObject
    {
        public uint m_nMonitorIndex;
        public uint m_nType;

        public PowerSaving Copy()
        {
            return (PowerSaving)this.MemberwiseClone();
        }

        public PowerSaving() : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class MonitorTestPattern : BaseObject
    {
        public uint m_nMonitorIndex;
        public uint m_nPatternMode;
        public uint m_nType;

        public MonitorTestPattern Copy()
        {
            return (MonitorTestPattern)this.MemberwiseClone();
        }

        public MonitorTestPattern() : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class MonitorMode : BaseObject
    {
        public uint m_nMonitorIndex;
        public uint m_nMode;

        public MonitorMode Copy()
        {
            return (MonitorMode)this.MemberwiseClone();
        }

        public MonitorMode() : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class MonitorColor : BaseObject
    {
        public uint m_nMonitorIndex;
        /// <summary>
        /// The enum value and m_nValue travel together, pairing an option kind with its number in
        /// one message.
        /// </summary>
        public MONITOR_COLOR_MODE m_nOptionType;
        public uint m_nValue;

        public MonitorColor Copy()
        {
            return (MonitorColor)this.MemberwiseClone();
        }
        public MonitorColor() : base(ObjectType.COMMAND)
        {
        }
    }

    [Serializable]
    public class MonitorBezel : BaseObject
    {
        public uint m_nMonitorIndex;
        /// <summary>
        /// These are the same four signed fields as the zoom and offset group in WallMonitorInfo,
        /// without the picture values.
        /// </summary>
        public Int32 m_nXZoom;
        public Int32 m_nYZoom;
        public Int32 m_nXOffset;
        public Int32 m_nYOffset;

        public MonitorBezel Copy()
        {
            return (MonitorBezel)this.MemberwiseClone();
        }

        public MonitorBezel() : base(ObjectType.COMMAND)
        {
        }
    }
}
