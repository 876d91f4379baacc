/*
 * Holds response types for recording and search queries, each rendering its lists as key=value
 * text. RecordingGeneralResponse and the timeline types write per-channel lines, while
 * OverlappedIDResponse writes one comma-separated line. CalendarSearchResponse sorts its results
 * by descending channel before any output. When it is built to ignore channels, it ORs every
 * channel's binary mask into one zero-padded string and uses that for both text and JSON.
 */
using SunapiServerWeb.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SunapiServerWeb.Datastructure
{
    public class RecordingGeneralResponse : ISunapiResponse
    {
        public class SetupData
        {
            public SetupData(int channel)
            {
                this.Channel = channel;
            }

            public int Channel;
            public float FullFrameRate;
            public string Codec;
            public string RecordOverlap;
            public string SourceProfile;
            public string NormalMode;
            public string EventMode;
            public String Resolution;
            public int FrameRate;
            public int CompressionLevel;
            public bool AudioEnable;
        }
        public List<SetupData> RecordSetup = new List<SetupData>();

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (SetupData item in RecordSetup)
            {
                // Channel is skipped because it already forms the key prefix of every line.
                foreach (KeyValuePair<String, String> param in SunapiServerWeb.Utility.AttributeUtility.GetFieldWithValue(item.GetType(), item))
                {
                    if (param.Key != "Channel")
                    {
                        sb.AppendFormat("Channel.{0}.{1}={2}\r\n", item.Channel, param.Key, param.Value);
                    }
                }
            }
            return sb.ToString();
        }
    }

    public class OverlappedIDResponse : ISunapiResponse
    {
        public List<int> OverlappedIDList = new List<int>();

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("OverlappedIDList=");
            // The last ID is written without a trailing comma: [3, 7] gives
            // "OverlappedIDList=3,7". An empty list gives just "OverlappedIDList=", and neither
            // case ends with a line break.
            for (int i = 0; i < OverlappedIDList.Count; i++)
            {
                if (i == OverlappedIDList.Count - 1)
                {
                    sb.AppendFormat("{0}", OverlappedIDList[i]);
                }
                else
                {
                    sb.AppendFormat("{0},", OverlappedIDList[i]);
                }
            }
            return sb.ToString();
        }

    }

    public class CalendarSearchResponse: ISunapiResponse
    {
        /// <summary>
        /// Matches only 1 to 32 characters of 0 and 1, so every accepted string fits a UInt32 when
        /// parsed in base 2.
        /// </summary>
        private static readonly Regex binary = new Regex("^[01]{1,32}$", RegexOptions.Compiled);
        /// <summary>
        /// Set once at construction, it chooses between per-channel output and a single merged mask
        /// in both ToText and ToJson.
        /// </summary>
        private readonly bool ignoreChannelBasedResults;

        public CalendarSearchResponse(bool ignoreChannelBasedResults)
        {
            this.ignoreChannelBasedResults = ignoreChannelBasedResults;
        }

        public List<CalendarSearchResult> CalenderSearchResults = new List<CalendarSearchResult>();

        private void Sort()
        {
            // Orders by Channel descending, so channels 1, 3, 2 become 3, 2, 1. The list is
            // re-sorted in place on every ToText or ToJson call.
            CalenderSearchResults.Sort((CalendarSearchResult x, CalendarSearchResult y) => (x.Channel > y.Channel) ? -1 : ((x.Channel < y.Channel) ? 1 : 0));
        }

        public override string ToJson()
        {
            Sort();
            // Without merging, JSON output is left to the base ToJson, now working on the sorted
            // list.
            if (!ignoreChannelBasedResults) return base.ToJson();

            var result = GetIgnoreChannelBasedResults();
            var sb = new StringBuilder();
            var stringWriter = new global::System.IO.StringWriter(sb);
            using (var jsonTextWriter = new Newtonsoft.Json.JsonTextWriter(stringWriter))
            {
                jsonTextWriter.WriteStartObject();
                jsonTextWriter.WritePropertyName("Result");
                jsonTextWriter.WriteValue(result);
                jsonTextWriter.WriteEndObject();
                jsonTextWriter.Close();
                stringWriter.Dispose();
            }
            return sb.ToString();
        }

        public override string ToText()
        {
            Sort();
            StringBuilder sb = new StringBuilder();
            if (!ignoreChannelBasedResults)
            {
                foreach (CalendarSearchResult result in CalenderSearchResults)
                {
                    sb.AppendFormat("Channel.{0}.Result={1}\r\n", result.Channel, result.Result);
                }
            }
            else
            {
                // The merged form has no channel prefix and no trailing line break.
                sb.AppendFormat("Result={0}", GetIgnoreChannelBasedResults());
            }
            return sb.ToString();
        }

        private string GetIgnoreChannelBasedResults()
        {
            uint totalResult = 0, current = 0;
            foreach (CalendarSearchResult result in CalenderSearchResults)
            {
                // Null entries, empty results and anything that is not a 1-to-32-digit binary
                // string are skipped and contribute no bits.
                if (result != null && !string.IsNullOrEmpty(result.Result) && binary.IsMatch(result.Result))
                {
                    // Example: "101" and "011" parse to 5 and 3, and OR-ing them gives 7.
                    current = Convert.ToUInt32(result.Result, 2);
                    totalResult |= current;
                }
            }

            // Base-2 conversion drops leading zeros, so 7 becomes "111" and no set bits becomes
            // "0".
            string resultString = Convert.ToString(totalResult, 2);
            string stringResult = resultString;
            // Left-pads with zeros up to 31 digits, so "111" becomes 28 zeros followed by "111". A
            // 32-digit mask whose top bit is set stays at 32 digits.
            for (int i = 0; i < 31 - resultString.Length; i++)
            {
                stringResult = $"0{stringResult}";
            }
            return stringResult;
        }
    }

    /// <summary>
    /// Holds one channel's calendar result; only Result values that are binary digit strings take
    /// part in the merged mask.
    /// </summary>
    public class CalendarSearchResult
    {
        public CalendarSearchResult() { }
        public CalendarSearchResult(int channel, string result)
        {
            Channel = channel;
            Result = result;
        }
        public int Channel;
        public string Result;
    }
    public class TimelineResponse : ISunapiResponse
    {
        public List<TimelineSearchResult> TimelineSearchResults = new List<TimelineSearchResult>();

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            // TotalCount is the number of channel entries, not the number of result rows written
            // below it.
            sb.AppendFormat("TotalCount={0}\r\n", TimelineSearchResults.Count);
            foreach (TimelineSearchResult result in TimelineSearchResults)
            {
                foreach (TimelineData data in result.Results)
                {
                    // Each TimelineData writes three lines, StartTime, EndTime and Type, keyed by
                    // its channel and its Result index.
                    sb.AppendFormat("Channel.{0}.Result.{1}.StartTime={2}\r\n", result.Channel, data.Result, data.StartTime);
                    sb.AppendFormat("Channel.{0}.Result.{1}.EndTime={2}\r\n", result.Channel, data.Result, data.EndTime);
                    sb.AppendFormat("Channel.{0}.Result.{1}.Type={2}\r\n", result.Channel, data.Result, data.Type);
                }
            }
            return sb.ToString();
        }
    }

    public class TimelineSearchResult
    {
        public int Channel;
        public List<TimelineData> Results = new List<TimelineData>();
    }

    public class TimelineData
    {
        public int Result;
        public string StartTime;
        public string EndTime;
        public string Type;
    }
}
