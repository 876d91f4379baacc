/*
 * Plays a WAV file from the sound folder as talk audio for one camera. The constructor picks the
 * file and checks its header, then chooses a chunk length and encoder type from the camera's
 * codec, creates a native encoder handle and starts two threads. The capture thread reads the file
 * body in chunks into m_AudioQueue. The encode thread takes chunks off that queue, encodes them
 * and passes each result to m_OnTalkMediaData at the source byte rate. Once reading has ended
 * (m_bLoading false) and the queue is empty, it sends REQ_STOP_TALK. Setting bCapturing to false
 * stops the reader and disposes, which joins both threads and frees the encoder handle.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.DataStructure.Channels;
using RENSATO.SSM.Libraries.DataStructure.Channels.Entities;
using RENSATO.SSM.Libraries.DataStructure.Control;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using mediaserver.weldelor.objects;
using mediaserver.weldelor.log;
using mediasvr = mediaserver.weldelor;
using System.Runtime.InteropServices;

namespace DllSystemMan
{
	class AudioCapture : IDisposable
	{
		/// <summary>
		/// Native encoder API: DEC_CreateAudio returns IntPtr.Zero on failure (checked below), and
		/// DEC_EncodeAudio receives the output capacity in pnOutLength and writes back the encoded
		/// length; a nonzero return is treated as success.
		/// </summary>
		[DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern IntPtr DEC_CreateAudio(int nDecType);
		[DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern void DEC_Release(IntPtr hDecID);
		[DllImport("RENSATO.SSM.Libraries.MediaProcessings.DecoderLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int DEC_EncodeAudio(IntPtr hDecID, IntPtr pInBuf, int nInLength, IntPtr pOutBuf, ref int pnOutLength);

		/// <summary>
		/// Called on the encode thread for every encoded piece with REQ_TALK_MEDIA_DATA, and once
		/// at the end with REQ_STOP_TALK and the talk info.
		/// </summary>
		public Del_TalkMediaData m_OnTalkMediaData;
		private MAN_TYPE m_nReqManType = MAN_TYPE.MAN_UNKNOWN;
		private TalkInfo m_talkInfo = null;
		private Camera m_camChannel = null;
		private IntPtr m_pAEncID = IntPtr.Zero;
		/// <summary>
		/// Full path of the chosen WAV file; stays null when the sound folder does not exist, which
		/// stops CreateCaptureBuffer before any thread starts.
		/// </summary>
		private string m_strFileName = null;
		/// <summary>
		/// Byte length of each raw chunk read from the file and fed to the encoder; set per codec
		/// and 0 for an unknown codec.
		/// </summary>
		private int m_nWaveLength = 0;
		private bool m_bCapturing = false;
		/// <summary>
		/// True while the reader may still enqueue; the encode loop runs while this is true or the
		/// queue is non-empty.
		/// </summary>
		private bool m_bLoading = false;
		private Thread m_hCaptureThread = null;
		private Thread m_hEncodeThread = null;
		/// <summary>
		/// Encoder output buffer with 20000 bytes of capacity, trimmed to the encoded length after
		/// each encode; the trimmed array is what the callback receives.
		/// </summary>
		private byte[] m_btAudioBuf = null;
        private uint ClientSessID = 0xFFFFFFFF;
        private uint CmdSeqID = 0xFFFFFFFF;
        /// <summary>
        /// Raw chunks handed from the capture thread to the encode thread; Enqueue and Dequeue are
        /// done under a lock on this queue.
        /// </summary>
        private Queue<byte[]> m_AudioQueue = new Queue<byte[]>();
		/// <summary>
		/// Raw source bytes per second, used to pace callbacks to real playing time.
		/// </summary>
		private int m_nAvgBytesPerSec = 0;
		/// <summary>
		/// DateTime ticks of the last callback dispatch, the reference point for the next wait.
		/// </summary>
		private long m_nOnTalkMediaDataTime = 0;
        private static readonly Log log = Logs.GET(typeof(AudioCapture));

		public AudioCapture(Del_TalkMediaData d_OnTalkMediaData, TalkInfo talkInfo, Camera camChannel, MAN_TYPE nManType, uint clientSessID, uint cmdSeqID)
		{
			m_OnTalkMediaData = d_OnTalkMediaData;
			m_talkInfo = talkInfo;
			m_camChannel = camChannel;
			m_nReqManType = nManType;
            ClientSessID = clientSessID;
            CmdSeqID = cmdSeqID;
            // create stream audio data
			CreateCaptureBuffer(m_camChannel.m_AudioOutInfo);
		}

		// 소멸자
		~AudioCapture()
		{

		}

		// 해제자
		public void Dispose()
		{
			ReleaseCaptureBuffer();
			
			GC.SuppressFinalize(this);
		}

		// create stream audio data
		public void CreateCaptureBuffer(AudioOutInfo audioOutInfo)
		{
			int nEncType = 0;
            log.infof("CreateCaptureBuffer, CamUuid({0}) ReqMan({1}) SessID({2}) SeqID({3})", m_camChannel.Uuid, m_nReqManType, ClientSessID, CmdSeqID);

            // Stops threads and frees any encoder left by an earlier call, so calling this again
            // does not leave two readers or leak a handle.
            ReleaseCaptureBuffer();

			if (audioOutInfo.m_nChannel == 0)
			{
				// A missing channel count is treated as mono so it does not zero the byte rate
				// below.
				audioOutInfo.m_nChannel = 1;
			}

			// bit rate을 계산한다
			m_nAvgBytesPerSec = audioOutInfo.m_nSampleRate * audioOutInfo.m_nChannel * audioOutInfo.m_nBitsPerSample / 8;
			
			try
			{
				// 경로를 모른다
				string strDirPath = GlobalValue.SOUND_FILE_PATH;

				// 대상 폴더가 존재하면
				if (Directory.Exists(strDirPath))
				{
					DirectoryInfo objDirInfo = new DirectoryInfo(strDirPath);
					// 대상 파일 폴더의 모든 파일 정보를 가져와서
					List<FileInfo> lstFile = new List<FileInfo>(objDirInfo.GetFiles());

					// Ctrl로 입력된 TalkInfo Index와 콜 ID가 동일할 시 file만 가져옴
					List<FileInfo> lstResultFile_TEMP = lstFile.FindAll(
						delegate(FileInfo obj)
						{
							// Keeps names with at least three underscore-separated parts whose
							// first part is the talk index, e.g. "3_12_a.wav" for index 3.
							return obj.Name.Split('_').Length >= 3 && obj.Name.Split('_')[0] == m_talkInfo.m_nIndex.ToString(); 
						}
					);
					
					// 대상(Ctrl) 파일 중 콜 ID가 가장 큰 파일을 출력하기 위함
					int nCID = 0;
					string strCID = "";
					int nCallID = 0;

					// Picks the name whose second part parses to the largest number; a part that
					// does not parse counts as 0, and on a tie the later file wins. For ids 5, 12,
					// 7 the running max goes 5, 12, 12 and the file with 12 is kept.
					foreach(FileInfo objfile in lstResultFile_TEMP)
					{
						string strPart = objfile.Name.Split('_').Length >= 3 ? objfile.Name.Split('_')[1] : "0";

						nCallID = 0;
						int.TryParse(strPart, out nCallID);
						nCID = Math.Max(nCID, nCallID);

						if(nCallID == nCID)
						{
							strCID = objfile.Name;
						}
					}

					// If no file matched, strCID is empty and the combined path is the folder
					// itself, which then fails the header check below.
					m_strFileName = Path.Combine(strDirPath, strCID);
				}

				if (string.IsNullOrEmpty(m_strFileName))
				{
					log.warn("AudioCapture CreateCaptureBuffer - m_strFileName is null");
					return;
				}

				if (CheckIsWavHeaderData(m_strFileName) == false)
				{
					log.error(string.Format("AudioCapture CreateCaptureBuffer - Wav File({0}) is invaild", m_strFileName));
					return;
				}

				// audio format이 다른 Type은 Convert하여 라이브러리로 전달한다
				switch (audioOutInfo.m_nCodec)
				{
					case CODEC_TYPE.CODEC_ADPCM_WAVE:			// 16bit precision raw sample
						{
							m_nWaveLength = audioOutInfo.m_nFrameSize * 2;
							nEncType = 4096;
						} break;

					case CODEC_TYPE.CODEC_G711U:			// 16bit precision raw sample
						{
							// 한번에 읽는 길이 설정
							m_nWaveLength = 2048;

							nEncType = 4097;
						} break;

					case CODEC_TYPE.CODEC_G726:			// 16bit precision raw sample
						{
							m_nWaveLength = audioOutInfo.m_nFrameSize * 2;
							nEncType = 4098;
						} break;

					case CODEC_TYPE.CODEC_G723:			// 16bit precision raw sample
						{
							m_nWaveLength = audioOutInfo.m_nFrameSize * 2;
							nEncType = 4099;
						} break;

					case CODEC_TYPE.CODEC_ADPCM_SAMSUNG:			// 16bit precision raw sample
						{
							m_nWaveLength = audioOutInfo.m_nFrameSize * 2 / 3 * 8;
							nEncType = 4100;
						} break;

					case CODEC_TYPE.CODEC_MP3:			// 16bit precision raw sample
						{
							m_nWaveLength = 1024 * 8;
							nEncType = 4102;
						} break;

					case CODEC_TYPE.CODEC_AAC:			// 16bit precision raw sample
						{
							m_nWaveLength = 2048;
							nEncType = 4103;
						} break;

					case CODEC_TYPE.CODEC_G711A:			// 16bit precision raw sample
						{
							m_nWaveLength = 3200;
							nEncType = 4104;
						} break;

					case CODEC_TYPE.CODEC_G729:			// 16bit precision raw sample
						{
							m_nWaveLength = 3200;
							nEncType = 4105;
						} break;

					default:	// 모르는 codec type은 에러
						{
							// nEncType stays 0 here; with a chunk length of 0, ReadBytes returns
							// an empty array and the reader's loop ends at once.
							m_nWaveLength = 0;
						} break;
				}

				m_pAEncID = DEC_CreateAudio(nEncType);
				// Without a handle, no thread starts and m_bCapturing stays false.
				if (m_pAEncID == IntPtr.Zero)
				{
					return;
				}

				// Reuses the output buffer but restores its 20000-byte capacity, since an earlier
				// encode may have trimmed it.
				if (m_btAudioBuf == null)
				{
					m_btAudioBuf = new byte[20000];
				}
				else
				{
					Array.Resize<byte>(ref m_btAudioBuf, 20000);
				}

				// The reader checks this after each enqueue and stops early once it is false.
				m_bCapturing = true;
				// Set before the encoder starts so it waits for the reader's first chunk.
				m_bLoading = true;

				m_hCaptureThread = new Thread(AudioCaptureThread);
				m_hCaptureThread.Start();

				m_hEncodeThread = new Thread(AudioEncodeThread);
				m_hEncodeThread.Start();
			}
			catch (Exception e)
			{
				log.exception(e);
			}
		}

		// release stream audio data
		private void ReleaseCaptureBuffer()
		{
			// Joins the encode thread first, then the reader, each with a 5-second limit before
			// Abort. The native handle is freed only after both threads are joined or aborted, and
			// the queue is cleared so a new run starts empty.
			try
			{
				if (m_hEncodeThread != null)
				{
					if (m_hEncodeThread.Join(5000) == false)
					{
						if (m_hEncodeThread.IsAlive == true)
						{
							m_hEncodeThread.Abort();
							m_hEncodeThread.Join();
						}
					}

					m_hEncodeThread = null;
				}

				if (m_hCaptureThread != null)
				{
					if (m_hCaptureThread.Join(5000) == false)
					{
						if (m_hCaptureThread.IsAlive == true)
						{
							m_hCaptureThread.Abort();
							m_hCaptureThread.Join();
						}
					}

					m_hCaptureThread = null;
				}

				if (m_pAEncID != IntPtr.Zero)
				{
					DEC_Release(m_pAEncID);
					m_pAEncID = IntPtr.Zero;
				}

				m_AudioQueue.Clear();
			}
			catch (Exception e)
			{
				log.exception(e);
			}
		}

		// capture thread
		// wav file을 읽고 audio queue에 넣는다
		public void AudioCaptureThread()
		{
			try
			{
				// wav file을 연다
				FileStream objFileStream = new FileStream(m_strFileName, FileMode.Open, FileAccess.Read);
				// 스트림을 준비한다
				BinaryReader objBinaryReader = new BinaryReader(objFileStream);
				// 헤더의 44바이트를 읽는다
				objBinaryReader.ReadBytes(44);

				// 한번에 읽을 데이타의 길이
                byte[] btReadBuf = new byte[m_nWaveLength];
				// Skips the 44-byte header; a final chunk may be shorter than m_nWaveLength when
				// the body is not a whole multiple.
				m_bLoading = true;

				// 파일을 끝까지 읽은 후
                while ((btReadBuf = objBinaryReader.ReadBytes(m_nWaveLength)).Length > 0)
				{
					// Back-pressure: with more than 50 chunks queued it sleeps in 10 ms steps, at
					// most 50 sleeps (about 500 ms), then enqueues anyway.
					int nCount = 0;
					// queue에 쌓인 size가 5초가 넘어가면
					while (m_AudioQueue.Count > 50)
					{
						nCount++;
						if (nCount > 50)
						{
							break;
						}
						// 잠시 대기
						Thread.Sleep(10);
					}

					lock (m_AudioQueue)
					{
						// 큐에 집어넣는다
						m_AudioQueue.Enqueue(btReadBuf);
					}

					// Checked after the enqueue, so the chunk just read is still queued when
					// stopping.
					if (m_bCapturing == false)
					{
						break;
					}

					Thread.Sleep(10);
				}

				// The encoder keeps running while the queue has data even after this flag drops.
				Thread.Sleep(1000);
				m_bLoading = false;

				// clear
				objBinaryReader.Close();
				objFileStream.Close();
			}
			catch (ThreadAbortException e)
			{
				log.exception(e);
			}
			catch (Exception e)
			{
				// Cleared on error so the encode loop can drain and end; an abort leaves it set.
				m_bLoading = false;
				log.exception(e);
			}
		}

		// encode thread
		// queue에서 데이타를 받아 encoding한 후 데이타를 전달
		public void AudioEncodeThread()
		{
			byte[] btReadBuf = null;
			byte[] btEncodeBuf = new byte[m_nWaveLength];

			try
			{
				// Ends only after the reader is done and every queued chunk is consumed; the stop
				// request below follows.
				while (m_bLoading == true || m_AudioQueue.Count > 0)
				{
					if (m_AudioQueue.Count == 0)
					{
						Thread.Sleep(10);
						continue;
					}

					lock (m_AudioQueue)
					{
						// queue에 데이타가 있으면 하나 꺼낸다
						btReadBuf = m_AudioQueue.Dequeue();
					}

					if (btReadBuf == null || btEncodeBuf == null)
					{
						continue;
					}

					// 버퍼의 크기가 서로 다르면 
					if (btEncodeBuf.Length != m_nWaveLength)
					{
						Array.Resize<byte>(ref btEncodeBuf, m_nWaveLength);
					}

					// 버퍼 주소가 없으면
					if (m_btAudioBuf == null )
					{
						m_btAudioBuf = new byte[20000];
					}
					
					if (btEncodeBuf != null)
					{
						// 꺼낸 데이타가 한번에 먹여줄 길이보다 길면 잘라서 루틴을 돌린다
						for (int nCount = 0; nCount < btReadBuf.Length / btEncodeBuf.Length; ++nCount)
						{
							Array.Copy(btReadBuf, btEncodeBuf.Length * nCount, btEncodeBuf, 0, btEncodeBuf.Length);

							// Restores the full output capacity before each encode.
							if (m_btAudioBuf.Length != 20000)
							{
								m_btAudioBuf = new byte[20000];
							}

							unsafe
							{
								fixed (byte* b1 = btEncodeBuf)
								{
									if (m_btAudioBuf != null)
									{
										fixed (byte* b2 = m_btAudioBuf)
										{
											IntPtr pInBuf = new IntPtr(b1);
											IntPtr pOutBuf = new IntPtr(b2);

											int nInBufSize = btEncodeBuf.Length;
											int nOutBufSize = m_btAudioBuf.Length;

											// On success the output is trimmed to the encoded
											// length and passed on; on a zero return it is also
											// trimmed, but the continue skips the callback for
											// this piece.
											if (DEC_EncodeAudio(m_pAEncID, pInBuf, nInBufSize, pOutBuf, ref nOutBufSize) != 0)
											{
												if (m_btAudioBuf.Length != nOutBufSize)
												{
													Array.Resize<byte>(ref m_btAudioBuf, nOutBufSize);
												}
											}
											else
											{
												if (m_btAudioBuf.Length != nOutBufSize)
												{
													Array.Resize<byte>(ref m_btAudioBuf, nOutBufSize);
												}
												continue;
											}
										}
									}
								}
							}

							if (m_OnTalkMediaData != null)
							{
								// 전송 비트 레이트에 맞춰 대기한다
								long lNowTime = DateTime.Now.Ticks;
								// One chunk's playing time in ms, in integer division. For 16000
								// bytes a second and 2048-byte chunks: 1000*2048/16000=128 ms.
								int nWaitTime = (int)(1000L * m_nWaveLength / m_nAvgBytesPerSec);		// 1 사이클 소요 시간
								// Elapsed milliseconds since the last dispatch, since a tick is
								// 100 ns. For example, with a 128 ms cycle and 100 ms elapsed it
								// sleeps 28 ms. When 128 ms or more have passed, or the elapsed
								// time is negative, there is no sleep.
								int nProcWaitTime = (int)(lNowTime - m_nOnTalkMediaDataTime) / 10000;
								
								// 대기시간이 설정 되어 있다면 차감한다
								int nRealWaitTime = nWaitTime - nProcWaitTime;
								if ( nRealWaitTime > 0 && nRealWaitTime <= nWaitTime)		// 이전 처리 사이 클 보다 남아 있는 시간
								{
									// 딜레이 걸어준다.
									Thread.Sleep(nRealWaitTime);

									// 시간이 변결한다
									lNowTime = DateTime.Now.Ticks;
								}

								// 현재 사이클 마지막 시간을 기록
								m_nOnTalkMediaDataTime = lNowTime;

								// 콜러에게 encode된 데이타를 전달
								m_OnTalkMediaData(m_camChannel.Uuid, m_camChannel.ParentUuid,
									m_camChannel.m_AudioOutInfo.m_nCodec,
									m_btAudioBuf, REQ_TYPE.REQ_TALK_MEDIA_DATA, null, m_nReqManType);
							}
						}
					}
				}

                // Reached only when the loop ends normally; an exception or abort in this thread
                // skips the stop request.
                log.infof("TALK SEND END, REQUEST TALK STOP, CamUuid({0}) ReqMan({1}) SessID({2}) SeqID({3})", m_camChannel.Uuid, m_nReqManType, ClientSessID, CmdSeqID);
                m_OnTalkMediaData(m_camChannel.Uuid, m_camChannel.ParentUuid,
                   m_camChannel.m_AudioOutInfo.m_nCodec,
                   m_btAudioBuf, REQ_TYPE.REQ_STOP_TALK, m_talkInfo, m_nReqManType);
			}
			catch (ThreadAbortException e)
			{
				log.exception(e);
			}
			catch (Exception e)
			{
				log.exception(e);
			}
		}

		public bool bCapturing
		{
			get { return m_bCapturing; }
			// Setting false disposes, which joins both threads and frees the encoder; setting true
			// only sets the flag.
			set
			{
				m_bCapturing = value;
				if (m_bCapturing == false)
				{
					Dispose();
				}
			}
		}

		// 카메라 채널
		public Camera CamChannel
		{
			get { return m_camChannel; }
		}
		#region soundfile wav file header읽기
		/// <summary>
		/// Reads 44 bytes and compares three 4-byte signatures at offsets 0, 8 and 12; true only
		/// when all three match. A missing file, or one shorter than 16 bytes, throws; the
		/// exception is logged and the result is false.
		/// </summary>
		public bool CheckIsWavHeaderData(string soundFile)
		{
			int check = 0;
			try
			{
				byte[] checkRIFF = new byte[] { 0x52, 0x49, 0x46, 0x46 };	// Std Wav 파일에 헤더 정보를 맞는 확인하는 4개 헥사 코드
				byte[] checkWAVE = new byte[] { 0x57, 0x41, 0x56, 0x45 };
				byte[] checkfmt = new byte[] { 0x66, 0x6D, 0x74, 0x20 };
				byte[] wavHeaderbt = new byte[44];	// 44 byte는 WAV 규격 헤더 사이즈

				FileStream fs = new FileStream(soundFile, FileMode.Open, FileAccess.Read);// wav file을 연다.
				BinaryReader br = new BinaryReader(fs);
				wavHeaderbt = br.ReadBytes(44);
				if (wavHeaderbt[0] == checkRIFF[0] && wavHeaderbt[1] == checkRIFF[1] && wavHeaderbt[2] == checkRIFF[2] && wavHeaderbt[3] == checkRIFF[3])
				{
					check++;
				}
				if (wavHeaderbt[8] == checkWAVE[0] && wavHeaderbt[9] == checkWAVE[1] && wavHeaderbt[10] == checkWAVE[2] && wavHeaderbt[11] == checkWAVE[3])
				{
					check++;
				}
				if (wavHeaderbt[12] == checkfmt[0] && wavHeaderbt[13] == checkfmt[1] && wavHeaderbt[14] == checkfmt[2] && wavHeaderbt[15] == checkfmt[3])
				{
					check++;
				}

				br.Close();
				fs.Close();

				if (check == 3)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception e)
			{
				log.exception(e);
			}
			
			if (check == 3)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion
	}
}
