/*
 * Declares marshalling layouts for metadata and video frame headers, a codec flag enum, a WAV file
 * writer and an AES decryptor. WavWriter works in three steps: Init creates the file and writes a
 * 44-byte header with zero sizes, WriteAudioFrame appends raw audio and takes the format from the
 * first accepted frame, and Close rewrites the header with the final sizes before releasing the
 * stream. OpenSSLDecryptor turns a password and a fixed salt into a 32-byte key and a 16-byte IV
 * by repeated SHA1 hashing, then decrypts the whole buffer with AES-CBC.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    public struct XNS_METADATA_HEADER
    {
        /// <summary>
        /// ByValTStr reserves 8 characters including the terminating null, so at most 7 characters
        /// of vendor_name survive marshalling.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string vendor_name;
        public uint major_ver;
        public uint minor_ver;
        public uint header_size;
        public uint media_type;
        public uint time_stamp;
        public uint camera_index;
        public uint frame_size;

        /// <summary>
        /// Marshalled inline as exactly 172 bytes, so the array must match that length when the
        /// struct is marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 172)]
        public byte[] time_zone;
        public uint content_type;
        public uint rec_time;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] reserved;
    };

    /// <summary>
    /// The four single-byte fields after frame_type fill exactly one 4-byte slot, so frame_rate and
    /// the uints after it stay 4-byte aligned under the default sequential layout.
    /// </summary>
    public struct XNS_VIDEO_HEADER
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
        public string vendor_name;
        public uint major_ver;
        public uint minor_ver;
        public uint header_size;
        public uint media_type;
        public uint camera_index;
        /// <summary>
        /// The enum is uint-backed, so this field takes 4 bytes like its neighbours.
        /// </summary>
        public XNSE_MEDIA_CODEC codec_type;
        public uint replay_sequence;
        public uint time_stamp;
        public uint frame_size;
        public uint frame_type;
        public byte igroup_count;
        public byte pgroup_count;
        public byte exist_bframe;
        public byte reserved1;
        public uint frame_rate;
        public uint is_audiosrc;
        public uint is_videoloss;
        public uint is_alarm;
        public uint is_motion;
        public uint is_motion_region;
        public uint frame_width;
        public uint frame_height;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 172)]
        public byte[] time_zone;
        public uint rec_time;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public uint[] water_mark;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public uint[] reserved;
    };

    /// <summary>
    /// Each non-zero value is a distinct single bit; video codecs use the low bits up to 0x800 and
    /// audio codecs start at 0x10000.
    /// </summary>
    public enum XNSE_MEDIA_CODEC : uint
    {
        XNSE_CODEC_UNKNOWN = 0x00000000U, /* 0 */
        XNSE_CODEC_JPEG = 0x00000001U, /* 1 */
        XNSE_CODEC_MJPEG = 0x00000002U, /* 2 */
        XNSE_CODEC_MP4V = 0x00000004U, /* 4 */
        XNSE_CODEC_MP4V_ASP = 0x00000008U, /* 8 */
        XNSE_CODEC_PENTA = 0x00000010U, /* 16 */
        XNSE_CODEC_SOLO = 0x00000020U, /* 32 */
        XNSE_CODEC_H264 = 0x00000040U, /* 64 */
        XNSE_CODEC_HIKMPG = 0x00000080U, /* 128 */
        XNSE_CODEC_H265 = 0x00000400U, /* 1024 */
        XNSE_CODEC_VP8 = 0x00000800U, /* 2048 */
        XNSE_CODEC_G711 = 0x00010000U, /* 65536 */
        XNSE_CODEC_G726 = 0x00020000U, /* 131072 */
        XNSE_CODEC_PCM = 0x00040000U, /* 262144 */
        XNSE_CODEC_G726_504X = 0x00080000U, /* 524288 */
        XNSE_CODEC_IMA_ADPCM = 0x00100000U, /* 1048576 */
        XNSE_CODEC_G723 = 0x00200000U, /* 2097152 */
        XNSE_CODEC_G723_SVR = 0x00400000U, /* 4194304 */
        XNSE_CODEC_PCM_WESP = 0x00800000U, /* 8388608 */
        XNSE_CODEC_G726_SNR = 0x01000000U, /* 16777216 */
        XNSE_CODEC_DVI4_HISILICON = 0x02000000U, /* 33554432 */
        XNSE_CODEC_G711U_HISILICON = 0x04000000U, /* 67108864 */
        XNSE_CODEC_G726_VER = 0x08000000U, /* 134217728 */
        XNSE_CODEC_G711_IPCAM = 0x10000000U, /* 268435456 */
        XNSE_CODEC_AAC = 0x20000000U, /* 536870912 */
    };

    /// <summary>
    /// The public fields mirror the standard RIFF/WAVE header in write order, and the int constants
    /// are its four-character chunk tags, written little-endian by BinaryWriter.
    /// </summary>
    public class WavWriter : BaseWriter
    {
        public int fileSize;
        public short fmtCode;
        public short channels;
        public int sampleRate;
        public int fmtAvgBPS;
        public short fmtBlockAlign;
        public short bitDepth;
        public int dataSize;
        public int chunkID = 0x46464952;
        public int riffType = 0x45564157;
        public int fmtID = 0x20746D66;
        /// <summary>
        /// Body size of a plain fmt chunk: 2+2+4+4+2+2 = 16 bytes, from fmtCode through bitDepth.
        /// </summary>
        public int fmtSize = 16;
        public int dataID = 0x61746164;

        /// <summary>
        /// Wraps the base class's m_fsWriter, so header writes and raw frame writes share one
        /// stream position.
        /// </summary>
        protected System.IO.BinaryWriter m_binWriter;

        public WavWriter()
        {
        }

        public WavWriter(string strFileName)
        {
            Init(strFileName);
        }

        /// <summary>
        /// Close rewrites the header if the file is still open; it also nulls m_binWriter, so the
        /// check below matters only when Close returned early.
        /// </summary>
        ~WavWriter()
        {
            Close();
            if (m_binWriter != null)
            {
                m_binWriter.Close();
            }
            m_binWriter = null;
        }

        /// <summary>
        /// Close runs first, so reusing a writer finishes the previous file before a new one is
        /// created; failures are only traced, which can leave the writer with no open stream.
        /// </summary>
        public void Init(string strFileName)
        {
            try
            {
                Close();

                m_strOrgFileName = string.Copy(strFileName);
                m_strFileName = m_strOrgFileName;

                if (File.Exists(m_strFileName))
                {
                    File.Delete(m_strFileName);
                }

                m_fsWriter = new FileStream(m_strFileName, FileMode.Create, System.IO.FileAccess.ReadWrite);
                m_binWriter = new System.IO.BinaryWriter(m_fsWriter);

                // Writes the 44 header bytes with format fields and sizes still at their current
                // values, so audio data starts at byte 44; Close overwrites these bytes later.
                WriteStreamDataHeader();
            }

            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] BaseWriter.Init() : " + ex.Message);
            }
        }

        /// <summary>
        /// Returns 0 on success, 0x100 for a null frame, 0x102 for a codec other than PCM or
        /// G711_IPCAM, 0x424 for an IOException and 0x42C for any other exception.
        /// </summary>
        public override int WriteAudioFrame(AudioFrame frame)
        {
            if (frame == null)
            {
                // NGS_SWGM_NETWORK_ERROR
                return 0x00000100;
            }

            if (frame.m_nCodecType != CODEC_TYPE.PCM && frame.m_nCodecType != CODEC_TYPE.G711_IPCAM)
            {
                // NGS_SWGM_NOT_SUPPORTED_MEDIA
                return 0x00000102;
            }

            try
            {
                // m_bFirstFrame becomes true after the first accepted frame, so format fields come
                // only from that frame and later frames' channel, rate and bit depth are ignored.
                if (!m_bFirstFrame)
                {
                    channels = (short)frame.m_nChannel;
                    sampleRate = (int)frame.m_nSampling;
                    bitDepth = (short)frame.m_nBits;
                    // Example: 8000 Hz, 1 channel, 16 bits gives 8000*1*16/8 = 16000 bytes per
                    // second, and block align 1*16/8 = 2.
                    fmtAvgBPS = sampleRate * channels * bitDepth / 8;
                    fmtBlockAlign = (short)((frame.m_nChannel * frame.m_nBits) / 8);

                    if (frame.m_nCodecType == CODEC_TYPE.PCM)
                    {
                        fmtCode = 0x0001;
                    }
                    else if (frame.m_nCodecType == CODEC_TYPE.G711_IPCAM)
                    {
                        // Tag 1 is the WAVE code for integer PCM and tag 7 the code for µ-law
                        // G.711.
                        fmtCode = 0x0007;
                    }

                    m_bFirstFrame = true;
                }

                // Bytes bypass m_binWriter and go straight to the file stream after the header;
                // dataSize keeps the running total that Close puts in the header.
                m_fsWriter.Write(frame.raw, 0, frame.raw.Length);
                dataSize += frame.raw.Length;
            }

            catch (IOException exc)
            {
                Trace.WriteLine("[EXCEPTION] WavWriter.WriteAudioFrame : " + exc.Message);
                return 0x00000424;
            }

            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] WavWriter.WriteAudioFrame : " + ex.Message);
                return 0x0000042C;
            }

            return 0;
        }

        /// <summary>
        /// Seeks to offset 0 and leaves the stream at byte 44 without seeking back, so it is only
        /// called at Init and as the last write in Close.
        /// </summary>
        private void WriteStreamDataHeader()
        {
            m_fsWriter.Seek(0, System.IO.SeekOrigin.Begin);
            m_binWriter.Write(chunkID);
            m_binWriter.Write(fileSize);
            m_binWriter.Write(riffType);
            m_binWriter.Write(fmtID);
            m_binWriter.Write(fmtSize);
            m_binWriter.Write(fmtCode);
            m_binWriter.Write(channels);
            m_binWriter.Write(sampleRate);
            m_binWriter.Write(fmtAvgBPS);
            m_binWriter.Write(fmtBlockAlign);
            m_binWriter.Write(bitDepth);
            m_binWriter.Write(dataID);
            m_binWriter.Write(dataSize);
        }

        public override string Close()
        {
            if (m_fsWriter == null)
                return null;

            try
            {
                // The RIFF size counts everything after its own 8 bytes: 36 header bytes plus
                // data; with 16000 data bytes it is 16036 and the file is 16044 bytes long.
                fileSize = 36 + dataSize;
                WriteStreamDataHeader();
                if (m_binWriter != null)
                {
                    m_binWriter.Close();
                }
                m_binWriter = null;
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] WavWriter.Close : " + ex.Message);
            }

            // Runs even when the header rewrite failed; Close returns null on every path.
            base.Close();
            return null;
        }
    }

    /// <summary>
    /// Decrypts data that was encrypted with AES-256-CBC using an OpenSSL-style password-based key.
    /// </summary>
    public class OpenSSLDecryptor
    {
        public byte[] OpenSSLDecrypt(byte[] encryptedBytes, byte[] btPassword)
        {
            // 암호화 실패하거나 Salt 인식 실패하는 현상으로.. 고정 Salt를 사용하도록 변경..
            byte[] salt = Encoding.ASCII.GetBytes("SALTPHLD");

            // Uses 5 hash rounds per block. The result is null when decryption fails, but an empty
            // or null cipher text throws instead.
            byte[] key, iv;
            DeriveKeyAndIV(btPassword, salt, 5, out key, out iv);

            return DecryptStringFromBytesAes(encryptedBytes, key, iv);
        }

        /// <summary>
        /// Derives a key and iv based on passed in salt and count for data, in the manner of
        /// OpenSSL's key derivation, with SHA1 as the digest.
        /// </summary>
        /// <param name="data">The password bytes</param>
        /// <param name="salt">The salt, may be null</param>
        /// <param name="count">Number of hash iterations</param>
        /// <param name="key">out => derived key</param>
        /// <param name="iv">out => derived iv</param>
        private static void DeriveKeyAndIV(byte[] data, byte[] salt, int count, out byte[] key, out byte[] iv)
        {
            // Collects the derived bytes until there are 48 of them: 32 for the key and 16 for the
            // IV.
            List<byte> hashList = new List<byte>();
            byte[] currentHash = new byte[0];

            // Copy the pass bytes and salt bytes into a single array.
            byte[] dataArray = new byte[data.Length + (salt != null ? salt.Length : 0)];

            Buffer.BlockCopy(data, 0, dataArray, 0, data.Length);

            if (salt != null)
            {
                Buffer.BlockCopy(salt, 0, dataArray, data.Length, salt.Length);
            }

            // Generate the hashes for the number of iterations we want, with a 
            // hash consisting of the previous hash, the password and the salt
            SHA1 MD5 = new SHA1CryptoServiceProvider();

            // First block: SHA1 over password||salt, then rehashed count-1 more times, so 5 rounds
            // in total for count 5.
            currentHash = MD5.ComputeHash(dataArray);

            // Keeping hashing until we've got enough in our list to return.
            for (int i = 1; i < count; i++)
            {
                currentHash = MD5.ComputeHash(currentHash);
            }

            // SHA1 yields 20 bytes per block, so reaching 48 takes three blocks (20, 40, 60); the
            // last 12 bytes are never used.
            hashList.AddRange(currentHash);

            // Prepare for processing residual bytes for AES 256.
            while (hashList.Count < 48)
            {
                // Each later block hashes the previous block||password||salt, then gets the same
                // count-1 extra rounds.
                dataArray = new byte[currentHash.Length + data.Length + (salt != null ? salt.Length : 0)];
                Buffer.BlockCopy(currentHash, 0, dataArray, 0, currentHash.Length);
                Buffer.BlockCopy(data, 0, dataArray, currentHash.Length, data.Length);
                if (salt != null)
                {
                    Buffer.BlockCopy(salt, 0, dataArray, currentHash.Length + data.Length, salt.Length);
                }

                currentHash = MD5.ComputeHash(dataArray);

                for (int i = 1; i < count; i++)
                {
                    currentHash = MD5.ComputeHash(currentHash);
                }

                hashList.AddRange(currentHash);
            }

            // Releases the hash instance once all blocks are produced.
            MD5.Clear();
            MD5.Dispose();

            // Returning the Key part. (Key = First 128 bits of array taken (256 for AES256)
            key = new byte[32]; // 32 for AES256
            iv = new byte[16]; // Always 16 bytes.
            hashList.CopyTo(0, key, 0, 32); // 32 for AES256
            hashList.CopyTo(32, iv, 0, 16); // 32 is where you start for IV (16 for AES256) and 16 is how much you copy (always 16 bytes)
        }

        /// <summary>
        /// Throws ArgumentNullException for null or empty inputs, then decrypts the whole buffer in
        /// one call; any cryptographic failure, such as bad padding from a wrong key, is traced and
        /// gives a null result.
        /// </summary>
        private static byte[] DecryptStringFromBytesAes(byte[] cipherText, byte[] key, byte[] iv)
        {
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }

            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException("key");
            }

            if (iv == null || iv.Length == 0)
            {
                throw new ArgumentNullException("iv");
            }

            // Declare AES object.
            RijndaelManaged aesAlg = null;

            // Declare the string used to hold the decrypted text.
            byte[] decryptedStringByte = null;

            try
            {
                // Create an RijndaelManaged object with the specified key and IV.
                aesAlg = new RijndaelManaged { Mode = CipherMode.CBC, KeySize = 256, BlockSize = 128, Key = key, IV = iv };

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // TransformFinalBlock processes every block and removes the padding, which is
                // PKCS7 by default for RijndaelManaged.
                decryptedStringByte = decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length);
            }

            catch (Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] DecryptStringFromBytesAes : " + ex.Message);
            }

            finally
            {
                // Clear the RijndaelManaged object.
                if (aesAlg != null)
                {
                    // Runs whether or not decryption succeeded, so the algorithm's resources are
                    // always released.
                    aesAlg.Clear();
                }
            }

            return decryptedStringByte;
        }
    }
}
