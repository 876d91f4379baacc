/*
 * Models audio input and output channel settings and renders them as text. Both response types
 * share the AudioInfo fields and write the same CRLF-terminated "Channel.N.Key=value" lines per
 * entry in list order; they differ only in the EncodingType or DecodingType key. A disabled
 * channel writes just its Enable line. An enabled one adds SampleRate, the coding type and
 * Bitrate, plus Gain when it has a value.
 */
using System.Collections.Generic;
using System.Text;

namespace SunapiServerWeb.Datastructure
{
    public class AudioInfo
    {

        public int Channel;
        public bool Enable;
        public int? SampleRate;
        public int? Bitrate;
        /// <summary>
        /// Defaults to 1, so a new entry writes a Gain line unless the caller sets Gain to null.
        /// </summary>
        public int? Gain = 1;
    }

    public class AudioInputResponse : ISunapiResponse
    {
        public class AudioInput : AudioInfo
        {
            public string EncodingType;
        }
        public List<AudioInput> AudioInputs = new List<AudioInput>();

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach(AudioInput audioInput in AudioInputs)
            {
                sb.AppendFormat("Channel.{0}.Enable={1}\r\n", audioInput.Channel, audioInput.Enable);
                // Settings are skipped for disabled channels, so a channel with Enable false
                // yields exactly one line.
                if(audioInput.Enable) {
                    // A null SampleRate or Bitrate still writes its key, with an empty value after
                    // the equals sign.
                    sb.AppendFormat("Channel.{0}.SampleRate={1}\r\n", audioInput.Channel, audioInput.SampleRate);
                    sb.AppendFormat("Channel.{0}.EncodingType={1}\r\n", audioInput.Channel, audioInput.EncodingType);
                    sb.AppendFormat("Channel.{0}.Bitrate={1}\r\n", audioInput.Channel, audioInput.Bitrate);
                    if (audioInput.Gain.HasValue)
                        sb.AppendFormat("Channel.{0}.Gain={1}\r\n", audioInput.Channel, audioInput.Gain);
                }
            }
            return sb.ToString();
        }
    }

    public class AudioOutputResponse: ISunapiResponse
    {
        public class AudioOutput : AudioInfo
        {
            public string DecodingType;
        }

        public List<AudioOutput> AudioOutputs = new List<AudioOutput>();

        public override string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (AudioOutput audioOutput in AudioOutputs)
            {
                sb.AppendFormat("Channel.{0}.Enable={1}\r\n", audioOutput.Channel, audioOutput.Enable);
                if (audioOutput.Enable) {
                    sb.AppendFormat("Channel.{0}.SampleRate={1}\r\n", audioOutput.Channel, audioOutput.SampleRate);
                    sb.AppendFormat("Channel.{0}.DecodingType={1}\r\n", audioOutput.Channel, audioOutput.DecodingType);
                    sb.AppendFormat("Channel.{0}.Bitrate={1}\r\n", audioOutput.Channel, audioOutput.Bitrate);
                    // Same Gain rule as the input side: a null Gain drops the line entirely rather
                    // than writing an empty value.
                    if (audioOutput.Gain.HasValue)
                        sb.AppendFormat("Channel.{0}.Gain={1}\r\n", audioOutput.Channel, audioOutput.Gain);
                }
            }
            return sb.ToString();
        }
    }
}
