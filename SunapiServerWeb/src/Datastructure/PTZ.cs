/*
 * Models PTZ swing sequences and preset lists and renders them as CRLF-terminated key=value text.
 * PTZSwingControl writes four lines per swing move under its single Channel, keyed by the move's
 * Mode string; PTZMode supplies the Pan, Tilt and PanTilt names. PTZChannelPresetList walks each
 * channel's presets in list order and writes one Name line for each.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class PTZSwingControl
    {
        public int Channel;
        public List<PTZSwingMove> SwingSequence = new List<PTZSwingMove>();
        /// <summary>
        /// This is not an override, because PTZSwingControl does not derive from ISunapiResponse,
        /// so it is reached only through the concrete type. Two moves that share a Mode produce
        /// duplicate keys.
        /// </summary>
        public String ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(var sequence in SwingSequence)
            {
                sb.AppendFormat("Channel.{0}.Mode.{1}.FromPreset={2}\r\n", Channel, sequence.Mode, sequence.FromPreset);
                sb.AppendFormat("Channel.{0}.Mode.{1}.ToPreset={2}\r\n", Channel, sequence.Mode, sequence.ToPreset);
                sb.AppendFormat("Channel.{0}.Mode.{1}.Speed={2}\r\n", Channel, sequence.Mode, sequence.Speed);
                sb.AppendFormat("Channel.{0}.Mode.{1}.DwellTime={2}\r\n", Channel, sequence.Mode, sequence.DwellTime);
            }
            return sb.ToString();
        }
    }
    public class PTZMode
    {
        public static readonly string Pan = "Pan";
        public static readonly string Tilt = "Tilt";
        public static readonly string PanTilt = "PanTilt";
    }
    public class PTZSwingMove
    {
        public string Mode;
        public int FromPreset;
        public int ToPreset;
        public int Speed;
        public int DwellTime;
    }

    public class PTZChannelPresetList : ISunapiResponse
    {
        public List<PTZPreset> PTZPresets = new List<PTZPreset>();
        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(PTZPreset PTZPreset in PTZPresets)
            {
                foreach(PresetInfo preset in PTZPreset.Presets)
                {
                    // Example: channel 0 with preset 2 named Door writes
                    // "Channel.0.Preset.2.Name=Door"; a null Name prints as empty.
                    sb.AppendFormat("Channel.{0}.Preset.{1}.Name={2}\r\n", PTZPreset.Channel, preset.Preset, preset.Name);
                    
                }
            }
            return sb.ToString();
        }
    }

    public class PTZPreset
    {
        public int Channel;
        public List<PresetInfo> Presets = new List<PresetInfo>();
    }

    public class PresetInfo
    {
        public uint Preset;
        public String Name;
    }
}
