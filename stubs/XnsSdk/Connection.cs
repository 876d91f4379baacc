// Stand-in for the XNS camera SDK (not served): one SDK connection to a StandInCamera. Commands run
// in order on the connection's own thread; answers, events and video frames go to the sinks given
// in xns_connect_tag, one call at a time.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using XNS;
using XnseSdk.DataStructure;

namespace XNSHelper
{
    internal sealed unsafe class Connection
    {
        sealed class MediaStream
        {
            public uint Id, Channel, Sequence;
            public StandInCamera.Profile Profile;
            public bool Live;
            public ulong CursorMs, EndMs;
            public volatile bool Paused, Stopped;
            public Timer Timer;
        }

        public readonly uint CnxID;
        readonly string address, user, password;
        readonly int port;
        readonly IntPtr onResponse, onEvent, onVideo;
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly object sinkLock = new object();
        readonly Dictionary<uint, MediaStream> media = new Dictionary<uint, MediaStream>();
        StandInCamera camera;
        uint lastMediaID;
        int closed;

        public Connection(uint cnxID, xns_connect_tag c)
        {
            CnxID = cnxID;
            address = new string(c.address);
            port = c.port;
            user = new string(c.user);
            password = new string(c.password);
            onResponse = c.on_response;
            onEvent = c.on_event;
            onVideo = c.on_video;
            new Thread(() => { foreach (Action job in work.GetConsumingEnumerable()) job(); }) { IsBackground = true, Name = "xns cnx " + cnxID }.Start();
        }

        public XNSE_ERROR Execute(XNSCMD cmd, void* data, uint seq)
        {
            Action job;
            switch (cmd)
            {
                case XNSCMD.XNSC_CONNECT:
                    job = () => Connect(seq);
                    break;
                case XNSCMD.XNSC_DISCONNECT:
                case XNSCMD.XNSC_GET_VIDEO_PROFILES:
                    job = () => Run(cmd, seq, null);
                    break;
                case XNSCMD.XNSC_OPEN_MEDIA:
                case XNSCMD.XNSC_CLOSE_MEDIA:
                case XNSCMD.XNSC_CONTROL_MEDIA:
                    {
                        if (data == null) return XNSE_ERROR.XNSE_INVALID_PARAM;
                        xns_media_tag m = *(xns_media_tag*)data;
                        job = () => Run(cmd, seq, m);
                        break;
                    }
                case XNSCMD.XNSC_PTZ_MOVE:
                    {
                        if (data == null) return XNSE_ERROR.XNSE_INVALID_PARAM;
                        xns_ptz_tag p = *(xns_ptz_tag*)data;
                        job = () => Run(cmd, seq, p);
                        break;
                    }
                case XNSCMD.XNSC_GET_PRESET_LIST:
                case XNSCMD.XNSC_SET_PRESET:
                case XNSCMD.XNSC_GOTO_PRESET:
                    {
                        if (data == null) return XNSE_ERROR.XNSE_INVALID_PARAM;
                        xns_preset_tag p = *(xns_preset_tag*)data;
                        job = () => Run(cmd, seq, p);
                        break;
                    }
                case XNSCMD.XNSC_SEARCH_TIMELINE:
                case XNSCMD.XNSC_SEARCH_OVERLAP_TRACK:
                    {
                        if (data == null) return XNSE_ERROR.XNSE_INVALID_PARAM;
                        xns_search_tag s = *(xns_search_tag*)data;
                        job = () => Run(cmd, seq, s);
                        break;
                    }
                default:
                    return XNSE_ERROR.XNSE_NOT_SUPPORTED;
            }
            try
            {
                work.Add(job);
                return XNSE_ERROR.XNSE_NONE;
            }
            catch (InvalidOperationException)
            {
                return XNSE_ERROR.XNSE_NOT_CONNECTED;   // closed meanwhile
            }
        }

        void Connect(uint seq)
        {
            StandInCamera cam = StandInCamera.Find(address, port);
            XNSE_ERROR err = cam == null ? XNSE_ERROR.XNSE_CONNECT_FAILED
                : !cam.Accepts(user, password) ? XNSE_ERROR.XNSE_AUTH_FAILED
                : !cam.Attach(this) ? XNSE_ERROR.XNSE_CONNECT_FAILED
                : XNSE_ERROR.XNSE_NONE;
            if (err == XNSE_ERROR.XNSE_NONE)
                camera = cam;
            Respond(XNSCMD.XNSC_CONNECT, seq, err, null, 0);
            if (err == XNSE_ERROR.XNSE_NONE)
                RaiseEvent(XNSEVT.XNSEVT_CONNECTED, 0, 0);
            else
                Close(raiseEvent: false);
        }

        void Run(XNSCMD cmd, uint seq, object arg)
        {
            if (camera == null || closed != 0)
            {
                Respond(cmd, seq, XNSE_ERROR.XNSE_NOT_CONNECTED, null, 0);
                return;
            }
            switch (cmd)
            {
                case XNSCMD.XNSC_DISCONNECT:
                    Respond(cmd, seq, XNSE_ERROR.XNSE_NONE, null, 0);
                    Close(raiseEvent: true);
                    break;
                case XNSCMD.XNSC_GET_VIDEO_PROFILES:
                    {
                        xns_video_profile_tag[] list = new xns_video_profile_tag[camera.Profiles.Count];
                        for (int i = 0; i < list.Length; i++)
                        {
                            StandInCamera.Profile p = camera.Profiles[i];
                            list[i] = new xns_video_profile_tag { profile = p.Number, codec = p.Codec, width = p.Width, height = p.Height, frame_rate = p.FrameRate, audio_codec = p.AudioCodec };
                            fixed (xns_video_profile_tag* item = &list[i])
                                DLLImport.xns_CopyString(item->name, 32, p.Name);
                        }
                        fixed (xns_video_profile_tag* items = list)
                        {
                            xns_video_profile_list_tag reply = new xns_video_profile_list_tag { count = (uint)list.Length, profiles = items };
                            Respond(cmd, seq, XNSE_ERROR.XNSE_NONE, &reply, (uint)sizeof(xns_video_profile_list_tag));
                        }
                        break;
                    }
                case XNSCMD.XNSC_OPEN_MEDIA:
                case XNSCMD.XNSC_CLOSE_MEDIA:
                case XNSCMD.XNSC_CONTROL_MEDIA:
                    {
                        xns_media_tag m = (xns_media_tag)arg;
                        XNSE_ERROR err = cmd == XNSCMD.XNSC_OPEN_MEDIA ? OpenMedia(ref m) : ChangeMedia(cmd, m);
                        Respond(cmd, seq, err, &m, (uint)sizeof(xns_media_tag));
                        if (cmd == XNSCMD.XNSC_OPEN_MEDIA && err == XNSE_ERROR.XNSE_NONE)
                            StartFrames(m.media_id);
                        break;
                    }
                case XNSCMD.XNSC_PTZ_MOVE:
                    {
                        xns_ptz_tag p = (xns_ptz_tag)arg;
                        XNSE_ERROR err = camera.Move(ref p);
                        Respond(cmd, seq, err, &p, (uint)sizeof(xns_ptz_tag));
                        break;
                    }
                case XNSCMD.XNSC_GET_PRESET_LIST:
                    {
                        xns_preset_tag[] list = camera.Presets(((xns_preset_tag)arg).channel);
                        if (list == null)
                        {
                            Respond(cmd, seq, XNSE_ERROR.XNSE_INVALID_PARAM, null, 0);
                            break;
                        }
                        fixed (xns_preset_tag* items = list)
                        {
                            xns_preset_list_tag reply = new xns_preset_list_tag { count = (uint)list.Length, presets = items };
                            Respond(cmd, seq, XNSE_ERROR.XNSE_NONE, &reply, (uint)sizeof(xns_preset_list_tag));
                        }
                        break;
                    }
                case XNSCMD.XNSC_SET_PRESET:
                    Respond(cmd, seq, camera.SetPreset((xns_preset_tag)arg), null, 0);
                    break;
                case XNSCMD.XNSC_GOTO_PRESET:
                    {
                        xns_preset_tag preset = (xns_preset_tag)arg;
                        xns_ptz_tag p = new xns_ptz_tag();
                        XNSE_ERROR err = camera.GotoPreset(preset.channel, preset.number, ref p);
                        Respond(cmd, seq, err, &p, (uint)sizeof(xns_ptz_tag));
                        break;
                    }
                default:
                    Search(cmd, seq, (xns_search_tag)arg);
                    break;
            }
        }

        void Search(XNSCMD cmd, uint seq, xns_search_tag s)
        {
            xns_search_result_tag reply = new xns_search_result_tag();
            List<xns_record_range_tag> ranges = cmd == XNSCMD.XNSC_SEARCH_TIMELINE ? camera.Timeline(s.channel, s.start_utc, s.end_utc) : camera.OverlapTracks(s.channel, s.start_utc, s.end_utc);
            bool valid = ranges != null;
            xns_record_range_tag[] items = valid ? ranges.ToArray() : new xns_record_range_tag[0];
            fixed (xns_record_range_tag* p = items)
            {
                reply.count = (uint)items.Length;
                reply.ranges = p;
                if (valid)
                    Respond(cmd, seq, XNSE_ERROR.XNSE_NONE, &reply, (uint)sizeof(xns_search_result_tag));
                else
                    Respond(cmd, seq, XNSE_ERROR.XNSE_INVALID_PARAM, null, 0);
            }
        }

        XNSE_ERROR OpenMedia(ref xns_media_tag m)
        {
            StandInCamera.Profile profile = camera.FindProfile(m.profile);
            if (profile == null || m.channel >= camera.ChannelCount)
                return XNSE_ERROR.XNSE_INVALID_PARAM;
            bool live = m.start_utc == 0 && m.end_utc == 0;
            if (!live && (m.end_utc < m.start_utc || camera.NextRecordedMs(m.channel, m.start_utc * 1000) > m.end_utc * 1000))
                return XNSE_ERROR.XNSE_NOT_FOUND;
            MediaStream stream = new MediaStream { Channel = m.channel, Profile = profile, Live = live, CursorMs = m.start_utc * 1000, EndMs = m.end_utc * 1000, Paused = m.paused != 0 };
            lock (media)
            {
                stream.Id = ++lastMediaID;
                media.Add(stream.Id, stream);
            }
            m.media_id = stream.Id;
            return XNSE_ERROR.XNSE_NONE;
        }

        XNSE_ERROR ChangeMedia(XNSCMD cmd, xns_media_tag m)
        {
            MediaStream stream;
            lock (media)
            {
                if (!media.TryGetValue(m.media_id, out stream))
                    return XNSE_ERROR.XNSE_NOT_FOUND;
                if (cmd == XNSCMD.XNSC_CLOSE_MEDIA)
                    media.Remove(m.media_id);
            }
            if (cmd == XNSCMD.XNSC_CLOSE_MEDIA)
                Stop(stream);
            else
                stream.Paused = m.paused != 0;
            return XNSE_ERROR.XNSE_NONE;
        }

        void StartFrames(uint mediaID)
        {
            lock (media)
            {
                if (!media.TryGetValue(mediaID, out MediaStream stream))
                    return;
                int period = (int)(1000 / stream.Profile.FrameRate / (stream.Live ? 1 : StandInCamera.PlaybackSpeed));
                stream.Timer = new Timer(_ => Tick(stream), null, 0, Math.Max(1, period));
            }
        }

        /// <summary>After this no frame of the stream reaches the sink (checked under the sink lock).</summary>
        static void Stop(MediaStream stream)
        {
            stream.Stopped = true;
            stream.Timer?.Dispose();
        }

        void Tick(MediaStream stream)
        {
            if (stream.Paused || stream.Stopped || !Monitor.TryEnter(stream))
                return;
            try
            {
                ulong ms;
                if (stream.Live)
                    ms = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                else
                {
                    ms = camera.NextRecordedMs(stream.Channel, stream.CursorMs);
                    if (ms > stream.EndMs)
                    {
                        lock (media)
                        {
                            if (!media.Remove(stream.Id))
                                return;
                        }
                        Stop(stream);
                        RaiseEvent(XNSEVT.XNSEVT_MEDIA_END, stream.Channel, stream.Id);
                        return;
                    }
                    stream.CursorMs = ms + 1000 / stream.Profile.FrameRate;
                }
                bool key = stream.Sequence % stream.Profile.FrameRate == 0;   // one key frame a second
                byte[] frame = BuildH264(key, stream.Sequence);
                fixed (byte* data = frame)
                {
                    xns_video_header2_tag header = new xns_video_header2_tag
                    {
                        media_id = stream.Id, channel = stream.Channel, codec = stream.Profile.Codec, key_frame = key ? 1u : 0u,
                        sequence = stream.Sequence++, width = stream.Profile.Width, height = stream.Profile.Height,
                        frame_rate = stream.Profile.FrameRate, utc_sec = ms / 1000, utc_msec = (uint)(ms % 1000),
                        data_size = (uint)frame.Length, data = data,
                    };
                    lock (sinkLock)
                    {
                        if (onVideo != IntPtr.Zero && !stream.Stopped)
                            Call(((delegate* unmanaged[Cdecl]<uint, xns_video_header2_tag*, int>)onVideo), CnxID, &header);
                    }
                }
            }
            finally
            {
                Monitor.Exit(stream);
            }
        }

        /// <summary>H.264 Annex B: a key frame is SPS (baseline, level 3.0), PPS and an IDR slice; other
        /// frames one non-IDR slice. Slice bytes never hold a start code.</summary>
        static byte[] BuildH264(bool key, uint sequence)
        {
            List<byte> b = new List<byte>();
            if (key)
            {
                b.AddRange(new byte[] { 0, 0, 0, 1, 0x67, 0x42, 0x00, 0x1E });
                b.AddRange(new byte[] { 0, 0, 0, 1, 0x68, 0xCE, 0x3C, 0x80 });
                b.AddRange(new byte[] { 0, 0, 0, 1, 0x65 });
            }
            else
                b.AddRange(new byte[] { 0, 0, 0, 1, 0x41 });
            for (int i = 0; i < (key ? 64 : 24); i++)
                b.Add((byte)(0x10 + (sequence + i) % 0xE0));
            return b.ToArray();
        }

        void Respond(XNSCMD cmd, uint seq, XNSE_ERROR err, void* data, uint size)
        {
            xns_request_tag tag = new xns_request_tag { cnx_id = CnxID, command = (uint)cmd, sequence = seq, error = err, data = data, data_size = size };
            lock (sinkLock)
            {
                if (onResponse != IntPtr.Zero)
                    Call(((delegate* unmanaged[Cdecl]<xns_request_tag*, int>)onResponse), &tag);
            }
        }

        void RaiseEvent(XNSEVT type, uint channel, uint mediaID)
        {
            xns_event_tag evt = new xns_event_tag { cnx_id = CnxID, event_type = (uint)type, channel = channel, media_id = mediaID, utc_sec = StandInCamera.NowSec() };
            lock (sinkLock)
            {
                if (onEvent != IntPtr.Zero)
                    Call(((delegate* unmanaged[Cdecl]<xns_event_tag*, int>)onEvent), &evt);
            }
        }

        /// <summary>A sink that throws must not stop the connection's thread or timers.</summary>
        static void Call<T>(delegate* unmanaged[Cdecl]<T*, int> sink, T* arg) where T : unmanaged
        {
            try { sink(arg); } catch (Exception) { }
        }

        static void Call(delegate* unmanaged[Cdecl]<uint, xns_video_header2_tag*, int> sink, uint cnxID, xns_video_header2_tag* header)
        {
            try { sink(cnxID, header); } catch (Exception) { }
        }

        /// <summary>Stops the media and leaves the camera; raiseEvent sends the disconnected event.</summary>
        public void Close(bool raiseEvent)
        {
            if (Interlocked.Exchange(ref closed, 1) != 0)
                return;
            DLLImport.Remove(this);
            camera?.Detach(this);
            lock (media)
            {
                foreach (MediaStream stream in media.Values)
                    Stop(stream);
                media.Clear();
            }
            if (raiseEvent)
                RaiseEvent(XNSEVT.XNSEVT_DISCONNECTED, 0, 0);
            work.CompleteAdding();
        }
    }
}
