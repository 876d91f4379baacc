// Stand-in for the cameras behind the XNS camera SDK (not served): a camera of this process at a
// loopback address and port. It keeps PTZ position and speeds, presets, video profiles (with the
// audio codec of each) and the spans its own storage recorded (from when it was made), and answers
// the SDK commands from them. Unplug()/Plug() cut and restore its network: connections drop with a
// disconnected event and new ones fail until Plug(); its storage keeps recording meanwhile.
using System;
using System.Collections.Generic;
using System.Net;
using XNS;
using XnseSdk.DataStructure;

namespace XNSHelper
{
    public sealed class StandInCamera
    {
        public sealed class Profile
        {
            public uint Number;
            public XNSE_VIDEO_CODEC_TYPE Codec;
            public uint Width, Height, FrameRate;
            public XNSE_AUDIO_CODEC_TYPE AudioCodec;
            public string Name;
        }

        sealed class Channel
        {
            public double Pan, Tilt, Zoom = 1;
            public int PanSpeed, TiltSpeed, ZoomSpeed;
            public DateTime Moved = DateTime.UtcNow;
            public readonly SortedDictionary<uint, xns_preset_tag> Presets = new SortedDictionary<uint, xns_preset_tag>();
            public readonly List<ulong[]> Recorded = new List<ulong[]>();   // {start, end} UTC seconds; end Open: still recording
        }

        const ulong Open = ulong.MaxValue;
        const uint TrackID = 1;
        static readonly Dictionary<string, StandInCamera> cameras = new Dictionary<string, StandInCamera>();

        /// <summary>Playback sends frames this many times faster than their time stamps advance.</summary>
        public static int PlaybackSpeed = 4;

        public readonly string Address;
        public readonly int Port;
        /// <summary>Account the camera checks at connect; null User: any account is let in.</summary>
        public string User, Password;
        public bool Plugged { get; private set; } = true;
        public readonly List<Profile> Profiles = new List<Profile>
        {
            new Profile { Number = 1, Codec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_H264, Width = 1280, Height = 720, FrameRate = 15, AudioCodec = XNSE_AUDIO_CODEC_TYPE.XNSE_AUDIO_CODEC_TYPE_G711_ULAW, Name = "H264_720p" },
            new Profile { Number = 2, Codec = XNSE_VIDEO_CODEC_TYPE.XNSE_VIDEO_CODEC_TYPE_H264, Width = 640, Height = 360, FrameRate = 15, Name = "H264_360p" },
        };
        readonly Channel[] channels;
        readonly List<Connection> attached = new List<Connection>();

        StandInCamera(string address, int port, int channelCount)
        {
            Address = address;
            Port = port;
            channels = new Channel[channelCount];
            for (int i = 0; i < channelCount; i++)
            {
                channels[i] = new Channel();
                channels[i].Recorded.Add(new[] { NowSec(), Open });
            }
        }

        /// <summary>The camera at address:port, made with one channel on first use; null for an
        /// address that is not a loopback address (there is no network behind the stand-in).</summary>
        public static StandInCamera Find(string address, int port)
        {
            lock (cameras)
            {
                if (cameras.TryGetValue(address + ":" + port, out StandInCamera cam))
                    return cam;
            }
            return IsLoopback(address) ? Add(address, port, 1) : null;
        }

        /// <summary>Makes (or replaces) the camera at a loopback address:port with channelCount channels.</summary>
        public static StandInCamera Add(string address, int port, int channelCount)
        {
            if (!IsLoopback(address) || channelCount < 1)
                throw new ArgumentException("stand-in cameras live on loopback addresses only");
            lock (cameras)
            {
                StandInCamera cam = new StandInCamera(address, port, channelCount);
                cameras[address + ":" + port] = cam;
                return cam;
            }
        }

        static bool IsLoopback(string address)
        {
            return address == "localhost" || (IPAddress.TryParse(address, out IPAddress ip) && IPAddress.IsLoopback(ip));
        }

        internal static ulong NowSec()
        {
            return (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public int ChannelCount { get { return channels.Length; } }

        internal bool Accepts(string user, string password)
        {
            return User == null || (User == user && Password == password);
        }

        public void Unplug()
        {
            List<Connection> drop;
            lock (this)
            {
                Plugged = false;
                drop = new List<Connection>(attached);
            }
            foreach (Connection cnx in drop)
                cnx.Close(raiseEvent: true);
        }

        public void Plug()
        {
            lock (this) Plugged = true;
        }

        internal bool Attach(Connection cnx)
        {
            lock (this)
            {
                if (Plugged)
                    attached.Add(cnx);
                return Plugged;
            }
        }

        internal void Detach(Connection cnx)
        {
            lock (this) attached.Remove(cnx);
        }

        internal Profile FindProfile(uint number)
        {
            return Profiles.Find(p => p.Number == number);
        }

        Channel Get(uint channel)
        {
            return channel < channels.Length ? channels[channel] : null;
        }

        void Update(Channel c)
        {
            DateTime now = DateTime.UtcNow;
            double s = (now - c.Moved).TotalSeconds;
            c.Moved = now;
            c.Pan = Math.Max(-1800, Math.Min(1800, c.Pan + c.PanSpeed * s));
            c.Tilt = Math.Max(-900, Math.Min(900, c.Tilt + c.TiltSpeed * s));
            c.Zoom = Math.Max(1, Math.Min(1000, c.Zoom + c.ZoomSpeed * s));
        }

        static void Put(Channel c, ref xns_ptz_tag p)
        {
            p.pan = (int)Math.Round(c.Pan);
            p.tilt = (int)Math.Round(c.Tilt);
            p.zoom = (int)Math.Round(c.Zoom);
        }

        internal XNSE_ERROR Move(ref xns_ptz_tag p)
        {
            lock (this)
            {
                Channel c = Get(p.channel);
                if (c == null)
                    return XNSE_ERROR.XNSE_INVALID_PARAM;
                Update(c);
                c.PanSpeed = Math.Max(-100, Math.Min(100, p.pan_speed));
                c.TiltSpeed = Math.Max(-100, Math.Min(100, p.tilt_speed));
                c.ZoomSpeed = Math.Max(-100, Math.Min(100, p.zoom_speed));
                Put(c, ref p);
                return XNSE_ERROR.XNSE_NONE;
            }
        }

        internal xns_preset_tag[] Presets(uint channel)
        {
            lock (this)
            {
                Channel c = Get(channel);
                return c == null ? null : new List<xns_preset_tag>(c.Presets.Values).ToArray();
            }
        }

        /// <summary>Stores the current position under preset.number with its name.</summary>
        internal XNSE_ERROR SetPreset(xns_preset_tag preset)
        {
            lock (this)
            {
                Channel c = Get(preset.channel);
                if (c == null || preset.number == 0)
                    return XNSE_ERROR.XNSE_INVALID_PARAM;
                Update(c);
                xns_ptz_tag pos = new xns_ptz_tag();
                Put(c, ref pos);
                preset.pan = pos.pan;
                preset.tilt = pos.tilt;
                preset.zoom = pos.zoom;
                c.Presets[preset.number] = preset;
                return XNSE_ERROR.XNSE_NONE;
            }
        }

        /// <summary>Stops any move and sets the preset's position; p gets the new position.</summary>
        internal XNSE_ERROR GotoPreset(uint channel, uint number, ref xns_ptz_tag p)
        {
            lock (this)
            {
                Channel c = Get(channel);
                if (c == null)
                    return XNSE_ERROR.XNSE_INVALID_PARAM;
                if (!c.Presets.TryGetValue(number, out xns_preset_tag preset))
                    return XNSE_ERROR.XNSE_NOT_FOUND;
                c.PanSpeed = c.TiltSpeed = c.ZoomSpeed = 0;
                c.Pan = preset.pan;
                c.Tilt = preset.tilt;
                c.Zoom = preset.zoom;
                c.Moved = DateTime.UtcNow;
                p.channel = channel;
                Put(c, ref p);
                return XNSE_ERROR.XNSE_NONE;
            }
        }

        /// <summary>Recorded spans of the channel that meet [start, end], cut to it; null for a bad channel.</summary>
        internal List<xns_record_range_tag> Timeline(uint channel, ulong start, ulong end)
        {
            lock (this)
            {
                Channel c = Get(channel);
                if (c == null)
                    return null;
                List<xns_record_range_tag> list = new List<xns_record_range_tag>();
                ulong now = NowSec();
                foreach (ulong[] span in c.Recorded)
                {
                    ulong s = Math.Max(span[0], start), e = Math.Min(span[1] == Open ? now : span[1], end);
                    if (s <= e)
                        list.Add(new xns_record_range_tag { start_utc = s, end_utc = e, track_id = TrackID });
                }
                return list;
            }
        }

        /// <summary>One range per recording track within [start, end]: the camera has one track.</summary>
        internal List<xns_record_range_tag> OverlapTracks(uint channel, ulong start, ulong end)
        {
            List<xns_record_range_tag> spans = Timeline(channel, start, end);
            if (spans == null || spans.Count == 0)
                return spans;
            return new List<xns_record_range_tag>
            {
                new xns_record_range_tag { start_utc = spans[0].start_utc, end_utc = spans[spans.Count - 1].end_utc, track_id = TrackID }
            };
        }

        /// <summary>The first recorded time at or after ms (UTC milliseconds), or Open when none.</summary>
        internal ulong NextRecordedMs(uint channel, ulong ms)
        {
            List<xns_record_range_tag> spans = Timeline(channel, ms / 1000, Open - 1);
            if (spans == null || spans.Count == 0)
                return Open;
            return Math.Max(ms, spans[0].start_utc * 1000);
        }
    }
}
