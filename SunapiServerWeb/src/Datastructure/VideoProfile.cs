/*
 * Holds per-channel video profile assignments and per-profile encoding settings, each rendered as
 * CRLF-terminated key=value text. VideoProfilePolicy writes four fixed lines per channel: the
 * network, live and record profile numbers, then the live mode string whose named values are in
 * LiveMode. VideoProfile writes the fields of each channel profile under a Channel.N.Profile.P.
 * prefix, taking names and values from AttributeUtility.GetFieldWithValue.
 */
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class VideoProfilePolicy:ISunapiResponse
    {
        public class Policy
        {
            public int Channel;
            public int NetworkProfile;
            public int LiveProfile;
            public int RecordProfile;
            public string LiveMode;
        }

        /// <summary>
        /// Gives constant strings for Policy.LiveMode. The field is a plain string, so other values
        /// are not rejected.
        /// </summary>
        public class LiveMode
        {
            public static readonly string Auto = "Auto";
            public static readonly string Manual = "Manual";
            public static readonly string Record = "Record";
        }

        public List<Policy> VideoProfilePolicies = new List<Policy>();

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var policy in VideoProfilePolicies)
            {
                // Example: channel 0 with profiles 1, 2, 3 and mode Auto writes
                // Channel.0.NetworkProfile=1 through Channel.0.LiveMode=Auto.
                sb.AppendFormat("Channel.{0}.NetworkProfile={1}\r\n", policy.Channel, policy.NetworkProfile);
                sb.AppendFormat("Channel.{0}.LiveProfile={1}\r\n", policy.Channel, policy.LiveProfile);
                sb.AppendFormat("Channel.{0}.RecordProfile={1}\r\n", policy.Channel, policy.RecordProfile);
                sb.AppendFormat("Channel.{0}.LiveMode={1}\r\n", policy.Channel, policy.LiveMode);
            }
            return sb.ToString();
        }
    }

    public class VideoProfile: ISunapiResponse
    {
        public class Profile
        {
            public int Channel;
            public List<ChannelProfile> Profiles = new List<ChannelProfile>();
        }

        public class ChannelProfile
        {
            public int Profile;
            public String Name;
            public String EncodingType;
            public String Resolution;
            public int FrameRate;
            public int CompressionLevel;
            public int Bitrate;
            public String ViewModeType;
            public int ViewModeIndex;
            public bool IsDigitalPTZProfile;
        }

        public List<Profile> VideoProfiles = new List<Profile>();

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(Profile profile in VideoProfiles)
            {
                foreach(ChannelProfile channelProfile in profile.Profiles)
                {
                    Dictionary<String, String> params2 = AttributeUtility.GetFieldWithValue(channelProfile.GetType(), channelProfile);
                    foreach (KeyValuePair<String, String> param in params2)
                    {
                        // No key is filtered out here, unlike the per-channel writers that drop
                        // Channel. Every returned entry is written under its channel and profile
                        // prefix.
                        sb.AppendFormat("Channel.{0}.Profile.{1}.{2}={3}\r\n", profile.Channel, channelProfile.Profile, param.Key, param.Value);
                    }
                }
            }
            return sb.ToString();
        }
    }
}
