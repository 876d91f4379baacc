using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

using RENSATO.SSM.Libraries.NetManager;
using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.MediaServer.Library.DataCenter;
using RENSATO.SSM.Libraries.DataStructure.IManager;
using System.Security.Cryptography.X509Certificates;

namespace RENSATO.SSM.Libraries.Network
{
	/// <summary>
	/// Signature of OnDeleteSession handlers, which receive the ID of the session being torn down.
	/// </summary>
	public delegate void Dele_DeleteSession( uint nSessID );

	/// <summary>
	/// Subclasses supply message framing through IsDoneRecvPacket (and may override
	/// ExtractRecvPacket) and get connection, data, send-complete and back-pressure events through
	/// the abstract On* methods, mostly called from the asynchronous completion callbacks.
	/// </summary>
	public abstract class BaseSession : IDisposable
	{
		#region Fields
		protected MODEL_TYPE m_nClientType;
		/// <summary>
		/// Invoked with m_nSessID every time the non-multicast disconnect handling runs, which can
		/// be more than once per connection, unlike the subclass OnDisConnected.
		/// </summary>
		public Dele_DeleteSession OnDeleteSession;

		public string Nonce;
		public bool IsLoginSuccess;

		public Guid UserGroupUuid = Guid.Empty;
		public string UserID = "";

		// Variable
		private const int MAX_BUFFER_LENGTH = 256 * 1024;
		/// <summary>
		/// Starting receive buffer for accepted and multicast sessions, and the fixed read size for
		/// every multicast datagram; a larger datagram ends in the 10040 branch of AC_BeginReceive.
		/// </summary>
		private const int MIN_BUFFER_SIZE = 1600;

		protected bool m_bConnected = false;
		/// <summary>
		/// Keeps the subclass OnDisConnected to one call per connection; Connect and ConnectSSL
		/// clear it.
		/// </summary>
		protected bool m_bNotifiedDisConnect = false;

		/// <summary>
		/// Random non-negative value drawn in the constructor; the nSessID setter can replace it.
		/// </summary>
		protected uint m_nSessID = 0;
		protected uint m_nParentSessID = 0;
		protected uint m_nSessType = 0;

		// Socket
		protected Socket m_Sock = null;
		protected SslStream m_SslStream = null;

		protected Guid m_Uuid = Guid.Empty;
		protected string m_strKey = "";

		protected PROTOCOL_TYPE m_nPtclType = PROTOCOL_TYPE.TCP;
		protected string m_strAddress = "";
		protected string m_strHostName = "";
		protected ushort m_nPort = 0;
		/// <summary>
		/// Read by GetConnectPort only when the protocol is TCP_SSL; every other protocol uses
		/// m_nPort.
		/// </summary>
		protected ushort m_nSSLPort = 0;

		protected EndPoint m_RemoteEP;

		protected ConcurrentQueue<RecvPacket> m_RecvQueue = new ConcurrentQueue<RecvPacket>();
		/// <summary>
		/// Packets waiting for the send slot; BeginSend(int) always takes the head, so queued
		/// packets go out in the order they were added.
		/// </summary>
		protected ConcurrentQueue<SendPacket> m_SendQueue = new ConcurrentQueue<SendPacket>();

		/// <summary>
		/// Works as a single send slot: a successful WaitOne takes it and Set frees it. Starting
		/// signaled lets the first sender in, and during a chain of asynchronous sends the slot
		/// stays taken until the queue runs dry.
		/// </summary>
		protected AutoResetEvent m_SendEvent = new AutoResetEvent(true);

		/// <summary>
		/// Queue length at which BeginSend calls OnBlockSendBuffer and may drop the oldest packet;
		/// subclasses change it in SetMaxSendQueueSize.
		/// </summary>
		protected long m_nMaxQueueCount = 6256;// 최대 큐 사이즈

		protected int m_nSentBytePos = 0;
		/// <summary>
		/// Ring of five per-second byte totals indexed by (tick seconds mod 5); m_nSentBytePos
		/// marks the slot of the current second.
		/// </summary>
		protected int[] m_arSentByteRate = new int[5];
		protected int m_nSendParam = 0;

		/// <summary>
		/// Created once in the constructor and reused for every asynchronous send and receive, so
		/// no new delegate is built per call.
		/// </summary>
		protected AsyncCallback _AC_BeginSend;
		protected AsyncCallback _AC_BeginReceive;
		#endregion

		#region 전송량 체크
		/// <summary>
		/// Process-wide count of bytes completed by asynchronous sends of all sessions since the
		/// last check of sentBytesChecker.
		/// </summary>
		private class SentBytesInfo
		{
			public ulong SentBytes = 0;
			public ulong CreateTimeTicks = GetTickCount();

			public void Reset()
			{
				this.SentBytes = 0;
				this.CreateTimeTicks = GetTickCount();
			}
		}
		/// <summary>
		/// One weakly held listener per MAN_TYPE, shared by all sessions; a collected manager is
		/// skipped when the warning fires.
		/// </summary>
		private static Dictionary<MAN_TYPE, WeakReference<BaseMan>> _eventListener = new Dictionary<MAN_TYPE, WeakReference<BaseMan>>();
		private static object sentBytesCheckTimerLock = new object();
		/// <summary>
		/// One-shot timer: armed 5 s after the first session is created, re-armed for 60 s at the
		/// end of each run, and disposed when the session count falls back to zero.
		/// </summary>
		private static Timer sentBytesCheckTimer = null;
		private static SentBytesInfo _sentBytesInfo = new SentBytesInfo();
		/// <summary>
		/// Sessions constructed and not yet disposed; the 0 to 1 and 1 to 0 transitions arm and
		/// dispose the timer.
		/// </summary>
		private static long _sessionCount = 0;
		#endregion
		public BaseSession()
		{
			// Only the constructor that moves the count from 0 to 1 arms the timer; the lock
			// orders this against the disposal in Dispose, and an existing timer is reused and
			// only re-armed.
			if( Interlocked.Add( ref _sessionCount, 1 ) == 1 )
			{
				lock( sentBytesCheckTimerLock )
				{
					if( sentBytesCheckTimer == null )
					{
						sentBytesCheckTimer = new Timer( sentBytesChecker );
						Util.OutputDebugString( string.Format( "[LOG] SentBytesCheckTimer Created" ) );
					}

					// Period -1 makes it fire once; sentBytesChecker re-arms itself.
					sentBytesCheckTimer.Change( 5 * 1000, -1 );
				}
			}

			// Next(int.MaxValue) yields 0 to int.MaxValue - 1, so the cast to uint never wraps.
			Random rand = new Random( Guid.NewGuid().GetHashCode() );

			m_nSessID = (uint)rand.Next( int.MaxValue );

			_AC_BeginSend = AC_BeginSend;
			_AC_BeginReceive = AC_BeginReceive;

			// A virtual call from the base constructor: an override runs before the derived
			// constructor body, so it may rely only on field initializers.
			SetMaxSendQueueSize();
		}

		public BaseSession( Socket sock ) : this()
		{
			// The socket is adopted only when it has a remote endpoint; m_bConnected stays false
			// until OnAccepted runs.
			if( sock != null && sock.RemoteEndPoint != null )
			{
				m_Sock = sock;
				m_RemoteEP = m_Sock.RemoteEndPoint;
				m_strAddress = string.Format( "{0}", ( (IPEndPoint)sock.RemoteEndPoint ).Address.ToString() );
				m_nPort = (ushort)( (IPEndPoint)sock.RemoteEndPoint ).Port;
			}
		}

		public BaseSession( Socket sock, SslStream sslStream, PROTOCOL_TYPE nPtclType ) : this()
		{
			// Without a supplied stream the socket is wrapped in a NetworkStream that owns it, so
			// closing m_SslStream also closes the socket; the new stream is not authenticated
			// here.
			if( nPtclType == PROTOCOL_TYPE.TCP_SSL )
			{
				if( sslStream == null )
					m_SslStream = new SslStream( new NetworkStream( sock, true ), false );
				else
					m_SslStream = sslStream;
			}

			m_nPtclType = nPtclType;

			if( sock != null )
			{
				m_Sock = sock;
				m_RemoteEP = sock.RemoteEndPoint;
				m_strAddress = string.Format( "{0}", ( (IPEndPoint)m_RemoteEP ).Address.ToString() );
				m_nPort = (ushort)( (IPEndPoint)m_RemoteEP ).Port;
			}
		}

		#region Properties
		public MODEL_TYPE nClientType
		{
			get { return m_nClientType; }
			set { m_nClientType = value; }
		}
		#endregion Properties

		#region 전송량 체크
		/// <summary>
		/// Registration is per manager type: a second listener of the same type replaces the first.
		/// </summary>
		public static void AddEventListener( BaseMan listener )
		{
			if( !_eventListener.ContainsKey( listener.GetManType() ) )
			{
				_eventListener.Add( listener.GetManType(), new WeakReference<BaseMan>( listener ) );
			}
			else
			{
				_eventListener[listener.GetManType()] = new WeakReference<BaseMan>( listener );
			}
		}
		/// <summary>
		/// Removal is by type, so it also removes a different listener registered under the same
		/// type.
		/// </summary>
		public static void RemoveEventListener( BaseMan listener )
		{
			_eventListener.Remove( listener.GetManType() );
		}
		#endregion

		#region Abstract Method
		// Sessions that keep the default queue size (m_nMaxQueueCount) need not override it.
		public virtual void SetMaxSendQueueSize() { }

		// Milliseconds since start-up, as kernel32 GetTickCount gave; Environment.TickCount runs on Mono too.
		public static uint GetTickCount()
		{
			return (uint)Environment.TickCount;
		}
		#endregion

		#region Virtual Method
		/// <summary>
		/// Closes and empties the queues without any disconnect callbacks. The last session
		/// disposes the timer and blocks on the wait handle until a running sentBytesChecker has
		/// finished.
		/// </summary>
		public virtual void Dispose()
		{
			this.Close();
			this.ClearQueue();

			if( m_SendEvent != null )
			{
				m_SendEvent.Dispose();
				m_SendEvent = null;
			}

			if( Interlocked.Add( ref _sessionCount, -1 ) == 0 )
			{
				lock( sentBytesCheckTimerLock )
				{
					if( sentBytesCheckTimer != null )
					{
						var ae = new AutoResetEvent( false );

						sentBytesCheckTimer.Dispose( ae );
						ae.WaitOne();
						ae.Dispose();

						sentBytesCheckTimer = null;
						Util.OutputDebugString( string.Format( "[LOG] SentBytesCheckTimer Disposed" ) );
					}
				}
			}

			GC.SuppressFinalize( this );
		}

		protected virtual RecvPacket ExtractRecvPacket( RecvPacket packet )
		{
			// PacketLength is expected to hold the size of the complete message at the buffer
			// front, as set by the framing check; that many bytes move into a new packet, and the
			// source's PacketLength is zeroed so the next check measures afresh. Null when no
			// length is set or extraction fails.
			int nRecvPacketLength = packet.PacketLength;

			if( nRecvPacketLength > 0 )
			{
				RecvPacket newPacket = packet.ExtractPacketBuffer( nRecvPacketLength );

				if( newPacket == null )
					return null;

				newPacket.PacketLength = nRecvPacketLength;
				packet.PacketLength = 0;

				return newPacket;
			}

			return null;
		}
		#endregion

		#region Abstract Method
		protected abstract bool IsDoneRecvPacket( RecvPacket packet );
		public abstract void OnConnected( int nErrCode, object state );
		public abstract void OnDisConnected();
		public abstract void OnReceived( RecvPacket packet );
		public abstract void OnSent( SendPacket packet );
		public abstract void OnBlockSendBuffer();
		#endregion

		#region Network Method
		/// <summary>
		/// Replaces the transport only; connected state, address and port fields are left as they
		/// are.
		/// </summary>
		public void SetSessionInfo( Socket Sock, PROTOCOL_TYPE nPtclType, EndPoint RemoteEP )
		{
			m_Sock = Sock;
			m_nPtclType = nPtclType;
			m_RemoteEP = RemoteEP;
		}

		public void SetSessionInfo( SslStream stream, PROTOCOL_TYPE nPtclType, EndPoint RemoteEP )
		{
			m_SslStream = stream;
			m_nPtclType = nPtclType;
			m_RemoteEP = RemoteEP;
		}

		public void SumSentByteCount( int nBitCount )
		{
			// Moves to the slot of the current second, zeroing each slot passed over, then adds
			// the count. Example: old slot 0 and a tick of 12,345 ms give 12 s, slot 2; slots 1
			// and 2 are zeroed and the bytes land in slot 2. Callers pass byte counts.
			int nSentBytePosOld = m_nSentBytePos;
			m_nSentBytePos = (int)( ( GetTickCount() / 1000 ) % m_arSentByteRate.Length );

			while( nSentBytePosOld != m_nSentBytePos )
			{
				nSentBytePosOld = ( nSentBytePosOld + 1 ) % m_arSentByteRate.Length;
				m_arSentByteRate[nSentBytePosOld] = 0;
			}

			m_arSentByteRate[m_nSentBytePos] += nBitCount;
		}

		public int GetSentByteRate()
		{
			// Averages the four slots other than the still-filling current one. Example: slots
			// 100, 200, 300 and 400 with 999 in the current slot give 1,000 / 4 = 250 bytes per
			// second.
			Int64 nSumSentBytePerSecond = 0;

			for( int i = 0; i < m_arSentByteRate.Length; i++ )
			{
				if( m_nSentBytePos != i )
					nSumSentBytePerSecond += m_arSentByteRate[i];
			}

			return (int)( nSumSentBytePerSecond / ( m_arSentByteRate.Length - 1 ) );
		}

		public ushort GetConnectPort()
		{
			if( m_nPtclType != PROTOCOL_TYPE.TCP_SSL )
				return m_nPort;

			else
				return m_nSSLPort;
		}

		public IPEndPoint GetRemoteIPEndPoint()
		{
			// Null before any endpoint has been set.
			return (IPEndPoint)m_RemoteEP;
		}

		// Server Function
		#region Accept Methods

#pragma warning disable IDE1006 // 명명 스타일
		public void OnAccepted()
#pragma warning restore IDE1006 // 명명 스타일
		{
			// Server-side start for a session built from an accepted socket or stream: marks it
			// connected, clears the rate ring, reports OnConnected(0, null), then posts the first
			// read on the SSL stream for TCP_SSL and on the socket otherwise.
			RecvPacket recvPacket = null;
			m_bConnected = true;

			//sentbyte초기화
			for( int i = 0; i < m_arSentByteRate.Length; i++ )
				m_arSentByteRate[i] = 0;

			// OnConnected runs before the first read is posted, so no OnReceived can come before
			// it.
			this.OnConnected( 0, null );

			if( m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
				recvPacket = new RecvPacket( m_SslStream, MIN_BUFFER_SIZE, m_RemoteEP );

			else
				recvPacket = new RecvPacket( m_Sock, MIN_BUFFER_SIZE, m_RemoteEP );

			BeginReceive( recvPacket );
		}
		#endregion

		/// <summary>
		/// Returns 0 once BeginConnect has been issued; the outcome arrives later through
		/// AC_Connect and OnConnected. An immediate failure, such as an address IPAddress.Parse
		/// rejects, reports OnConnected(-1) synchronously and returns -1.
		/// </summary>
		public int Connect( string strAddress, int nPort, int nSSLPort, object state )
		{
			// Drops any previous socket first; a read still pending on it ends later, and
			// IsReplacedSocket keeps that from tearing down the new connection.
			Close();

			m_bNotifiedDisConnect = false;

			try
			{
				m_nPort = (ushort)nPort;
				m_nSSLPort = (ushort)nSSLPort;
				m_strAddress = string.Format( "{0}", strAddress );

				// For multicast only the endpoint is recorded; AddMulticastMembership opens the
				// socket.
				if( m_nPtclType == PROTOCOL_TYPE.UDP_MULTICAST )
					m_RemoteEP = new IPEndPoint( IPAddress.Any, GetConnectPort() );

				else
				{
					// GetConnectPort picks the SSL port when the session is TCP_SSL, and
					// AC_Connect then runs the TLS handshake.
					m_RemoteEP = new IPEndPoint( IPAddress.Parse( strAddress ), GetConnectPort() );

					m_Sock = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
					m_Sock.ReceiveBufferSize = 2097152;//2MB

					Util.OutputDebugString( string.Format( "[LOG] BaseSession::Connect[IP({0}:{1})] : Try to connect..", m_strAddress, GetConnectPort() ) );
					m_Sock.BeginConnect( m_RemoteEP, new AsyncCallback( AC_Connect ), state );
				}
			}
			catch( Exception e )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::Connect[IP({0}:{1}),ErrCode(-1)] : {2}", m_strAddress, GetConnectPort(), e.Message ) );

				// Error
				Close();
				this.OnConnected( -1, state );

				return -1;
			}

			return 0;
		}

		public int Connect( string strAddress, int nPort, object state )
		{
			// Reuses the SSL port already stored on the session.
			return this.Connect( strAddress, nPort, m_nSSLPort, state );
		}

		public int ConnectSSL( string strAddress, int nSSLPort, string strHostName, object state )
		{
			Close();

			m_bNotifiedDisConnect = false;

			// Returns -1 without calling OnConnected when the session is not already TCP_SSL,
			// after Close has dropped any existing connection.
			if( m_nPtclType != PROTOCOL_TYPE.TCP_SSL )
				return -1;

			try
			{
				m_nPtclType = PROTOCOL_TYPE.TCP_SSL;

				m_strAddress = string.Format( "{0}", strAddress );
				m_nSSLPort = (ushort)nSSLPort;
				// Server name later passed to BeginAuthenticateAsClient.
				m_strHostName = string.Format( "{0}", strHostName );//SSL ServerName

				m_RemoteEP = new IPEndPoint( IPAddress.Parse( strAddress ), nSSLPort );

				m_Sock = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
				m_Sock.ReceiveBufferSize = 2097152;//2MB

				Util.OutputDebugString( string.Format( "[LOG] BaseSession::ConnectSSL[IP({0}:{1})] : Try to connect..", m_strAddress, GetConnectPort() ) );
				m_Sock.BeginConnect( m_RemoteEP, new AsyncCallback( AC_Connect ), state );
			}
			catch( Exception e )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::ConnectSSL[IP({0}:{1}),ErrCode(-1)] : {2}", m_strAddress, GetConnectPort(), e.Message ) );

				// Error
				Close();
				this.OnConnected( -1, state );

				return -1;
			}

			return 0;
		}

		#region Multicast Methods

		/// <summary>
		/// Binds a UDP socket to any local address on the port, with ReuseAddress so other sockets
		/// may bind the same port, joins the group, marks the session connected and posts the first
		/// read. With a socket already present it only logs and returns true, joining nothing,
		/// though m_strAddress and m_nPort are overwritten.
		/// </summary>
		public bool AddMulticastMembership( string strAddress, int nPort )
		{
			IPEndPoint localEP;
			m_strAddress = string.Format( "{0}", strAddress );
			m_nPort = (ushort)nPort;

			try
			{
				localEP = new IPEndPoint( IPAddress.Any, GetConnectPort() );

				// 처음 시작하는거라면 소켓을 붙임
				if( m_Sock == null )
				{
					m_Sock = new Socket( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp );

					Util.OutputDebugString( string.Format( "[LOG] BaseSession::AddMulticastMembership[IP(Multicast:{0}:{1})] : Try to Set Socket Option..", m_strAddress, GetConnectPort() ) );
					m_Sock.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 1024 * 1024 );
					m_Sock.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true );
					m_Sock.Bind( localEP );
					m_Sock.SetSocketOption( SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption( IPAddress.Parse( m_strAddress ) ) );
					m_bConnected = true;

					RecvPacket packet = new RecvPacket( m_Sock, MIN_BUFFER_SIZE, localEP );
					BeginReceive( packet );
				}

				else
					Util.OutputDebugString( string.Format( "[LOG] BaseSession::AddMulticastMembership[IP(Multicast:AnyAddress:{1})] : Socket is already binded..", m_strAddress, GetConnectPort() ) );
			}
			catch( Exception e )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AddMulticastMembership[ErrCode : {0}]", e.Message ) );
				Close();

				return false;
			}

			return true;
		}

		public bool DropMulticastMembership()
		{
			try
			{
				if( m_Sock != null && m_bConnected == true )
				{
					Util.OutputDebugString( string.Format( "[LOG] BaseSession::SetMulticastDropMembership[IP(Multicast:{0}:{1})] : Drop Membership, Socket Option..", m_strAddress, GetConnectPort() ) );
					// Cleared before leaving the group so the Close in finally, which calls this
					// method for connected multicast sessions, sees the session as disconnected
					// and doesn't re-enter; Close runs even when nothing was joined.
					m_bConnected = false;
					m_Sock.SetSocketOption( SocketOptionLevel.IP, SocketOptionName.DropMembership, new MulticastOption( IPAddress.Parse( m_strAddress ) ) );
				}
			}
			catch( Exception e )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::SetMulticastDisable[ErrCode : {0}]", e.Message ) );
				return false;
			}
			finally
			{
				Close();
			}

			return true;
		}

		#endregion

		public void AC_Connect( IAsyncResult ar )
		{
			// Completes the connect. TCP_SSL continues with a client TLS handshake in
			// AC_SslConnect; other protocols become connected here and read into an 8162-byte
			// buffer. Failures close and report OnConnected with the socket error code or -1.
			object state = ar.AsyncState;

			try
			{
				m_Sock.EndConnect( ar );
				//SSL Socket Upgrade
				if( m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
				{
					Util.OutputDebugString( string.Format( "[LOG] BaseSession::AC_Connect[IP({0}:{1}), SSL HostName({2})] : Connected! Begin Authenticate SSL as Client", m_strAddress, GetConnectPort(), m_strHostName ) );
					// The NetworkStream owns the socket, so closing m_SslStream closes m_Sock as
					// well; server certificates pass through ValidateServerCertificate.
					m_SslStream = new SslStream( new NetworkStream( m_Sock, true ), false, new RemoteCertificateValidationCallback( ValidateServerCertificate ), null );
					m_SslStream.BeginAuthenticateAsClient( m_strHostName, new AsyncCallback( AC_SslConnect ), state );
				}
				else
				{
					Util.OutputDebugString( string.Format( "[LOG] BaseSession::AC_Connect[IP({0}:{1}), ProtocolType({2})] : Connected!", m_strAddress, GetConnectPort(), m_nPtclType ) );
					// Waits up to 500 ms for the send slot and then sets it regardless, so the new
					// connection starts with the slot free even if a send of the old connection
					// still held it.
					m_SendEvent.WaitOne( 500 );
					m_SendEvent.Set();

					// Set before OnConnected so the handler can already send; BeginSend and Send
					// refuse while it is false.
					m_bConnected = true;
					this.OnConnected( 0, state );
					BeginReceive( new RecvPacket( m_Sock, 8162, m_RemoteEP ) );
				}
			}
			catch( SocketException ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AC_Connect[IP({0}:{1}), ProtocolType({2}), ErrCode({3})] : {4}",
							m_strAddress, GetConnectPort(), m_nPtclType, ex.ErrorCode, ex.Message ) );

				// Error
				Close();
				this.OnConnected( ex.ErrorCode, state );
			}
			catch( Exception ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AC_Connect[IP({0}:{1}), ProtocolType({2}), ErrCode(-1)] : {3}",
							m_strAddress, GetConnectPort(), m_nPtclType, ex.Message ) );

				// Error
				Close();
				this.OnConnected( -1, state );
			} 
		}

		public void AC_SslConnect( IAsyncResult ar )
		{
			object state = ar.AsyncState;

			try
			{
				// Throws when the handshake or the certificate check fails, which lands in the
				// catch below.
				m_SslStream.EndAuthenticateAsClient( ar );

				Util.OutputDebugString( string.Format( "[LOG] BaseSession::AC_SslConnect[IP({0}:{1})] : Authenticated SSL as Client", m_strAddress, GetConnectPort() ) );

				m_SendEvent.WaitOne( 500 );
				m_SendEvent.Set();
				m_bConnected = true;
				this.OnConnected( 0, state );

				BeginReceive( new RecvPacket( m_SslStream, 8162, m_RemoteEP ) );
			}
			catch( Exception ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AC_SslConnect[IP({0}:{1}), ErrCode(-1)] : Fail SSL Authentication\n {2}",
							m_strAddress, GetConnectPort(), ex.Message ) );

				// Error
				Close();
				this.OnConnected( -1, state );
			}
		}

		public void Close()
		{
			// Teardown with no callbacks: leaves a joined multicast group, closes stream and
			// socket, ignores exceptions, and always nulls both and clears m_bConnected. A second
			// call therefore does nothing, and pending callbacks and later sends see a closed
			// session.
			try
			{
				if( m_bConnected && m_nPtclType == PROTOCOL_TYPE.UDP_MULTICAST )
					DropMulticastMembership();

				if( m_SslStream != null )
					m_SslStream.Close();

				if( m_Sock != null )
					m_Sock.Close();
			}
			catch( Exception )
			{
				// 연결이 끊긴 상태에서 Disconnect() 실행시 exception 발생하지만 무시함
			}
			finally
			{
				m_SslStream = null;
				m_Sock = null;
				m_bConnected = false;
			}
		}

		private void OnDisConnected( int nErrCode )
		{
			// Multicast sessions only leave their group and close; no delete or disconnect
			// callbacks fire for them.
			if( m_nPtclType != PROTOCOL_TYPE.UDP_MULTICAST )
			{
				// 끊겼다는 시그널을 보냄
				Close();
				ClearQueue();

				// Runs on every call, so several failing callbacks of one connection can each
				// report the same ID.
				if( OnDeleteSession != null )
					OnDeleteSession( m_nSessID );

				// Only the first failure after a Connect or ConnectSSL reaches the subclass.
				if( !m_bNotifiedDisConnect )
				{
					m_bNotifiedDisConnect = true;

					Util.OutputDebugString( string.Format( "[LOG] BaseSession::OnDisConnectedEx[IP({0}:{1}),ErrCode({2})] SID({3}), PSID({4})",
								m_strAddress, GetConnectPort(), nErrCode, nSessID, nParentSessID ) );

					this.OnDisConnected();
				}
			}
			else
				DropMulticastMembership();
		}

		private void ClearQueue()
		{
			ClearSendQueue();
			ClearRecvQueue();
		}

		protected void ClearSendQueue()
		{
			SendPacket packet = null;
			// TryDequeue empties the queue one packet at a time.
			while( !m_SendQueue.IsEmpty )
			{
				m_SendQueue.TryDequeue( out packet );
			}
		}

		protected void ClearRecvQueue()
		{
			RecvPacket packet = null;
			while( !m_RecvQueue.IsEmpty )
			{
				m_RecvQueue.TryDequeue( out packet );
			}
		}

		/// <summary>
		/// 동기 전송 처리를 위한 send
		/// </summary>
		/// <param name="packet"></param>
		/// <returns></returns>
		public int Send( SendPacket packet )
		{
			// Blocking send. Needs a connected session and waits up to 5 s for the send slot;
			// without it nothing is sent and packet.SentLength is returned. Returns the total
			// bytes sent on success and -1 after a failure that ran the disconnect handling.
			if( m_bConnected == false || m_Sock == null )
				return -1;

			int nSentLength = 0;

			try
			{
				if( m_SendEvent.WaitOne( 5000 ) )
				{
					while( !packet.IsDone() )
					{
						int nRestLength = packet.RestLength;

						// Chunks of at most 256 KiB: a 600 KiB packet goes out as 256, 256 and 88
						// KiB.
						nRestLength = ( nRestLength < MAX_BUFFER_LENGTH ) ? nRestLength : MAX_BUFFER_LENGTH;

						if( m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
						{
							if( m_SslStream.CanWrite )
							{
								m_SslStream.Write( packet.Buffer, packet.SentLength, nRestLength );
								m_SslStream.Flush();
								// SslStream.Write sends the whole chunk or throws, so the chunk
								// length counts as sent.
								nSentLength = nRestLength;
							}
							else
							{
								OnBlockSendBuffer();

								if( !m_bConnected )
									break;
								else
								{
									Thread.Sleep( 10 );
									continue;
								}
							}
						}
						else
						{
							// Poll waits up to 10 microseconds for room in the send buffer;
							// otherwise OnBlockSendBuffer may react and the loop retries after 10
							// ms until the session disconnects.
							if( m_Sock.Poll( 10, SelectMode.SelectWrite ) )
							{
								nSentLength = m_Sock.Send( packet.Buffer, packet.SentLength, nRestLength, SocketFlags.None );
							}
							else
							{
								OnBlockSendBuffer();

								if( !m_bConnected )
									break;
								else
								{
									Thread.Sleep( 10 );
									continue;
								}
							}
						}

						// Zero bytes sent means the connection is gone; the slot is freed first so
						// it isn't left taken.
						if( nSentLength > 0 )
						{
							packet.SentLength += nSentLength;
							SumSentByteCount( nSentLength );
						}
						else
						{
							m_SendEvent.Set();
							this.OnDisConnected( -1 );
							return -1;
						}
					}

					// Frees the slot and starts any packets BeginSend queued while this blocking
					// send held it.
					ReleaseSendSlot();
				}
			}
			catch( NotSupportedException ex )
			{
				// As the log says, another write is already in progress; the session stays up, the
				// slot is freed if still connected, and the caller gets the bytes sent so far.
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::Send[IP({0}:{1}),ExpType({2})] : There is already a write operation in progress.",
							m_strAddress, GetConnectPort(), ex.GetType() ) );

				// Error!
				try
				{
					if( m_bConnected && m_SendEvent != null ) m_SendEvent.Set();
				}
				catch( Exception )
				{
				}
				Thread.Sleep( 5 );
				return packet.SentLength;
			}
			catch( Exception ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::Send[IP({0}:{1}),ExpType({2})] : Call OnDisConnected(-1)",
							m_strAddress, GetConnectPort(), ex.GetType() ) );

				// Error!
				try
				{
					if( m_bConnected && m_SendEvent != null ) m_SendEvent.Set();
				}
				catch( Exception ) { }
				this.OnDisConnected( -1 );

				return -1;
			}

			return packet.SentLength;
		}

		//=====================================================================================
		public bool BeginSend( SendPacket packet, bool bRetry )
		{
			// Queued asynchronous send. False when not connected, or when it held the slot but
			// could start nothing; true when a send started, the packet was queued behind one in
			// flight, or a failure already ran the disconnect handling.
			int ret = 0;
			if( m_bConnected == false || m_Sock == null )
				return false;

			try
			{
				// Non-blocking attempt to take the slot; on success this call starts the send
				// itself.
				if( m_SendEvent.WaitOne( 0 ) )
				{
					int queueCount = nSendQueueCount;

					// With the default cap of 6256 and 6256 queued, OnBlockSendBuffer runs; if the
					// count is still 6256 afterwards the oldest packet is dropped to make room. If
					// the callback changed the count, nothing is dropped.
					if( queueCount >= m_nMaxQueueCount )
					{
						this.OnBlockSendBuffer();

						if( queueCount == nSendQueueCount )
							PopSendQueue();
					}

					// Queued first and then the head is started, so older queued packets still go
					// out before this one.
					PushSendQueue( packet );

					while( ( ret = BeginSend( 0 ) ) == (int)SocketError.TimedOut )
					{
						// non-block mode인 경우, poll() timeout시 재시도 처리 (데이터가 발생안하면 미리 패킷 완료후 큐 해제 처리되는 문제 방지)
						if( bRetry == false ) break;
						Thread.Sleep( 1 );
					}

					// A send is in flight; AC_BeginSend now holds the slot.
					if( ret == 0 )
						return true;

					// Nothing started, because the queue held only finished packets or the session
					// closed, so the slot is freed.
					m_SendEvent.Set();

					return false;
				}

				{
					// Slot busy: the packet waits behind the send in flight and AC_BeginSend
					// starts it when the current packet is done.
					int queueCount = m_SendQueue.Count;

					if( queueCount >= m_nMaxQueueCount )
					{
						this.OnBlockSendBuffer();

						if( queueCount == nSendQueueCount )
							PopSendQueue();
					}

					PushSendQueue( packet );
				}

				// The send that held the slot may have ended meanwhile and found the queue empty.
				if( m_SendEvent.WaitOne( 0 ) && BeginSend( 0 ) != 0 )
					ReleaseSendSlot();
			}
			catch( SocketException ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::BeginSend[SID({0}),IP({1}:{2}),ErrCode({3})] : {4}",
							m_nSessID, m_strAddress, GetConnectPort(), ex.ErrorCode, ex.Message ) );
				this.OnDisConnected( ex.ErrorCode );
			}
			catch( Exception ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::BeginSend[SID({0}),IP({1}:{2}),ErrCode(-1)] : {3}",
							m_nSessID, m_strAddress, GetConnectPort(), ex.Message ) );
				this.OnDisConnected( -1 );
			}

			return true;
		}

		/// <summary>Frees the send slot; a packet that BeginSend queued while the slot was taken goes out now.</summary>
		private void ReleaseSendSlot()
		{
			m_SendEvent.Set();
			int ret = (int)SocketError.NoData;
			// Retakes the slot and starts the next packet while the last attempt found only an
			// empty or finished packet (NoData); stops when a send is in flight and its callback
			// holds the slot, when the queue is empty, or when another caller took the slot. A
			// failed attempt puts the slot back.
			while( ret == (int)SocketError.NoData && !m_SendQueue.IsEmpty && m_SendEvent.WaitOne( 0 ) )
			{
				if( ( ret = BeginSend( 0 ) ) != 0 )
					m_SendEvent.Set();
			}
		}

		private int BeginSend( int nTimeOut )
		{
			// Pops the head packet and starts one asynchronous write; every caller holds the slot.
			// Returns NotConnected, TimedOut (only with a positive timeout on an unwritable
			// socket) or NoData for an empty queue or finished packet, which is dropped. 0 means
			// started, and also follows a caught exception that already ran the disconnect
			// handling.
			SocketError nErrCode = SocketError.Success;

			if( m_bConnected == false || m_Sock == null )
				return (int)SocketError.NotConnected;

			try
			{
				if( nTimeOut > 0 && !m_Sock.Poll( nTimeOut, SelectMode.SelectWrite ) )
				{
					this.OnBlockSendBuffer();

					return (int)SocketError.TimedOut;
				}

				SendPacket packet = PopSendQueue();

				if( packet == null || packet.RestLength == 0 )
					return (int)SocketError.NoData;

				if( m_nPtclType == PROTOCOL_TYPE.TCP || m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
				{
					int nRestLength = packet.RestLength;
					nRestLength = ( nRestLength < MAX_BUFFER_LENGTH ) ? nRestLength : MAX_BUFFER_LENGTH;

					if( m_nPtclType == PROTOCOL_TYPE.TCP )
					{
						if( m_Sock.BeginSend( packet.Buffer, packet.SentLength, nRestLength, SocketFlags.None, out nErrCode, _AC_BeginSend, packet ) == null ||
							nErrCode != SocketError.Success )
						{
							Util.OutputDebugString( string.Format( "[LOG] BaseSession::BeginSend[SID({0}),IP({1}:{2})] : BeginSend's Return is null",
										m_nSessID, m_strAddress, GetConnectPort() ) );

							throw new Exception();
						}
					}
					else if( m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
					{
						// SslStream's EndWrite reports no count, so the requested length is stored
						// for AC_BeginSend to count as sent.
						packet.nTryToSendLength = nRestLength;
						if( m_SslStream.BeginWrite( packet.Buffer, packet.SentLength, nRestLength, _AC_BeginSend, packet ) == null ||
							nErrCode != SocketError.Success )
						{
							Util.OutputDebugString( string.Format( "[LOG] BaseSession::BeginSend[SID({0}),IP({1}:{2})] : BeginWrite's Return is null",
										m_nSessID, m_strAddress, GetConnectPort() ) );

							throw new Exception();
						}
					}
				}
				else if( m_nPtclType == PROTOCOL_TYPE.UDP || m_nPtclType == PROTOCOL_TYPE.UDP_MULTICAST )
				{
					// UDP sends the whole remainder as one datagram to the packet's own endpoint,
					// without the 256 KiB cap; AC_BeginSend requires it to leave whole.
					m_Sock.BeginSendTo( packet.Buffer, packet.SentLength, packet.RestLength, SocketFlags.None, packet.RemoteEndPoint, _AC_BeginSend, packet );
				}
			}
			catch( SocketException ex )
			{
				Util.OutputDebugString( string.Format( "[LOG] BaseSession::BeginSend[SID({0}),IP({1}:{2}),SocketException({3})] : {4}",
							m_nSessID, m_strAddress, GetConnectPort(), ex.ErrorCode, ex.Message ) );

				// Error
				this.OnDisConnected( ex.ErrorCode );
			}
			catch( Exception ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::BeginSend[SID({0}),IP({1}:{2}), {3}] : {4}",
							m_nSessID, m_strAddress, GetConnectPort(), ex.GetType(), ex.Message ) );

				// Error
				this.OnDisConnected( -1 );
			}

			return 0;
		}

		private void AC_BeginSend( IAsyncResult ar )
		{
			// Completion of each asynchronous write. Ends the operation on the socket or stream
			// carried by the packet, counts the bytes globally, then continues the same packet,
			// starts the next queued one, or frees the slot when nothing is left, so the slot
			// stays held across the whole chain.
			SendPacket packet = null;
			int nSentLength = 0;
			int ret = 0;
			
			try
			{
				packet = ar.AsyncState as SendPacket;

				if( packet == null )
				{
					m_SendEvent.Set();
					this.OnDisConnected( -1 );
					return;
				}

				switch( m_nPtclType )
				{
				case PROTOCOL_TYPE.TCP:
					nSentLength = ( (Socket)packet.Client ).EndSend( ar );
					break;

				case PROTOCOL_TYPE.TCP_SSL:
					( (SslStream)packet.Client ).EndWrite( ar );
					nSentLength = packet.nTryToSendLength;
					break;

				case PROTOCOL_TYPE.UDP:
				case PROTOCOL_TYPE.UDP_MULTICAST:
					nSentLength = ( (Socket)packet.Client ).EndSendTo( ar );
					break;

				default:
					throw new Exception();
				}

				// Counted before the connected check, so writes that complete after Close still
				// count toward the bandwidth warning.
				_sentBytesInfo.SentBytes += (ulong) nSentLength;

				// Closed while the write was pending: slot freed, chain ended without OnSent.
				if( m_bConnected == false || m_Sock == null )
				{
					m_SendEvent.Set();
					return;
				}

				if( m_nPtclType == PROTOCOL_TYPE.TCP || m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
				{
					if( nSentLength > 0 )
					{
						packet.SentLength += nSentLength;
						SumSentByteCount( nSentLength );
					}
					else
					{
						m_SendEvent.Set();
						this.OnDisConnected( -1 );
						return;
					}

					if( packet.IsDone() )
					{
						this.OnSent( packet );

						while( ( ret = BeginSend( 0 ) ) == (int)SocketError.TimedOut )
						{
							// non-block mode인 경우, poll() timeout시 재시도 처리 (데이터가 발생안하면 미리 패킷 완료후 큐 해제 처리되는 문제 방지)
							Thread.Sleep( 5 );
						}

						// Nothing started: ReleaseSendSlot frees the slot and rechecks the queue
						// for packets added since the pop.
						if( ret != 0 )
							ReleaseSendSlot();
					}
					else
					{
						// Partial packet: a 300 KiB packet first sends 256 KiB, then the remaining
						// 44 KiB here. For TCP EndSend may report fewer bytes than asked, and the
						// rest is resent from SentLength.
						SocketError ErrCode = SocketError.Success; int nRestLength = packet.RestLength;
						nRestLength = ( nRestLength < MAX_BUFFER_LENGTH ) ? nRestLength : MAX_BUFFER_LENGTH;

						if( m_nPtclType == PROTOCOL_TYPE.TCP )
						{
							if( m_Sock.BeginSend( packet.Buffer, packet.SentLength, nRestLength, SocketFlags.None, out ErrCode, _AC_BeginSend, packet ) == null ||
								ErrCode != SocketError.Success )
							{
								Util.OutputDebugString( string.Format( "[LOG] BaseSession::AC_BeginSend[SID({0}),IP({1}:{2}),ErrCode({3})] : BeginSend's Return is null",
											m_nSessID, m_strAddress, GetConnectPort(), ErrCode ) );

								throw new Exception();
							}
						}
						else if( m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
						{
							packet.nTryToSendLength = nRestLength;
							if( m_SslStream.BeginWrite( packet.Buffer, packet.SentLength, nRestLength, _AC_BeginSend, packet ) == null )
							{
								Util.OutputDebugString( string.Format( "[LOG] BaseSession::AC_BeginSend[SID({0}),IP({1}:{2})] : BeginWrite's Return is null",
											m_nSessID, m_strAddress, GetConnectPort() ) );

								throw new Exception();
							}
						}
					}
				}
				else if( m_nPtclType == PROTOCOL_TYPE.UDP || m_nPtclType == PROTOCOL_TYPE.UDP_MULTICAST )
				{
					// A datagram must leave whole; a short send is handled as a lost connection.
					if( nSentLength != packet.Length )
					{
						m_SendEvent.Set();
						this.OnDisConnected( -1 );
						return;
					}
					else
					{
						packet.SentLength += nSentLength;
						SumSentByteCount( nSentLength );

						this.OnSent( packet );

						while( ( ret = BeginSend( 0 ) ) == (int)SocketError.TimedOut )
						{
							// non-block mode인 경우, poll() timeout시 재시도 처리 (데이터가 발생안하면 미리 패킷 완료후 큐 해제 처리되는 문제 방지)
							Thread.Sleep( 5 );
						}

						if( ret != 0 )
							ReleaseSendSlot();
					}
				}
			}
			catch( NotSupportedException ex )
			{
				// Another write was in progress: the slot is freed, the packet is reported through
				// OnSent as it stands, and the session is kept.
				Util.OutputDebugString( string.Format( "[LOG] BaseSession::Send[SID({0}),IP({1}:{2}),ErrCode({3})] : There is already a write operation in progress.\n{4}",
							m_nSessID, m_strAddress, GetConnectPort(), -1, ex.Message ) );

				// Error!
				Thread.Sleep( 5 );
				try
				{
					if( m_bConnected && m_SendEvent != null ) m_SendEvent.Set();
				}
				catch( Exception )
				{
				}

				this.OnSent( packet );
				return;
			}
			catch( SocketException ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AC_BeginSend[SID({0}),IP({1}:{2}),ErrCode({3}] : {4}",
							m_nSessID, m_strAddress, GetConnectPort(), ex.ErrorCode, ex.Message ) );

				// Error!
				try
				{
					if( m_bConnected && m_SendEvent != null ) m_SendEvent.Set();
				}
				catch( Exception )
				{
				}

				this.OnDisConnected( ex.ErrorCode );
				return;
			}
			catch( Exception ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AC_BeginSend[SID({0}),IP({1}:{2}),ErrCode(-1)] : {3}",
							m_nSessID, m_strAddress, GetConnectPort(), ex.Message ) );

				// Error!
				try
				{
					if( m_bConnected && m_SendEvent != null ) m_SendEvent.Set();
				}
				catch( Exception )
				{
				}

				this.OnDisConnected( -1 );
				return;
			}
		}

		//=====================================================================================
		public void BeginReceive( RecvPacket packet )
		{
			// Posts one read for the packet. On a closed session it runs the disconnect handling
			// instead, which ends the receive loop after a Close.
			if( m_bConnected == false || m_Sock == null )
			{
				this.OnDisConnected( -1 );
				return;
			}

			try
			{
				SocketError nErrCode = SocketError.Success;

				if( m_nPtclType == PROTOCOL_TYPE.TCP || m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
				{
					int nRestLength = packet.RestLength;
					// A full buffer grows by 2048 bytes: Length 1600 with 1600 received becomes
					// 3648, and up to 2048 more bytes are read.
					if( nRestLength == 0 )
					{
						packet.Length = packet.Length + 2048;
						nRestLength = packet.RestLength;
					}

					if( m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
					{
						if( m_SslStream.BeginRead( packet.Buffer, packet.RecvLength,
												   ( nRestLength < MAX_BUFFER_LENGTH ) ? nRestLength : MAX_BUFFER_LENGTH,
												   _AC_BeginReceive, packet ) == null )
						{
							Util.OutputDebugString( string.Format( "[LOG] BaseSession::BeginReceive[SID({0}),IP({1}:{2})] : BeginRead's Return is null",
										m_nSessID, m_strAddress, GetConnectPort() ) );

							throw new Exception();
						}
					}
					else
					{
						if( m_Sock.BeginReceive( packet.Buffer, packet.RecvLength,
												 ( nRestLength < MAX_BUFFER_LENGTH ) ? nRestLength : MAX_BUFFER_LENGTH,
												 SocketFlags.None, out nErrCode, _AC_BeginReceive, packet ) == null ||
							 nErrCode != SocketError.Success )
						{
							Util.OutputDebugString( string.Format( "[LOG] BaseSession::BeginReceive[SID({0}),IP({1}:{2}),ErrCode({3})] : BeginReceive's Return is null",
										m_nSessID, m_strAddress, GetConnectPort(), nErrCode ) );

							throw new Exception();
						}
					}
				}
				else if( m_nPtclType == PROTOCOL_TYPE.UDP )
				{
					// Reads into the free space after RecvLength and records the sender in
					// packet.m_RemoteEP.
					m_Sock.BeginReceiveFrom( packet.Buffer, packet.RecvLength, packet.RestLength,
											SocketFlags.None, ref packet.m_RemoteEP, _AC_BeginReceive, packet );
				}
				else if( m_nPtclType == PROTOCOL_TYPE.UDP_MULTICAST )
				{
					// Every multicast datagram is read at offset 0, at most 1600 bytes, replacing
					// the previous one.
					m_Sock.BeginReceiveFrom( packet.Buffer, 0, MIN_BUFFER_SIZE,
											SocketFlags.None, ref packet.m_RemoteEP, _AC_BeginReceive, packet );
				}
			}
			catch( SocketException ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::BeginReceive[SID({0}),IP({1}:{2}),ErrCode({3})] : {4}",
							m_nSessID, m_strAddress, GetConnectPort(), ex.ErrorCode, ex.Message ) );

				// Error
				this.OnDisConnected( ex.ErrorCode );
			}
			catch( Exception ex )
			{
				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::BeginReceive[SID({0}),IP({1}:{2}),{3}] : {4}",
							m_nSessID, m_strAddress, GetConnectPort(), ex.GetType(), ex.Message ) );

				// Error
				this.OnDisConnected( -1 );
			}
		}

		private void AC_BeginReceive( IAsyncResult ar )
		{
			// Completes each read. TCP and TLS data accumulate in the same packet across reads
			// until the framing check finds whole messages; UDP keeps only datagrams from the
			// session's endpoint; multicast treats each datagram alone. Each successful path posts
			// the next read with the same packet.
			RecvPacket packet;
			int nRecvLength = 0;

			try
			{
				packet = ar.AsyncState as RecvPacket;
				// A missing packet or socket is a failure for TCP; for UDP the loop just ends with
				// no callback.
				if( packet == null || packet.ClientSock == null )
				{
					if( m_nPtclType == PROTOCOL_TYPE.TCP || m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
					{
						Util.OutputDebugString( string.Format( "[LOG] BaseSession::AC_BeginReceive[SID({0}),IP({1}:{2}),PtclType({3})] : IAsyncResult.AsyncState is invalid",
									m_nSessID, m_strAddress, GetConnectPort(), m_nPtclType ) );

						throw new Exception();
					}

					return;
				}

				switch( m_nPtclType )
				{
				case PROTOCOL_TYPE.TCP:
					nRecvLength = ( (Socket)packet.ClientSock ).EndReceive( ar );
					break;

				case PROTOCOL_TYPE.TCP_SSL:
					nRecvLength = ( (SslStream)packet.ClientSock ).EndRead( ar );
					break;

				case PROTOCOL_TYPE.UDP:
					nRecvLength = ( (Socket)packet.ClientSock ).EndReceiveFrom( ar, ref packet.m_RemoteEP );
					break;

				case PROTOCOL_TYPE.UDP_MULTICAST:
					EndPoint ep = new IPEndPoint( IPAddress.Any, GetConnectPort() );
					nRecvLength = ( (Socket)packet.ClientSock ).EndReceiveFrom( ar, ref ep );
					break;

				default:
					throw new Exception();
				}

				// Closed while the read was pending: the disconnect handling runs, and its flag
				// keeps the subclass notice to one.
				if( m_bConnected == false || m_Sock == null )
				{
					this.OnDisConnected( -1 );
					return;
				}

				if( m_nPtclType == PROTOCOL_TYPE.TCP || m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
				{
					// Zero bytes from a stream read means the peer closed the connection.
					if( nRecvLength > 0 )
					{
						packet.RecvLength += nRecvLength;
						this.DispatchPacket( packet );
						BeginReceive( packet );
					}
					else
					{
						this.OnDisConnected( -1 );
					}
				}
				else if( m_nPtclType == PROTOCOL_TYPE.UDP )
				{
					if( nRecvLength > 0 )
					{
						// Datagrams from another address or port are left uncounted, so the next
						// read overwrites them, and the loop continues.
						if( ( (IPEndPoint)m_RemoteEP ).Address.ToString() == ( (IPEndPoint)packet.m_RemoteEP ).Address.ToString() &&
							( (IPEndPoint)m_RemoteEP ).Port == ( (IPEndPoint)packet.m_RemoteEP ).Port )
						{
							packet.RecvLength += nRecvLength;
							this.DispatchPacket( packet );
						}

						BeginReceive( packet );
					}
					else
					{
						this.OnDisConnected( -1 );
					}
				}
				else if( m_nPtclType == PROTOCOL_TYPE.UDP_MULTICAST )
				{
					if( nRecvLength > 0 )
					{
						// Set rather than added, matching the multicast read at offset 0.
						packet.RecvLength = nRecvLength;
						this.DispatchPacket( packet );

						BeginReceive( packet );
					}
					else
					{
						this.OnDisConnected( -1 );
					}
				}
			}
			catch( SocketException ex )
			{
				// The read belonged to a socket Connect has since replaced; returning here leaves
				// the new connection running.
				if( IsReplacedSocket( ar ) )
				{
					return;
				}

				// Error 10040, which the log calls message size over, re-arms with a fresh buffer
				// instead of disconnecting; that datagram is lost.
				if( m_bConnected && ex.ErrorCode == 10040 && m_nPtclType == PROTOCOL_TYPE.UDP_MULTICAST )
				{
					Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AC_BeginReceive[SID({0}),IP({1}:{2}),PtclType({3}),ErrCode({4})] : MessageSize Over on Multicast",
								m_nSessID, m_strAddress, GetConnectPort(), m_nPtclType, ex.ErrorCode ) );

					// MessageSize Over인 경우, 새로 Receive를 다시 건다.
					EndPoint ep = new IPEndPoint( IPAddress.Any, GetConnectPort() );
					RecvPacket newPacket = new RecvPacket( m_Sock, MIN_BUFFER_SIZE, ep );
					BeginReceive( newPacket );
				}
				else
				{
					Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AC_BeginReceive[SID({0}),IP({1}:{2}),PtclType({3}),ErrCode({4})] : {5}",
								m_nSessID, m_strAddress, GetConnectPort(), m_nPtclType, ex.ErrorCode, ex.Message ) );

					// Error
					this.OnDisConnected( ex.ErrorCode );
				}
			}
			catch( Exception ex )
			{
				if( IsReplacedSocket( ar ) )
				{
					return;
				}

				Util.OutputDebugString( string.Format( "[EXCEPTION] BaseSession::AC_BeginReceive[SID({0}),IP({1}:{2}),PtclType({3}),ErrCode(-1)] : {4}\n{5}",
							m_nSessID, m_strAddress, GetConnectPort(), m_nPtclType, ex.Message, ex.StackTrace ) );

				// Error
				this.OnDisConnected( -1 );
			}
		}

		// A receive still pending on a socket that Connect has since replaced ends aborted; the new
		// socket is left alone. A receive on a socket that Close alone ended still runs the
		// disconnect handling, which deletes the session.
		private bool IsReplacedSocket( IAsyncResult ar )
		{
			RecvPacket packet = ar.AsyncState as RecvPacket;
			return packet != null && m_Sock != null && packet.ClientSock != m_Sock && packet.ClientSock != m_SslStream;
		}

		public void DispatchPacket( RecvPacket packet )
		{
			// Until the management server is ready, the session is closed and the data dropped;
			// the BeginReceive that AC_BeginReceive calls next finds it closed and runs the
			// disconnect handling.
			if( GlobalValue.ManagementServerReady == false )
			{
				Close();
				return;
			}

			if( m_nPtclType != PROTOCOL_TYPE.UDP_MULTICAST )
			{
				// Each complete message at the buffer front is extracted and passed to OnReceived;
				// leftover bytes of a partial message stay in the packet for the next read.
				while( IsDoneRecvPacket( packet ) )
				{
					if( m_nPtclType == PROTOCOL_TYPE.TCP || m_nPtclType == PROTOCOL_TYPE.TCP_SSL || m_nPtclType == PROTOCOL_TYPE.UDP )
					{
						RecvPacket newPacketRes = ExtractRecvPacket( packet );

						if( newPacketRes != null )
							this.OnReceived( newPacketRes );

						// Shrinks a buffer grown past 256 KiB back to 256 KiB once more than 64
						// KiB of it is free.
						if( packet.Length > MAX_BUFFER_LENGTH && packet.RestLength > 64 * 1024 )
							packet.Length = MAX_BUFFER_LENGTH;
					}
				}
			}
			else
			{
				// Each multicast datagram is one message, with no framing check.
				packet.PacketLength = packet.RecvLength;

				RecvPacket newPacket = ExtractRecvPacket( packet );
				if( newPacket != null )
					this.OnReceived( newPacket );
			}
		}

		private void PushSendQueue( SendPacket packet )
		{
			m_SendQueue.Enqueue( packet );
		}
		/// <summary>
		/// Null when the queue is empty.
		/// </summary>
		private SendPacket PopSendQueue()
		{
			SendPacket packet = null;
			m_SendQueue.TryDequeue( out packet );
			return packet;
		}

		private void PushRecvQueue( RecvPacket packet )
		{
			m_RecvQueue.Enqueue( packet );
		}
		/// <summary>
		/// Null when the queue is empty.
		/// </summary>
		public RecvPacket PopRecvQueue()
		{
			RecvPacket packet = null;
			m_RecvQueue.TryDequeue(out packet);
			return packet;
		}

		public static bool ValidateServerCertificate(
			  object sender,
			  X509Certificate certificate,
			  X509Chain chain,
			  SslPolicyErrors sslPolicyErrors )
		{
			// Certificate callback for the client-side handshake in AC_Connect; any reported
			// policy error is logged.
			SslPolicyErrors e = sslPolicyErrors;
			if( e != SslPolicyErrors.None )
				Util.OutputDebugString( string.Format( "ValidateServerCertificate error: {0} ", sslPolicyErrors ) );

			//self-signed-cert 이슈 방어코드
			if( ( e & SslPolicyErrors.RemoteCertificateChainErrors ) == SslPolicyErrors.RemoteCertificateChainErrors )
				e -= SslPolicyErrors.RemoteCertificateChainErrors;

			if( ( e & SslPolicyErrors.RemoteCertificateNameMismatch ) == SslPolicyErrors.RemoteCertificateNameMismatch )
				e -= SslPolicyErrors.RemoteCertificateNameMismatch;

			if( e == SslPolicyErrors.None )
				return true;

			return false;
		}

		#endregion

		#region Properties
		public uint nSessID
		{
			// Replacing the ID changes what OnDeleteSession and the logs report for this session.
			get { return m_nSessID; }
			set { m_nSessID = value; }
		}

		public uint nParentSessID
		{
			get { return m_nParentSessID; }
			set { m_nParentSessID = value; }
		}

		public uint SessType
		{
			get { return m_nSessType; }
		}

		public Guid Uuid
		{
			get { return m_Uuid; }
		}

		public virtual string Key
		{
			get { return m_strKey; }
		}

		public bool IsConnected
		{
			get { return m_bConnected; }
		}

		public PROTOCOL_TYPE nProtocolType
		{
			get { return m_nPtclType; }
			set { m_nPtclType = value; }
		}

		public string strAddress
		{
			get { return m_strAddress; }
			set { m_strAddress = value; }
		}

		public int nPort
		{
			get { return m_nPort; }
			// Truncated to ushort: 70000 is stored as 4464.
			set { m_nPort = (ushort)value; }
		}

		public int nSSLPort
		{
			get { return m_nSSLPort; }
			set { m_nSSLPort = (ushort)value; }
		}

		public string strHostName
		{
			get { return m_strHostName; }
			// string.Format turns null into an empty string.
			set { m_strHostName = string.Format( "{0}", value ); }
		}

		public object Client
		{
			get
			{
				// The SSL stream for TCP_SSL, otherwise the socket; either is null after Close.
				if( m_nPtclType == PROTOCOL_TYPE.TCP_SSL )
					return m_SslStream;

				return m_Sock;
			}
		}

		public bool IsAuthenticated
		{
			get
			{
				// True only while connected over a stream whose handshake has completed.
				if( m_bConnected && m_SslStream != null && m_SslStream.IsAuthenticated )
					return true;

				return false;
			}
		}

		public int nSendSockTimeOut
		{
			// Needs an open socket.
			get { return m_Sock.SendTimeout; }
			set { m_Sock.SendTimeout = value; }
		}

		public int nSendSockBufferSize
		{
			get
			{
				// 0 when there is no socket or the option can't be read.
				int ret = 0;

				try
				{
					if( m_Sock != null )
						ret = (int)m_Sock.GetSocketOption( SocketOptionLevel.Socket, SocketOptionName.SendBuffer );
				}
				catch( Exception e )
				{
					System.Diagnostics.Trace.WriteLine( "[EXCEPTION] BaseSession.nSendSockBufferSize (GetSocketOption): " + e.Message );
				}

				return ret;
			}
			set
			{
				try
				{
					// Floor of 8192 bytes: 4096 is applied as 8192.
					int size = ( value > 8192 ) ? value : 8192;

					if( m_Sock != null )
						m_Sock.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.SendBuffer, size );
				}
				catch( Exception e )
				{
					System.Diagnostics.Trace.WriteLine( "[EXCEPTION] BaseSession.nSendSockBufferSize (SetSocketOption): " + e.Message );
				}
			}
		}
		public int nRecvSockBufferSize
		{
			get
			{
				int ret = 0;

				try
				{
					if( m_Sock != null )
						ret = (int)m_Sock.GetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer );
				}
				catch( Exception e )
				{
					System.Diagnostics.Trace.WriteLine( "[EXCEPTION] BaseSession.nRecvSocBufferSize (GetSocketOption): " + e.Message );
				}

				return ret;
			}
			set
			{
				try
				{
					// Same 8192-byte floor as the send buffer size.
					int size = ( value > 8192 ) ? value : 8192;

					if( m_Sock != null )
						m_Sock.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, size );
				}
				catch( Exception e )
				{
					System.Diagnostics.Trace.WriteLine( "[EXCEPTION] BaseSession.nRecvSocBufferSize (SetSocketOption): " + e.Message );
				}
			}
		}

		public long nMaxQueueCount
		{
			// The 64-bit field goes through Interlocked so 32-bit processes never see half-written
			// values.
			get { return Interlocked.Read( ref m_nMaxQueueCount ); }
			set { Interlocked.Exchange( ref m_nMaxQueueCount, value ); }
		}

		public int nRecvQueueCount
		{
			get { return m_RecvQueue.Count; }
		}

		public int nSendQueueCount
		{
			get { return m_SendQueue.Count; }
		}
		#endregion

		public string RefleshNonce(DIGEST_ALGORITHM algorithm)
		{
			// Replaces Nonce with a new value for the given algorithm and returns it.
			Nonce = DigestAuthentication.makeNonce(algorithm, "");
			return Nonce;
		}
		#region 전송량 체크
		private static void sentBytesChecker( object state )
		{
			try
			{
				// Converts the configured megabits per second to bytes per second: 100 becomes 100
				// / 8 * 1,000,000 = 12,500,000, a 60-second budget of 750,000,000 bytes; each
				// living listener then gets a WARNING_SEND_BW_OVERLOAD event.
				ulong MAX_BYTES_PER_SECOND = (ulong)(SystemConfig.GetValue(CONFIG_KEY.WARN_SEND_MBPS, (int)CONFIG_DEFAULT_VALUE.WARN_SEND_MBPS) / 8f * 1000f * 1000f);
				// 1분간 현재 평균 전송량이 MAX 보다 높을 경우
				if( _sentBytesInfo.SentBytes > MAX_BYTES_PER_SECOND * 60 )
				{
					if( _eventListener.Count > 0 )
					{
						var eventObj = new EventObj(EVENT_TYPE.WARNING_SEND_BW_OVERLOAD);

						foreach( var listener in _eventListener.Values )
						{
							BaseMan man;
							if( listener.TryGetTarget( out man ) )
							{
								man.OnEvent( eventObj );
							}
						}
					}
				}

				// Reset after each check, so a check covers bytes since the previous run: 5 s for
				// the first run and 60 s after that, each compared with the same 60-second budget.
				_sentBytesInfo.Reset();
			} 
			catch( Exception )
			{
			}
			finally
			{
				// Re-armed only after the work is done, so runs never overlap.
				sentBytesCheckTimer.Change( 60 * 1000, -1 );
			}
		}
		#endregion
	}
}
