/*
 * Reads a WAV file whose header is taken to be a fixed sequence: the RIFF header, then the fmt
 * chunk, then the data chunk header, with no searching for chunks. After the constructor reads
 * that header, the shared stream sits at the first sample byte. GetNextFrame returns raw slices of
 * about 50 ms. GetNextAudioFrame returns 16-bit PCM resampled by picking source samples. Both read
 * through m_binReader, which wraps the base class's m_fsReader, so they advance the same position.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
    public class WavReader : BaseReader
    {
		#region Struct and enumerator ---------------------------
		
		#endregion

		#region Member variable
		protected BinaryReader m_binReader;
		#endregion
		#region Property
		#endregion

		#region Definition
		#endregion

		#region [+] Constructor & Destructor -------------------
		public WavReader()
		:base()
		{
		}
		public WavReader(String strFileName)
		:base()
		{
			// If Init fails, the method returns early, m_binReader stays null and no header is
			// read.
			if( Init( strFileName ) == false )										// File Open
				return;

			try
			{
				m_binReader = new BinaryReader( this.m_fsReader );
				ReadStreamDataHeader();
			}
			catch (Exception ex)
			{
				Trace.WriteLine( "[EXCEPTION] WavReader.Init() : " + ex.Message );

				// A header read failure closes and clears both readers, so the object is left
				// without an open file.
				if( this.m_fsReader != null ) this.m_fsReader.Close();
				this.m_fsReader = null;

				if( this.m_binReader != null )  this.m_binReader.Close();
				this.m_binReader = null;
			}
		}

		~WavReader()
		{
			Close();

			if( this.m_binReader != null )  this.m_binReader.Close();
			this.m_binReader = null;
		}
		#endregion
		#region Private method --------------------------------
		// -> WAV File -> "RIFF" Chunk에 대한 정보를 읽어들인다.
		// -> WAV File -> "FMT " Chunk에 대한 정보를 읽어들인다.
		// -> WAV File -> "data" Chunk에 대한 정보를 읽어들인다.	

		public int chunkID;
		public int fileSize;
		public int riffType;

		public int fmtID;
		public int fmtSize;
		public short fmtCode;
		public short channels;
		public int sampleRate;
		public int fmtAvgBPS;
		public short fmtBlockAlign;
		public short bitDepth;

		public int dataID;
		public int dataSize;

		#endregion

		#region [+] Open & Close method ----------------------------

		#endregion
		#region [+] Read method ----------------------------

		/// <summary>
		/// The RIFF, fmt and data ids are stored as raw little-endian ints and not checked, so the
		/// fields are only meaningful for files laid out in exactly this order.
		/// </summary>
		private void ReadStreamDataHeader()
		{
			chunkID = m_binReader.ReadInt32();
			fileSize = m_binReader.ReadInt32();
			riffType = m_binReader.ReadInt32();

			// Chunk FMT
			fmtID = m_binReader.ReadInt32();
			fmtSize = m_binReader.ReadInt32();
			fmtCode = m_binReader.ReadInt16();
			channels = m_binReader.ReadInt16();
			sampleRate = m_binReader.ReadInt32();
			fmtAvgBPS = m_binReader.ReadInt32();
			fmtBlockAlign = m_binReader.ReadInt16();
			bitDepth = m_binReader.ReadInt16();

			// With an 18-byte fmt chunk, a 16-bit extra-size word follows, and that many bytes are
			// skipped to reach the data chunk header. Other fmt sizes read nothing extra.
			if ( this.fmtSize == 18 )
			{
				// Fill out uninterested header bytes.
				Int16 fmtExtraSize = m_binReader.ReadInt16();
				m_binReader.ReadBytes(fmtExtraSize);
			}

			// Chunk Data
			dataID = m_binReader.ReadInt32();
			dataSize = m_binReader.ReadInt32();

			// Format code 1 maps to PCM, 7 to G711_IPCAM, and any other code to NONE.
			if ( fmtCode == 1)
			{
				m_nAudioCodec = CODEC_TYPE.PCM;
			}
			else if ( fmtCode == 7 )
			{
				m_nAudioCodec = CODEC_TYPE.G711_IPCAM;
			}
			else
			{
				m_nAudioCodec = CODEC_TYPE.NONE;
			}
		}

		public override BaseFrame GetNextFrame(MEDIA_TYPE nMediaType)
		{
			if( m_fsReader.Position >= m_fsReader.Length )														// 더이상 읽을 위치가 없음.
			{
				return null;
			}

			try
			{
				AudioFrame audioFrame = new AudioFrame();
				audioFrame.m_nCodecType = m_nAudioCodec;
				audioFrame.m_nTimeStamp = 0;
				audioFrame.m_nChannel = (ushort)this.channels;
				audioFrame.m_nSampling = (ushort)this.sampleRate;
				audioFrame.m_nBits = (ushort)this.bitDepth;
				// One twentieth of a second of bytes, trimmed to whole sample frames. For 11025 Hz
				// stereo 16-bit: 44100 B/s / 20 = 2205, minus 2205 % 4 = 1, gives 2204. Math.Max
				// keeps the modulus from being zero when the block size works out to 0.
				int nFrameBytes = (sampleRate * channels * bitDepth / 8) / 20;
				nFrameBytes -= nFrameBytes % Math.Max( 1, channels * bitDepth / 8 );
				// ReadBytes returns fewer bytes, possibly zero, when fewer remain.
				audioFrame.m_btFrame = m_binReader.ReadBytes( nFrameBytes );	// WAV File의 경우 Header로부터 FPS를 추출할 바에 정해진 것을 하도록 하자.

				return	audioFrame;
			}
			catch (Exception ex)
			{
				Trace.WriteLine( "[EXCEPTION] WavReader.ReadVideoFrame : " + ex.Message );

				return ( (BaseFrame)null );
			}
		}

		/// <summary>
		/// Works only for a 16-bit PCM source when 16 bits are requested; otherwise it returns
		/// null. Each call reads nTargetDurationMilSec worth of source and keeps the source channel
		/// count.
		/// </summary>
		public BaseFrame GetNextAudioFrame(int nTargetSampleRate, int nTargetBitRate, int nTargetDurationMilSec)
		{
			if( m_fsReader.Position >= m_fsReader.Length )														// 더이상 읽을 위치가 없음.
			{
				return null;
			}

			// A duration over 1000 ms makes 1000 / nTargetDurationMilSec zero, so the division
			// below throws and the catch returns null. A duration that does not divide 1000 is
			// rounded, e.g. 30 ms covers 1/33 s.
			nTargetDurationMilSec = ( nTargetDurationMilSec <= 0 ) ? 50 : nTargetDurationMilSec;				// Default 값 설정..

			try
			{
				if( this.fmtCode == 1 && this.bitDepth == 16 && nTargetBitRate == 16 )							// PCM 16bit Resampling
				{
					// For example, 16000 Hz mono at 20 ms gives 32000 / 50 = 640 bytes, which is
					// 320 samples.
					int nSrcBytes = (sampleRate * channels * bitDepth / 8) / ( 1000 / nTargetDurationMilSec );
					nSrcBytes -= nSrcBytes % ( channels * bitDepth / 8 );
					byte[] srcByteData = m_binReader.ReadBytes( nSrcBytes );
					
					short[] srcShortData = new short[srcByteData.Length / 2];
					System.Buffer.BlockCopy(srcByteData, 0, srcShortData, 0, srcShortData.Length * 2);

					short[] tempShortData = new short[nTargetSampleRate / ( 1000 / nTargetDurationMilSec ) * channels];
					
					// Source step per output sample, scaled by 10000. Going from 16000 to 8000 Hz
					// gives 20000, so output sample k takes source sample 2k, with no filtering.
					int nSample = sampleRate * 10000 / nTargetSampleRate;										// 소숫점을 표현하기 위해서 10000을 곱해 준다.
					int nDstIdx = 0;
					for( nDstIdx = 0; nDstIdx < tempShortData.Length / channels; nDstIdx++ )
					{
						int nSrcIdx = ( nDstIdx * nSample ) / 10000;

						// Near end of file the source can run short. The output is then cut at
						// nDstIdx sample frames, so the last frame may be shorter.
						if( ( nSrcIdx + 1 ) * channels > srcShortData.Length ) break;

						for( int nCh = 0; nCh < channels; nCh++ )
							tempShortData[nDstIdx * channels + nCh] = srcShortData[nSrcIdx * channels + nCh];
					}
					
					// Sized from the sample frames actually written, so a short read at end of
					// file gives a shorter frame rather than trailing zeros.
					byte[] dstByteData = new byte[nDstIdx * channels * 2];
					System.Buffer.BlockCopy(tempShortData, 0, dstByteData, 0, dstByteData.Length);

					AudioFrame audioFrame = new AudioFrame();
					audioFrame.m_nCodecType = CODEC_TYPE.PCM;
					audioFrame.m_nTimeStamp = 0;
					audioFrame.m_nChannel = (ushort)this.channels;
					audioFrame.m_nSampling = (ushort)nTargetSampleRate;
					audioFrame.m_nBits = (ushort)nTargetBitRate;
					audioFrame.m_btFrame = dstByteData;

					return	audioFrame;
				}
				else
				{
					return null;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine( "[EXCEPTION] WavReader.GetNextAudioFrame : " + ex.Message );

				return ( (BaseFrame)null );
			}
		}

		#endregion
	}
}
