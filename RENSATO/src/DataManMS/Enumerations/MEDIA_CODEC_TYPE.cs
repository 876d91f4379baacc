/*
 * Codec identifiers for video and audio streams, zero meaning unknown. Video codecs go up to 0x14
 * and audio codecs start at 0x41, so the two groups occupy separate ranges. Values are explicit
 * rather than positional, leaving gaps such as 0x05 to 0x10 unassigned.
 */
namespace DataManMS.Enumerations
{
   
   public enum MEDIA_CODEC_TYPE
   {
      MEDIA_CODEC_UNKNOWN                    = 0x00000000,
      MEDIA_CODEC_JPEG                       = 0x00000001,
      MEDIA_CODEC_MJPEG                      = 0x00000002,
      MEDIA_CODEC_MPEG                       = 0x00000003,
      MEDIA_CODEC_MPEG_ASP                   = 0x00000004,
      MEDIA_CODEC_MPEG_PENTA                 = 0x00000011,
      MEDIA_CODEC_MPEG_SOLO                  = 0x00000012,
      MEDIA_CODEC_H264                       = 0x00000013,
      MEDIA_CODEC_H265                       = 0x00000014,
      /// <summary>
      /// Audio identifiers begin here at 0x41 (65); H265 above is 0x14 (20).
      /// </summary>
      MEDIA_CODEC_PCM                        = 0x00000041,
      MEDIA_CODEC_ADPCM                      = 0x00000042,
      MEDIA_CODEC_G711_PENTA                 = 0x00000043,
      MEDIA_CODEC_G711_IPCAM                 = 0x00000044,
      MEDIA_CODEC_G723_SOLO                  = 0x00000045,
      MEDIA_CODEC_G726_4XXX                  = 0x00000046,
      MEDIA_CODEC_G726_504X                  = 0x00000047,
      MEDIA_CODEC_ADPCM_IMA                  = 0x00000048,
      MEDIA_CODEC_G726_VER                   = 0x00000049,
      MEDIA_CODEC_AAC                        = 0x0000004A
   };

}
