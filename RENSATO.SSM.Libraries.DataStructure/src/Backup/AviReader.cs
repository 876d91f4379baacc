/*
 * Parses an AVI (RIFF) file into header facts and a sequence of video and audio frames.
 * ReadFileInfo walks the top-level and hdrl chunks and hands each chunk type to its own reader. It
 * records where the chunk after the movi list begins and loads video entries from the idx1 index
 * found there. It then pulls frames until it has seen one video and one audio frame, which fills
 * in codec and size fields. GetNextFrame streams chunks out of movi in file order. All readers
 * share the base stream and m_nCurPosition: each seeks to that position before reading and moves
 * it past what it consumed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace RENSATO.SSM.Libraries.DataStructure.Backup
{
	public class AviReader : BaseReader
	{
		#region [-] Struct and enumerator ---------------------------
		/// <summary>
		/// One enum mixes stream flags, file flags, index-entry flags and wave format tags. Several
		/// names share a value: 0x0011 appears three times, and 0x0007 and 0x0014 twice each. The
		/// audio mapping below therefore resolves a tag to whichever branch tests it first.
		/// </summary>
		public enum AVI_FLAG : int
		{
			NONE = 0x0000,
			SF_DISABLED = 0x1,
			SF_VIDEO_PALCHANGES = 0x10000,
			
			F_HASINDEX = 	0x00000010,	// Index at end of file?
			F_MUSTUSEINDEX = 	0x00000020,	
			F_ISINTERLEAVED= 			0x00000100, 
			F_WASCAPTUREFILE= 			0x00010000,
			F_COPYRIGHTED= 			0x00020000,


			IF_LIST = 	0x00000001,	// frame is a 'LIST'
			IF_KEYFRAME= 	0x00000010,	// this frame is a key frame.
			IF_FIRSTPART= 	0x00000020,	// this frame is the start of a LIST
			IF_LASTPART = 	0x00000040,	// this frame is the end of a LIST
			IF_NOTIME =	0x00000100,	// this frame doesn't take any time
			
			FORMAT_TAG_MULAW	= 0x0007,
			FORMAT_TAG_PCM_WESP	= 0x0001,
			FORMAT_TAG_ADPCM	= 0x0011,
			FORMAT_TAG_G711_PENTA	= 0x0011,
			FORMAT_TAG_G711_IPCAM	= 0x0007,
			FORMAT_TAG_G723_SOLO	= 0x0014,
			FORMAT_TAG_G723_SVR	= 0x0014,
			FORMAT_TAG_G726_4XXX	= 0x0045,
			FORMAT_TAG_G726_504X	= 0x0011
		};

		/// <summary>
		/// Filled from the 56 raw bytes after the avih chunk header by copying them through
		/// unmanaged memory. The 14 UInt32 fields must stay in this order and count, since
		/// Marshal.SizeOf of this struct decides how many bytes are consumed.
		/// </summary>
		public struct AVI_HEADER
		{
			public UInt32 dwMicroSecPerFrame;	// frame display rate (or 0L)
			public UInt32 dwMaxBytesPerSec;	// max. transfer rate
			public UInt32 dwPaddingGranularity;	// pad to multiples of this
										// size; normally 2K.
			public UInt32 dwFlags;		// the ever-present flags
			public UInt32 dwTotalFrames;		// # frames in file
			public UInt32 dwInitialFrames;
			public UInt32 dwStreams;
			public UInt32 dwSuggestedBufferSize;

			public UInt32 dwWidth;
			public UInt32 dwHeight;

			public UInt32 dwReserved0;
			public UInt32 dwReserved1;
			public UInt32 dwReserved2;
			public UInt32 dwReserved3;
		}

		/// <summary>
		/// Layout of a strh payload: 56 bytes with the default sequential layout. Video, text and
		/// audio stream readers all read exactly Marshal.SizeOf of this struct, whatever size the
		/// chunk declares.
		/// </summary>
		public struct AVI_STREAM_HEADER {
			public UInt32 fccType;
			public UInt32 fccHandler;
			public UInt32 dwFlags;
			public UInt16 wPriority;
			public UInt16 wLanguage;
			public UInt32 dwInitialFrames;
			public UInt32 dwScale;	
			public UInt32 dwRate;	// dwRate / dwScale == samples/second
			public UInt32 dwStart;
			public UInt32 dwLength; /* In units above... */
			public UInt32 dwSuggestedBufferSize;
			public UInt32 dwQuality;
			public UInt32 dwSampleSize;
			public UInt16 rcLeft;
			public UInt16 rcTop;
			public UInt16 rcRight;
			public UInt16 rcBottom;

		} 

		/// <summary>
		/// Read from the strf payload of an audio stream. Only as many bytes as the chunk declares
		/// are copied in, so with a short chunk the trailing fields stay zero.
		/// </summary>
		public struct AVI_WAVE_FORMAT
		{
			public UInt16	wFormatTag;
			public UInt16	nChannels;
			public UInt32	nSamplesPerSec;
			public UInt32	nAvgBytesPerSec;
			public UInt16	nBlockAlign;
			public UInt16	wBitsPerSample;
			public UInt16	cbSize;
		}

		/// <summary>
		/// Layout of a video strf payload: 40 bytes. biCompression holds a FOURCC packed the same
		/// way as FOURCC() builds it.
		/// </summary>
		public struct AVI_BITMAP_INFO_HEADER
		{
		    public UInt32 biSize;
			public UInt32 biWidth;
			public UInt32 biHeight;
			public Int16  biPlanes;
			public Int16  biBitCount;
			public UInt32 biCompression;
			public UInt32 biSizeImage;
			public Int32 biXPelsPerMeter;
			public Int32 biYPelsPerMeter;
			public UInt32 biClrUsed;
			public UInt32 biClrImportant;
		}

		/// <summary>
		/// One idx1 entry as kept in m_lstChunk: chunk id label, offset, size, and whether the
		/// flags word equalled the key-frame flag.
		/// </summary>
		public struct AVI_CHUNK
		{
			public string	strType;
			public int		nOffset;
			public int		nFrameSize;
			public bool	bKeyFrame;
		}
		#endregion

		/// <summary>
		/// Packs four characters with the first in the lowest byte. The result therefore equals
		/// what ReadFOURCC returns for the same four bytes read in file order, e.g.
		/// FOURCC('R','I','F','F') matches the bytes "RIFF".
		/// </summary>
		private static UInt32 FOURCC(Char ch1, Char ch2, Char ch3, Char ch4)
		{
			return (UInt32)(ch1 | ch2 << 8 | ch3 << 16 | ch4 << 24);
		}

		/// <summary>
		/// False means the next GetNextFrame must first consume the LIST/size/movi header at
		/// m_nCurPosition before reading frame chunks.
		/// </summary>
		protected bool m_bFirstFrame = false;														// AVI Video Data가 시작됨을 나타내는 FALSE.
		/// <summary>
		/// Count of video chunks returned since movi started. It indexes m_lstChunk for the
		/// key-frame flag and is also the base of the frame time and sequence number.
		/// </summary>
		protected int m_nlstChunkVideoIdx = 0;													// Video Frame Index.

		/// <summary>
		/// Video entries from idx1 in index order. GetNextFrame matches them to movi chunks by
		/// position alone, so it relies on both lists having the same order.
		/// </summary>
		private List<AVI_CHUNK> m_lstChunk = new List<AVI_CHUNK>();

		protected UInt32 m_dwTotalFrames = 0;
		/// <summary>
		/// Set from the video strh dwLength. GetTimeIndexInfo divides it by 30 to get the end time
		/// in seconds.
		/// </summary>
		protected UInt32 m_dwDuration = 0;
		/// <summary>
		/// File offset just past the LIST movi chunk, where idx1 is expected. Zero means no movi
		/// list was found, and ReadIndexEntries then does nothing.
		/// </summary>
		protected Int64 m_nIndex1Position = 0; 
		#region [+] Constructor & Destructor -------------------
		public AviReader()
		:base()
		{
		}

		public AviReader(String strFileName)
		: base()
		{
			Init(strFileName);
		}

		/// <summary>
		/// Releases the base stream through Close when the object is finalized.
		/// </summary>
		~AviReader()
		{
			Close();
		}
		#endregion
		#region [+] Private method ---------------------------

		/// <summary>
		/// Requires m_fsReader to be open. On return m_nCurPosition points back at the LIST movi
		/// header and m_bFirstFrame is false, so the first GetNextFrame starts from the first frame
		/// again.
		/// </summary>
		protected override void ReadFileInfo()
		{
			Int64	nCurPosition = m_nCurPosition;	
			Boolean bReadVideo = false;															// Video 코덱 정보를 추출했는지 알려주는 Flag.		
			Boolean bReadAudio = false;															// Audio 코덱 정보를 추출했는지 알려주는 Flag.
			Boolean bBreak = false;
			BaseFrame pStreamData = (BaseFrame)null;

			m_bFirstFrame = false;																				// AVI Frame을 시작함을 나타냄.

			m_fsReader.Seek( 0, SeekOrigin.Begin );

			// Each pass reads a 12-byte preview (id, size, type) at m_nCurPosition. The chosen
			// reader then seeks back to that position and rereads the chunk itself.
			while (bBreak == false && this.m_fsReader.Position < this.m_fsReader.Length)
			{
				m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );
				
				UInt32 fccType = ReadFOURCC();
				int nLength = ReadInt32();																		// DWORD형으로 읽으면 안되고 무조건 int 형으로 읽도록 하자!!!!
				UInt32 dwType = ReadFOURCC();
				
				if( fccType == FOURCC('R', 'I', 'F', 'F') )		// AVI 파일 헤더
				{								// AVI 파일 헤더임.
					ReadRIFF();
				}
				else if( fccType == FOURCC('L', 'I', 'S', 'T') && dwType == FOURCC('h', 'd', 'r', 'l') )		// AVI 확장자 파일의 Main정보
				{								// AVI 확장자 파일의 Main정보임.
					// ReadMainHeader stops right after avih, inside the hdrl list, so the next
					// passes of this loop find the strl lists nested in hdrl.
					ReadMainHeader();
				}
				else if( fccType == FOURCC('L', 'I', 'S', 'T') && dwType == FOURCC('s', 't', 'r', 'l') )		// AVI 확장자 파일의 Strem-List정보
				{								// AVI 확장자 파일의 Strem-List정보임.
					Int64 nStrlPosition = m_nCurPosition;
					UInt32 fccStreamHeader = ReadFOURCC();													// 4: 'strh'
					int strhSize = ReadInt32();
					UInt32 fccStreamType = ReadFOURCC();

					if( fccStreamHeader == FOURCC('s', 't', 'r', 'h') && fccStreamType == FOURCC('v', 'i', 'd', 's') )				// 비디오 Stream
					{																					// 비디오 Stream
						ReadVideoStreamHeader();
					}
					else if( fccStreamHeader == FOURCC('s', 't', 'r', 'h') && fccStreamType == FOURCC('t', 'x', 't', 's') )		// Text Stream
					{																					// Text  Stream.
						ReadTextStreamHeader();
					}
					else if( fccStreamHeader == FOURCC('s', 't', 'r', 'h') && fccStreamType == FOURCC('a', 'u', 'd', 's') )		// 오디오 Stream
					{																					// 오디오 Stream
						ReadAudioStreamHeader();
					}

					// The stream readers return without moving m_nCurPosition when the ids do not
					// match. This one-byte step then keeps the loop from reading the same strl
					// forever.
					if( m_nCurPosition == nStrlPosition ) m_nCurPosition++;
				}
				else if( fccType == FOURCC('L', 'I', 'S', 'T') && dwType == FOURCC('I', 'N', 'F', 'O') )		// AVI 확장자 파일의 INFO정보
				{								// AVI 확장자 파일의 INFO정보
					ReadInfoHeader();
				}							
				else if( fccType == FOURCC('J', 'U', 'N', 'K') )					// 쓰레기 값
				{								// 쓰레기 값
					ReadJunkHeader();
				}
				else if( dwType == FOURCC('m', 'o', 'v', 'i') )				// 1.0 버전 영상데이타 시작
				{								// 1.0 버전 영상데이타 시작
					// Adds the 8 bytes of the LIST id and size field to the declared size. For
					// example, movi at offset 2048 with size 100000 puts idx1 at 102056.
					// m_nCurPosition is left on the movi header for ReadStreamDataHeader.
					m_nIndex1Position = m_nCurPosition + nLength + 8; // 다음 RIFF AVI PART의 시작위치
					bBreak = true;
				}
				else
				{								// 알수없는 영상임.
					// Unrecognised data is skipped one byte at a time, so the scan resynchronises
					// on the next recognisable id.
					m_nCurPosition++;
				}
			}
			
			ReadIndexEntries();																			// Index정보를 읽어들인다.

			nCurPosition = m_nCurPosition;																// 파일 읽기 위치를 옮긴다.

			// Probes frames only to learn codec and picture size. A file with no audio stream is
			// read to its last chunk before this loop ends on a null frame.
			while( bReadVideo == false || bReadAudio == false )
			{
				pStreamData = GetNextFrame(MEDIA_TYPE.NONE);											// 다음 데이터 가져오기.

				if( pStreamData == null ) break;														// 더이상 데이터가 없다.

				if( pStreamData.GetType() == typeof(VideoFrame) )
				{
					if( bReadVideo == false )
					{
						bReadVideo = true;

						m_nVideoCodec = ((VideoFrame)pStreamData).m_nCodecType;							// Video의 Codec Type을 확인한다.
						m_nWidth = ((VideoFrame)pStreamData).m_nWidth;									// Video의 Image가로 크기를 확인한다.
						m_nHeight = ((VideoFrame)pStreamData).m_nHeight;								// Video의 Image세로 크기를 확인한다.
					}
				}
				else if( pStreamData.GetType() == typeof(AudioFrame) )
				{
					if( bReadAudio == false )
					{
						bReadAudio = true;

						m_nAudioCodec = ((AudioFrame)pStreamData).m_nCodecType;							// Audio의 Codec Type을 확인한다.
					}
				}
			}

			// Undoes the probing: the next GetNextFrame rereads the movi header and restarts the
			// video count at zero.
			m_bFirstFrame = false;																		// 다시 파일 읽기 처음위치로 돌림.

			m_nCurPosition = nCurPosition;																// 파일 읽기 원래 위치롤 옮긴다.
		}

		protected override void ReadTimeIndex()
		{

		}

		private UInt32 ReadFOURCC()
		{
			// ReadByte returns -1 at end of stream, which this cast turns into 0xFF.
			byte byte0 = (byte)m_fsReader.ReadByte();
			byte byte1 = (byte)m_fsReader.ReadByte();
			byte byte2 = (byte)m_fsReader.ReadByte();
			byte byte3 = (byte)m_fsReader.ReadByte();

			return (UInt32)( (UInt32)byte0 | ((UInt32)byte1<<8) | ((UInt32)byte2<<16) | ((UInt32)byte3<<24) );
		}

		private int ReadInt32()
		{
			// Assembles four bytes, lowest first, into a little-endian signed int. Callers compare
			// it or use it as a chunk size.
			return	(((((0					&  (~0xFF))			| m_fsReader.ReadByte())
					&  (~0xFF00))		| (m_fsReader.ReadByte() << 8))
					&  (~0xFF0000)		| (m_fsReader.ReadByte() << 16))
					& (  0xFFFFFF)		| (m_fsReader.ReadByte() << 24);
		}

		/// <summary>
		/// Clamps a declared chunk size to the bytes left after the current position, e.g. 1000
		/// declared with 300 remaining gives 300. A negative size throws InvalidDataException,
		/// which GetNextFrame's general catch turns into a null frame.
		/// </summary>
		private int LimitChunkSize(int nSize)
		{
			if( nSize < 0 ) throw new InvalidDataException("Invalid chunk size : " + nSize);

			long nRemain = m_fsReader.Length - m_fsReader.Position;
			if( nRemain < 0 ) nRemain = 0;

			return (int)Math.Min( (long)nSize, nRemain );
		}
		
		/// <summary>
		/// Consumes only the 12-byte RIFF header without checking its ids, leaving m_nCurPosition
		/// at the first child chunk.
		/// </summary>
		private void ReadRIFF()
		{
			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );

			ReadFOURCC();																				// "RIFF"
			ReadInt32();																				// nTotalLength
			ReadFOURCC();																				// "AVI "

			m_nCurPosition = m_fsReader.Position;														// 다음 위치로 이동
		}

		/// <summary>
		/// The 20 skipped bytes are the LIST header, "hdrl", "avih" and its size. The size field is
		/// not used: exactly 56 bytes of AVI_HEADER follow.
		/// </summary>
		private void ReadMainHeader()
		{
			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );
			
			ReadFOURCC();																				// LIST
			ReadInt32();																				// 4 + Size of AVI_HEADER
			ReadFOURCC();																				// "hdrl"
			ReadFOURCC();																				// "avih"
			ReadInt32();																				// Size of AVI_HEADER;

			AVI_HEADER aviHeader = new AVI_HEADER();

			Byte[] aviHeaderBuffer = new Byte[Marshal.SizeOf(typeof(AVI_HEADER))];
			IntPtr ipAvih = Marshal.AllocHGlobal( Marshal.SizeOf(typeof(AVI_HEADER)) ); 

			m_fsReader.Read( aviHeaderBuffer, 0, aviHeaderBuffer.Length );
			// PtrToStructure needs unmanaged memory, so the bytes are staged in an HGlobal block
			// that is freed right after the copy.
			Marshal.Copy(aviHeaderBuffer, 0, ipAvih, aviHeaderBuffer.Length);
			
			aviHeader = (AVI_HEADER)Marshal.PtrToStructure(ipAvih, typeof(AVI_HEADER));
			
			Marshal.FreeHGlobal(ipAvih);

			m_nWidth = aviHeader.dwWidth;
			m_nHeight = aviHeader.dwHeight;
			m_dwTotalFrames = aviHeader.dwTotalFrames;

			m_nCurPosition = m_fsReader.Position;														// 다음 위치로 이동
			return;
		}

		private void ReadVideoStreamHeader()
		{
			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );	

			ReadFOURCC();																				// "LIST"
			ReadInt32();																				// Size of Strh
			ReadFOURCC();																				// "strl"
			ReadFOURCC();																				// "strh"
			ReadInt32();																				// Size of AVI_STREAM_HEADER

			AVI_STREAM_HEADER	aviStreamHeader = new AVI_STREAM_HEADER();

			Byte[] streamHeaderBuffer = new Byte[Marshal.SizeOf(typeof(AVI_STREAM_HEADER))];
			m_fsReader.Read( streamHeaderBuffer, 0, streamHeaderBuffer.Length );

			IntPtr ipStreamHeader = Marshal.AllocHGlobal( Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) ); 
			Marshal.Copy(streamHeaderBuffer, 0, ipStreamHeader, streamHeaderBuffer.Length);
			
			aviStreamHeader = (AVI_STREAM_HEADER)Marshal.PtrToStructure(ipStreamHeader, typeof(AVI_STREAM_HEADER));

			Marshal.FreeHGlobal(ipStreamHeader);

			// A non-video strh leaves m_nCurPosition unchanged, and ReadFileInfo's one-byte step
			// moves the scan on.
			if( aviStreamHeader.fccType != FOURCC('v', 'i', 'd', 's') )
			{
				return;
			}

			// A first guess from the strh handler code. It is replaced below by the strf
			// biCompression mapping, which decides the final value. Both comparisons are
			// case-sensitive.
			m_nVideoCodec = 
				(aviStreamHeader.fccHandler == FOURCC('m', 'j', 'p', 'g')) ? CODEC_TYPE.MJPEG :
				(aviStreamHeader.fccHandler == FOURCC('m', 'j', 'p', 'g')) ? CODEC_TYPE.JPEG :
				(aviStreamHeader.fccHandler == FOURCC('d', 'i', 'v', 'x')) ? CODEC_TYPE.MPEG4 :
				(aviStreamHeader.fccHandler == FOURCC('x', 'v', 'i', 'd')) ? CODEC_TYPE.XVID :
				(aviStreamHeader.fccHandler == FOURCC('h', '2', '6', '4')) ? CODEC_TYPE.H264 :
				(aviStreamHeader.fccHandler == FOURCC('a', 'v', 'c', '1')) ? CODEC_TYPE.H264 :
				(aviStreamHeader.fccHandler == FOURCC('h', '2', '6', '5')) ? CODEC_TYPE.H265 : CODEC_TYPE.NONE;

			m_dwDuration = aviStreamHeader.dwLength;
			// Provisional size from the strh frame rectangle. The strf header read next overwrites
			// both values.
			m_nWidth = aviStreamHeader.rcRight;
			m_nHeight = aviStreamHeader.rcBottom;
			
			ReadFOURCC();																				// "strf"
			ReadInt32();																				// Size of bitMapInfoHeader

			Byte[] bitMapInfoHeaderBuffer = new Byte[Marshal.SizeOf(typeof(AVI_BITMAP_INFO_HEADER))];
			AVI_BITMAP_INFO_HEADER	bitMapInfoHeader = new AVI_BITMAP_INFO_HEADER();

			m_fsReader.Read( bitMapInfoHeaderBuffer, 0, bitMapInfoHeaderBuffer.Length );
			IntPtr ipBitMapInfoHeader = Marshal.AllocHGlobal( Marshal.SizeOf(typeof(AVI_BITMAP_INFO_HEADER)) ); 
			
			Marshal.Copy(bitMapInfoHeaderBuffer, 0, ipBitMapInfoHeader, bitMapInfoHeaderBuffer.Length);
			
			bitMapInfoHeader = (AVI_BITMAP_INFO_HEADER)Marshal.PtrToStructure(ipBitMapInfoHeader, typeof(AVI_BITMAP_INFO_HEADER));
			
			Marshal.FreeHGlobal(ipBitMapInfoHeader);

			m_nWidth = bitMapInfoHeader.biWidth;
			m_nHeight = bitMapInfoHeader.biHeight;

			// biCompression from strf decides the final codec, e.g. "XVID" here maps to MPEG4. Any
			// code not listed, including lowercase variants of the uppercase ids, gives NONE.
			this.m_nVideoCodec = 
				(bitMapInfoHeader.biCompression == FOURCC('M', 'J', 'P', 'G')) ? CODEC_TYPE.MJPEG :
				(bitMapInfoHeader.biCompression == FOURCC('D', 'I', 'V', 'X')) ? CODEC_TYPE.MPEG4 :
				(bitMapInfoHeader.biCompression == FOURCC('X', 'V', 'I', 'D')) ? CODEC_TYPE.MPEG4 :
				(bitMapInfoHeader.biCompression == FOURCC('H', '2', '6', '4')) ? CODEC_TYPE.H264 :
				(bitMapInfoHeader.biCompression == FOURCC('a', 'v', 'c', '1')) ? CODEC_TYPE.H264 :
				(bitMapInfoHeader.biCompression == FOURCC('h', '2', '6', '5')) ? CODEC_TYPE.H265 : CODEC_TYPE.NONE;

			m_nCurPosition = m_fsReader.Position;
		}

		/// <summary>
		/// Each id is checked in turn, and a mismatch returns without moving m_nCurPosition. On
		/// success the strf size and one more 4-byte word are consumed and everything else in the
		/// strf payload is left to the outer scan.
		/// </summary>
		private void ReadTextStreamHeader()
		{
			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );													// txts의 시작 위치로 이동.

			if( ReadFOURCC() != FOURCC('L', 'I', 'S', 'T') )		// "LIST"
			{								
				return;
			}

			ReadInt32();																				// 텍스트 스트림 클럭의 전체 크기.

			if( ReadFOURCC() != FOURCC('s', 't', 'r', 'l') )		// "strl"
			{
				return;
			}

			if( ReadFOURCC() != FOURCC('s', 't', 'r', 'h') )		// "strh"
			{
				return;
			}

			ReadInt32();																				// Size of AVI_STREAM_HEADER

			Byte[] streamHeaderBuffer = new Byte[Marshal.SizeOf(typeof(AVI_STREAM_HEADER))];
			AVI_STREAM_HEADER streamHeader = new AVI_STREAM_HEADER();

			m_fsReader.Read( streamHeaderBuffer, 0, streamHeaderBuffer.Length );
			IntPtr ipStreamHeader = Marshal.AllocHGlobal( Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) ); 
			
			Marshal.Copy(streamHeaderBuffer, 0, ipStreamHeader, streamHeaderBuffer.Length);
			
			streamHeader = (AVI_STREAM_HEADER)Marshal.PtrToStructure(ipStreamHeader, typeof(AVI_STREAM_HEADER));

			Marshal.FreeHGlobal(ipStreamHeader);

			if( streamHeader.fccType != FOURCC('t', 'x', 't', 's') )
			{
				return;
			}

			if( ReadFOURCC() != FOURCC('s', 't', 'r', 'f') )	// "strf"
			{
				return;
			}

			ReadInt32();

			ReadInt32();

			m_nCurPosition = m_fsReader.Position;
		}

		private void ReadAudioStreamHeader()
		{
			int nChuckSize = 0;

			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );
			
			ReadFOURCC();		// "LIST"                             
			nChuckSize = ReadInt32();
			ReadFOURCC();		// "strl"
			ReadFOURCC();		// "strh"
			nChuckSize = ReadInt32();
			
			Byte[] streamHeaderBuffer = new Byte[Marshal.SizeOf(typeof(AVI_STREAM_HEADER))];
			m_fsReader.Read( streamHeaderBuffer, 0, streamHeaderBuffer.Length );

			AVI_STREAM_HEADER streamHeader = new AVI_STREAM_HEADER();
			IntPtr ipStreamHeader = Marshal.AllocHGlobal( Marshal.SizeOf(typeof(AVI_STREAM_HEADER)) ); 
			
			Marshal.Copy(streamHeaderBuffer, 0, ipStreamHeader, streamHeaderBuffer.Length);
			
			streamHeader = (AVI_STREAM_HEADER)Marshal.PtrToStructure(ipStreamHeader, typeof(AVI_STREAM_HEADER));
			
			Marshal.FreeHGlobal(ipStreamHeader);

			if( streamHeader.fccType != FOURCC('a', 'u', 'd', 's') )
			{
				return;
			}

			// First guess from the strh handler, including handler 0 mapping to G711_PENTA. It is
			// replaced below by the wFormatTag mapping from strf.
			m_nAudioCodec = 
				(streamHeader.fccHandler == (UInt32)0x0) ? CODEC_TYPE.G711_PENTA :
				(streamHeader.fccHandler == (UInt32)FOURCC('G', '7', '1', '1')) ? CODEC_TYPE.G726_SAMSUNG :
				(streamHeader.fccHandler == (UInt32)FOURCC('G', '7', '2', '3')) ? CODEC_TYPE.G723_SOLO :
				(streamHeader.fccHandler == (UInt32)FOURCC('G', '7', '2', '6')) ? CODEC_TYPE.G726_4XXX : CODEC_TYPE.NONE;

			ReadFOURCC();		//  "strf"
			nChuckSize = ReadInt32();
			
			Byte[] waveBuffer = new Byte[Marshal.SizeOf(typeof(AVI_WAVE_FORMAT))];
			// Reads the smaller of the struct size and the declared strf size, never below zero,
			// so a short chunk does not pull in bytes of the next chunk.
			m_fsReader.Read( waveBuffer, 0, Math.Max( Math.Min( waveBuffer.Length, nChuckSize ), 0 ) );
			AVI_WAVE_FORMAT aviWaveFormat = new AVI_WAVE_FORMAT();
			IntPtr ipWaveFormat = Marshal.AllocHGlobal( Marshal.SizeOf(typeof(AVI_WAVE_FORMAT)) ); 
			
			Marshal.Copy(waveBuffer, 0, ipWaveFormat, waveBuffer.Length);
			
			aviWaveFormat = (AVI_WAVE_FORMAT)Marshal.PtrToStructure(ipWaveFormat, typeof(AVI_WAVE_FORMAT));
			
			Marshal.FreeHGlobal(ipWaveFormat);

			// The first matching branch wins. Tag 0x11 gives G726_CI4000, 0x07 gives G711_PENTA
			// and 0x14 gives G723_SOLO; the later branches testing the same values are never
			// reached.
			m_nAudioCodec = 
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_MULAW) ? CODEC_TYPE.G711_PENTA :
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_PCM_WESP) ? CODEC_TYPE.PCM :
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_ADPCM) ? CODEC_TYPE.G726_CI4000 :
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_G711_PENTA) ? CODEC_TYPE.G726_SAMSUNG : 
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_G711_IPCAM) ? CODEC_TYPE.G711_IPCAM : 
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_G723_SVR) ? CODEC_TYPE.G723_SOLO :
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_G723_SVR) ? CODEC_TYPE.G723_SVR : 
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_G726_4XXX) ? CODEC_TYPE.G726_4XXX : 
				(aviWaveFormat.wFormatTag == (UInt16)AVI_FLAG.FORMAT_TAG_G726_504X) ? CODEC_TYPE.G726_CI6000 : CODEC_TYPE.NONE;

			// 기존 라이브러리로 저장된 AVI파일의 Audio정보가 16Byte가 아닌 44Byte(?)로 저장된 경우가 발생하여 확장부분을 제거함.
			if( Marshal.SizeOf(typeof(AVI_WAVE_FORMAT)) < nChuckSize ) 
			{
				// Skips the part of strf beyond the struct. A declared size of 44 drops 44 minus
				// Marshal.SizeOf(AVI_WAVE_FORMAT) bytes, clamped to what is left in the file.
				nChuckSize -= Marshal.SizeOf(typeof(AVI_WAVE_FORMAT));

				Byte[] addBuffer = new Byte[LimitChunkSize(nChuckSize)];
				m_fsReader.Read( addBuffer, 0, addBuffer.Length );
			}

			m_nCurPosition = m_fsReader.Position;
		}

		/// <summary>
		/// Expects m_nCurPosition to be on the LIST movi header and moves it to the first frame
		/// chunk. If the type is not "movi", the position stays where it was.
		/// </summary>
		private void ReadStreamDataHeader()
		{
			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );

			ReadFOURCC();				// "LIST"

			ReadInt32();				// Video 스트림 정보 크기.

			if ( ReadFOURCC() != FOURCC('m', 'o', 'v', 'i') )	// "movi"
			{
				return;
			}

			m_nCurPosition = m_fsReader.Position;
		}

		private void ReadIndexEntries()
		{
			UInt32			fccID;
			int			nEntries;

			// Zero is the initial value and is kept when ReadFileInfo never reached a movi list.
			if( m_nIndex1Position == 0 ) return;															// Index 정보가 없으면 그냥 리턴한다.

			m_fsReader.Seek( m_nIndex1Position, SeekOrigin.Begin );										// Index의 처음 위치로 이동.

			fccID = ReadFOURCC();																		// "idx1"

			if( fccID != FOURCC('i', 'd', 'x', '1') ) return;											// idx1이 아니면 리턴.

			// This is the idx1 size in bytes rather than an entry count. The loop below steps 16
			// bytes per entry, so a 160-byte idx1 yields 10 entries.
			nEntries = ReadInt32();



			for( int nChunkIdx = 0; nChunkIdx < nEntries; nChunkIdx += 16 )
			{
				AVI_CHUNK aviChunk = new AVI_CHUNK();

				fccID = ReadFOURCC();

				// Only a flags word exactly equal to 0x10 counts as a key frame. Flags with any
				// other bit set as well are treated as non-key.
				aviChunk.bKeyFrame = ReadInt32() == (int)AVI_FLAG.IF_KEYFRAME ? true : false;
				aviChunk.nOffset = ReadInt32();
				aviChunk.nFrameSize = ReadInt32();

				// Only "00dc" entries are stored, because GetNextFrame uses the list just for
				// video key-frame lookup. Text and audio entries are read past and dropped.
				if( fccID == FOURCC('0', '0', 'd', 'c') )
				{
					aviChunk.strType = "00dc";
					m_lstChunk.Add( aviChunk );
				}
				else if( fccID == FOURCC('0', '1', 't', 'x') )
				{
					aviChunk.strType = "01tx";
				}
				else if( fccID == FOURCC('0', '2', 'w', 'b') )
				{
					aviChunk.strType = "02wb";
				}
			}
		}

		/// <summary>
		/// Skips a JUNK payload, clamped to the file end. If the id is not JUNK the position is not
		/// moved.
		/// </summary>
		private void ReadJunkHeader()
		{
			int				nLength = 0;

			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );										// 쓰레기 정보의 시작위치로 이동.

			UInt32 fccID = ReadFOURCC();	// "JUNK"
			nLength = ReadInt32();

			// "LIBRARY_NAME" 즉 제품 모델 정보가 여기에 입력된다.
			if( fccID != FOURCC('J', 'U', 'N', 'K') )
			{
				return;
			}

			byte[] junkData = new byte[LimitChunkSize(nLength)];
			m_fsReader.Read( junkData, 0, junkData.Length );

			m_nCurPosition = m_fsReader.Position;														// 다음 위치로 이동
		}

		private void ReadInfoHeader()
		{	
			int				nLength = 0;

			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );

			if( ReadFOURCC() != FOURCC('L', 'I', 'S', 'T') ) return;									// 확장자 파일의 자식 Chunk Sub Type "LIST"
			
			nLength = ReadInt32();

			if( ReadFOURCC() != FOURCC('I', 'N', 'F', 'O') ) return;									// 확장자 파일의 Info Sub Type "INFO"
			
			// The LIST size includes the 4-byte "INFO" type already read, so only the remainder is
			// skipped.
			nLength -= 4;
			
			byte[] infoData = new byte[LimitChunkSize(nLength)];
			m_fsReader.Read( infoData, 0, infoData.Length );

			m_nCurPosition = m_fsReader.Position;														// 다음 위치로 이동
		}

		#endregion

		#region [+] Open & Close method ----------------------------
		#endregion
		#region [+] Read method ----------------------------
		/// <summary>
		/// Reads chunk by chunk from m_nCurPosition and only stores the new position when a frame
		/// is returned. Video chunks ("00dc", "01dc") are returned for VIDEO or NONE, and audio
		/// chunks ("00wb", "01wb", "02wb") for AUDIO or NONE. Chunks of the other type and text
		/// chunks are consumed and skipped. End of file and any exception give null.
		/// </summary>
		public override BaseFrame GetNextFrame(MEDIA_TYPE nMediaType)
		{
			uint				fccID = 0;

			if( m_nCurPosition >= m_fsReader.Length )													// 더이상 읽을 위치가 없음.
			{
				return null;
			}

			BaseFrame			pFrame;

			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );										// 파일 읽기 위치를 옮긴다.

			while( true )
			{
				try
				{
					// The first call after m_bFirstFrame is cleared consumes the movi list header
					// and restarts the video count that drives frame times.
					if( m_bFirstFrame == false )														// AVI Video Data가 시작됨을 나타내는 FALSE.
					{
						ReadStreamDataHeader();															// AVI Frame을 Play 시작하는 단계이므로,

						m_bFirstFrame = true;															// AVI Frame을 시작함을 나타냄.

						m_nlstChunkVideoIdx = 0;														// Video Frame Index초기화
					}

					fccID = ReadFOURCC();															// 다음 EntryType 값을 읽는다. 1. 00dc, 2. 01tx, 3. 02wb

					if( fccID == FOURCC('0', '0', 'd' ,'c') || fccID == FOURCC('0', '1', 'd', 'c') )	// Video frame 값이면.
					{
						int TargetSize = ReadInt32();												// 읽기 목표 크기를 읽어온다.

						pFrame = new VideoFrame();
						((VideoFrame)pFrame).m_nWidth = (ushort)m_nWidth;
						((VideoFrame)pFrame).m_nHeight = (ushort)m_nHeight;
						((VideoFrame)pFrame).m_nCodecType = m_nVideoCodec;

						// The n-th video chunk in movi takes its key flag from the n-th idx1 video
						// entry. Once the index runs out, or when none was loaded, every frame is
						// marked I_FRAME.
						if( m_nlstChunkVideoIdx < m_lstChunk.Count )
						{
							AVI_CHUNK srcChunk = m_lstChunk[m_nlstChunkVideoIdx];
							((VideoFrame)pFrame).m_nFrameType = srcChunk.bKeyFrame ? FRAME_TYPE.I_FRAME : FRAME_TYPE.P_FRAME;
						}
						else
						{
							((VideoFrame)pFrame).m_nFrameType = FRAME_TYPE.I_FRAME;
						}

						m_nlstChunkVideoIdx ++;														// Video Frame Index증가

						byte[] tempByte = new byte[LimitChunkSize(TargetSize)];
						int nReadSize = m_fsReader.Read( tempByte, 0, tempByte.Length );			// AVI Video Frame를 읽어 들인다.
						
						pFrame.m_btFrame = tempByte;
						
						// Time assumes 30 fps, counted after the increment, so the first frame is
						// frame 1. Frame 5400 gives 180 s = 0 h 3 m 0 s, and m_nTimeStamp 5400 ×
						// 33 = 178200 ms.
						int nHour = m_nlstChunkVideoIdx / 30 / 60 / 60;
						int nMinute = m_nlstChunkVideoIdx / 30 / 60 % 60;
						int nSecond = m_nlstChunkVideoIdx / 30 % 60;								// AVI File의 경우 Header로부터 FPS를 추출할 바에 정해진 것을 하도록 하자.

						pFrame.m_tRecTime = CommUtil.ConvertLocalTimeTToSystemTime( (uint)CommUtil.ConvertDateTimeToLocalTimeT( new DateTime(1970, 1, 1, nHour, nMinute, nSecond) ) );
						pFrame.m_nTimeStamp = (uint)( m_nlstChunkVideoIdx * 33 );					// ms값으로 저장.
						pFrame.m_nSequence = (ushort)m_nlstChunkVideoIdx;

						if( nMediaType == MEDIA_TYPE.VIDEO || nMediaType == MEDIA_TYPE.NONE )		// Video 반환
						{
							m_nCurPosition = m_fsReader.Position;									// 파일 읽기 위치를 옮긴다.

							return pFrame;															// 분석한 Frame을 반환함.
						}
					}
					else if( fccID == FOURCC('0','1','t', 'x') )									// Text Stream 값이면.
					{
						int TargetSize = ReadInt32();

						// Only the first 32 bytes after the size are read as text. The rest of the
						// text chunk is left for the byte-wise resync below.
						byte[] tempByte = new byte[32];												// AVI Video Frame를 읽어 들인다.
						int nReadSize = m_fsReader.Read( tempByte, 0, tempByte.Length );									// Text 스트림 데이터의 Count를 읽은 직후부터 32바이트만 Text정보이다.
					}
					else if( fccID == FOURCC('0','0','w', 'b') || fccID == FOURCC('0','1','w', 'b') 
						|| fccID == FOURCC('0','2','w', 'b') )										// Audio Frame 값이면.
					{
						int TargetSize  = ReadInt32();

						pFrame = new AudioFrame();
						pFrame.m_nCodecType = m_nAudioCodec;

						byte[] tempByte = new byte[LimitChunkSize(TargetSize)];
						int nReadSize = m_fsReader.Read( tempByte, 0, tempByte.Length );			// AVI Audio Frame를 읽어 들인다.

						pFrame.m_nTimeStamp = 0;
						pFrame.m_btFrame = tempByte;
        
						if( m_bFirstFrame == true && (nMediaType == MEDIA_TYPE.AUDIO || nMediaType == MEDIA_TYPE.NONE) ) 		// Audio 반환
						{
							m_nCurPosition = m_fsReader.Position;									// 파일 읽기 위치를 옮긴다.

							return pFrame;															// 분석한 Frame을 반환함.
						}
					}
					else
					{
						// Steps back 3 of the 4 bytes just read, so the next id is tried one byte
						// further on. This is how LIST headers inside movi and padding are passed
						// over.
						if( m_fsReader.Position < m_fsReader.Length  )						// 파일 ENDPOS 확인
						{
							m_fsReader.Position -= 3;
						} 
						else
						{
							// Marks the end so the early check at the top returns null on later
							// calls.
							m_nCurPosition = m_fsReader.Length;
							return ( (BaseFrame)null );
						}
					} 
				}
				catch(System.IO.IOException ioEx)
				{
					Trace.WriteLine("[EXCEPTION] AviReader.ReadVideoFrame : " + ioEx.Message);
					return ( (BaseFrame)null );
				}
				catch(System.NullReferenceException nullEx)
				{
					Trace.WriteLine("[EXCEPTION] AviReader.ReadVideoFrame : " + nullEx.Message);
					return ( (BaseFrame)null );
				}
				catch(Exception cEx)
				{
					Trace.WriteLine("[EXCEPTION] AviReader.ReadVideoFrame : " + cEx.Message);
					return ( (BaseFrame)null );
				}
			}
		}

		/// <summary>
		/// Scans forward from the current position through video frames only and returns the first
		/// one marked I_FRAME. It returns null at end of file or on a read failure.
		/// </summary>
		public override BaseFrame GetVideoIFrame(SYSTEM_TIME tRecTime)
		{
			BaseFrame pVideoFrame = (BaseFrame)null;

			m_fsReader.Seek( m_nCurPosition, SeekOrigin.Begin );

			while( m_nCurPosition < m_fsReader.Length )													// 파일 EndPos 확인.
			{
				pVideoFrame = GetNextFrame(MEDIA_TYPE.VIDEO);

				if( pVideoFrame == null ) return null;

				if( ((VideoFrame)pVideoFrame).m_nFrameType == FRAME_TYPE.I_FRAME ) 
				{
					return pVideoFrame;
				}
			}

			return null;
		}

		/// <summary>
		/// If no duration is known yet, the headers are reread from the start of the file. This
		/// expects hdrl's first strl list to be the video stream. The reported range runs from 0 to
		/// m_dwDuration frames at an assumed 30 frames per second.
		/// </summary>
		public RENSATO.SSM.Libraries.DataStructure.Control.SearchTime GetTimeIndexInfo()
		{
			if( m_dwDuration == 0 )
			{
				// The header readers below move the shared position. Clearing both fields makes
				// the next GetNextFrame treat its starting position as the start of movi.
				m_bFirstFrame = false;

				m_fsReader.Seek( 0, SeekOrigin.Begin );
				m_nCurPosition = 0;
				
				ReadRIFF();																				// AVI 파일 Header = "RIFF"를 읽고,
				ReadMainHeader();																		// 그에 해당하는 ChunkInfo에 대한 정보를 읽어 들인다.
				ReadVideoStreamHeader();
			}

			RENSATO.SSM.Libraries.DataStructure.Control.SearchTime		pTimeIndex = new RENSATO.SSM.Libraries.DataStructure.Control.SearchTime();
			pTimeIndex.m_lstCamUuid.Add( m_nCamUuid );
			pTimeIndex.m_nStreamType = STREAM_TYPE.PLAYBACK_FILE;
			pTimeIndex.m_nRecType = RECORD_TYPE.MANUAL;
			pTimeIndex.m_tStart = CommUtil.ConvertLocalTimeTToSystemTime(0);
			// Duration frames are turned into seconds by integer division, e.g. 9000 frames gives
			// an end time of 300 s after the zero start.
			pTimeIndex.m_tEnd = CommUtil.ConvertLocalTimeTToSystemTime(m_dwDuration / 30u);

			RENSATO.SSM.Libraries.DataStructure.Control.SearchTime.Record record = new RENSATO.SSM.Libraries.DataStructure.Control.SearchTime.Record();
			record.m_CamUuid = m_nCamUuid;
			record.m_tStart = CommUtil.ConvertLocalTimeTToSystemTime(0);
			record.m_tEnd = CommUtil.ConvertLocalTimeTToSystemTime(m_dwDuration / 30u);
			record.m_nRecType = RECORD_TYPE.MANUAL;
			pTimeIndex.m_lstRecData.Add( record );

			return pTimeIndex;
		}
		#endregion
	}
}
