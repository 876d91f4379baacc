/*
 * Accepts incoming TCP, TLS-over-TCP or UDP clients on one port and hands each one to the abstract
 * OnAccepted hook. It also defines RecvPacket and SendPacket, which are buffers that track how far
 * a receive or a send has got. StartListen builds the listener for the configured protocol and
 * calls BeginAccept, which posts one asynchronous accept. When that accept completes,
 * AC_OnAccepted finishes it and checks the local address. It then passes the connection to
 * OnAccepted directly, or for TLS through AuthenticateAsServer and AC_OnSslAccepted. While
 * m_bStarted is true, it posts the next accept, and StopListen stops this loop by clearing the
 * flag and closing the listeners.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.IO;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace RENSATO.SSM.Libraries.Network
{
    public abstract class BaseAcceptor
    {
		/// <summary>
		/// Runs inside the accept callback once a connection has passed the address check. For TCP
		/// and UDP this happens before the next accept is posted. For TCP_SSL it happens only after
		/// the handshake, by which time the next accept is already pending.
		/// </summary>
		protected abstract void OnAccepted( AcceptInfo Info ); //< 메인 Acceptor에서 Accept 처리함
		//--------------------------------------
		private	Type			m_SessType;

		// 1.LISTEN NONE : 전부 listen
		// 2.LISTEN istrListenAddress : 지정된 listenaddress 만 accept , 둘 다 없으면 허용한다.
		// 3.LISTEN 127.0.0.1 : 지정된 listenaddress 와 localhost 를 listen.

		PROTOCOL_TYPE m_nPtclType = PROTOCOL_TYPE.TCP;
		/// <summary>
		/// This raw listening socket is used for TCP and UDP, and TCP_SSL uses m_SslListener
		/// instead; both are null while stopped.
		/// </summary>
		Socket		m_Listener;
		int			m_nPort;
		/// <summary>
		/// When this is null or empty, connections are accepted on any local address. Otherwise it
		/// is compared as text with the accepted socket's local address.
		/// </summary>
		string		m_strListenAddress;
		/// <summary>
		/// StartListen sets this and StopListen clears it, and AC_OnAccepted re-arms the accept
		/// loop only while it is true.
		/// </summary>
		bool		m_bStarted;
		/// <summary>
		/// This delegate is created once in Init and reused by every BeginAccept call, so a new
		/// delegate is not made per connection.
		/// </summary>
		AsyncCallback AsyncCallback_OnAccepted;
		public Dele_AddSession OnAddSessionEx;
		public Dele_MakeSessionID MakeSessionID;
		private TcpListener m_SslListener;
		private string m_strSslCerti;
		private string m_strSslCertiPassword;
		/// <summary>
		/// The certificate is loaded from file in the SSL Init and presented during every TLS
		/// handshake.
		/// </summary>
		private X509Certificate2 m_Certificate;

		public BaseAcceptor( ) 
		{
		}

        public BaseAcceptor(Type SessionType, PROTOCOL_TYPE nPtclType, String strListenAddress, int nPort) 
		{
            Init(SessionType, nPtclType, strListenAddress, nPort);
		}

		public BaseAcceptor( Type SessionType, PROTOCOL_TYPE nPtclType, int nPort ) //모든 NIC에 대해서 exclusive bind
		{
			Init( SessionType, nPtclType, null, nPort );
		}

		public BaseAcceptor( Type SessionType, PROTOCOL_TYPE nPtclType, String strListenAddress, int nPort, string strSslCerti, string strSslCertiPassword )
		{
			Init( SessionType, nPtclType, strListenAddress, nPort, strSslCerti, strSslCertiPassword );
		}

		/// <summary>
		/// The finalizer goes through Release to StopListen, so the sockets are closed if the
		/// acceptor is collected while still listening.
		/// </summary>
		~BaseAcceptor()
		{
            Release();
		}

		/// <summary>
		/// This overload sets no certificate. A null listenAddress leaves m_strListenAddress
		/// unchanged, and on a new instance that means any local address is allowed.
		/// </summary>
		public void Init(Type sessionType, PROTOCOL_TYPE ptclType, string listenAddress, int port)
		{
            m_SessType = sessionType;
            m_nPtclType = ptclType;
            m_nPort = port;
            if (listenAddress != null)
            {
                m_strListenAddress = string.Copy(listenAddress);
            }
            AsyncCallback_OnAccepted = new AsyncCallback(AC_OnAccepted);
        }

		public void Init(Type SessionType, PROTOCOL_TYPE nPtclType, String strListenAddress, int nPort, string strSslCerti, string strSslCertiPassword)
		{
            m_SessType = SessionType;
            m_nPtclType = nPtclType;
            m_nPort = nPort;
            if (strListenAddress != null)
            {
                m_strListenAddress = String.Copy(strListenAddress);
            }
			m_strSslCerti = strSslCerti;
			m_strSslCertiPassword = strSslCertiPassword;
			// The certificate file is opened here, so a bad path or password throws from Init or
			// the constructor before any socket exists.
			m_Certificate = new X509Certificate2(strSslCerti,strSslCertiPassword);
			AsyncCallback_OnAccepted = new AsyncCallback(AC_OnAccepted);
		}

		public void Release()
		{
            StopListen();
		}

		public void StartListen()
		{
			// Uses a default backlog of 10 pending connections.
			StartListen( 10 );
		}

		/// <summary>
		/// Stops any earlier listener first, so this method can be called again, for example by the
		/// nPort setter. Every protocol binds to IPAddress.Any; the listen address is enforced per
		/// connection in AC_OnAccepted.
		/// </summary>
		public void StartListen( int nTcpListenBacklog )
		{
			IPEndPoint ipEp = null;

			StopListen();

			// The flag is set before the first BeginAccept so that its callback re-posts the next
			// accept.
			m_bStarted = true;

			ipEp = new IPEndPoint( IPAddress.Any, m_nPort );
			if (m_nPtclType == PROTOCOL_TYPE.TCP)
			{
				m_Listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				m_Listener.NoDelay = true;
				m_Listener.SendBufferSize = 2 * 1024 * 1024;
				// ReuseAddress lets the port be bound again soon after StopListen closes the
				// previous socket.
				m_Listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

				m_Listener.Bind((EndPoint)ipEp);
				m_Listener.Listen(nTcpListenBacklog); // backlog 로 변경하면 여러 클라이언트가 동시접속시에 pending 되는 것을 나타낸다.

				BeginAccept();
			}
			else if (m_nPtclType == PROTOCOL_TYPE.TCP_SSL)
			{
				m_SslListener = new TcpListener(IPAddress.Any, m_nPort);
				m_SslListener.Server.NoDelay = true;
				m_SslListener.Server.SendBufferSize = 2 * 1024 * 1024;
				m_SslListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
				m_SslListener.Start(10); // backlog 로 변경하면 여러 클라이언트가 동시접속시에 pending 되는 것을 나타낸다.

				BeginAccept();
			}
			else if (m_nPtclType == PROTOCOL_TYPE.UDP)
			{
				m_Listener = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				m_Listener.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

				// UDP has no Listen call; BeginAccept posts a ReceiveFrom, and the first datagram
				// that arrives plays the role of the accept.
				m_Listener.Bind((EndPoint)ipEp);

				//130422. UDP에서는 Listen을 하지 않고 ReceiveFrom을 바로 Call하여 
				//ReceiveFrom에서 Listen 효과가 나도록 한다.
				BeginAccept();
			}
			else
			{
			}
		}

		public void StopListen()
		{
			// The flag is cleared before the sockets are closed, so the callbacks that the close
			// completes do not post a new accept. Their End calls then throw, and the callback's
			// catch blocks absorb this.
			m_bStarted = false;
			if (m_Listener != null)
				m_Listener.Close();
			m_Listener = null;
			if (m_SslListener!=null)
				m_SslListener.Stop();
			m_SslListener = null;
		}
		/// <summary>
		/// Posts exactly one asynchronous accept or receive. If the listener is null (stopped), it
		/// returns, and start-up errors are only logged.
		/// </summary>
		public void BeginAccept()
		{
			if (m_nPtclType == PROTOCOL_TYPE.TCP)
			{
				if (m_Listener == null)
					return;

				// AcceptInfo carries the listener that started this accept, so the callback ends
				// the operation on that same object even if StartListen has since replaced the
				// field.
				AcceptInfo acptInfo = new AcceptInfo(PROTOCOL_TYPE.TCP, m_Listener, null);
				try
				{
					m_Listener.BeginAccept(AsyncCallback_OnAccepted, acptInfo);
				}
				catch (Exception Ex)
				{
					Util.OutputDebugString(Ex.Message + string.Format("\n->BaseAcceptor::BeginAccept(TCP)에서 예외발생!"));
				}
			}
			else if (m_nPtclType == PROTOCOL_TYPE.TCP_SSL)
			{
				if (m_SslListener == null)
					return;
				AcceptInfo acptInfo = new AcceptInfo(PROTOCOL_TYPE.TCP_SSL, m_SslListener, null);
				try
				{
					m_SslListener.BeginAcceptTcpClient(AsyncCallback_OnAccepted, acptInfo);
				}
				catch (Exception Ex)
				{
					Util.OutputDebugString(Ex.Message + string.Format("\n->BaseAcceptor::BeginAccept(TCP_SSL)에서 예외발생!"));
				}
			}
			else if (m_nPtclType == PROTOCOL_TYPE.UDP)
			{
				if (m_Listener == null)
					return;

				//UDP Socket은 AcceptInfo.m_Lister에 캐쉬하고,
				//시작 클라이언트에 대해서 AcceptInfo.m_Client에 캐쉬한다
				RecvPacket pkt = new RecvPacket(m_Listener);
				AcceptInfo acptInfo = new AcceptInfo(PROTOCOL_TYPE.UDP, m_Listener, pkt);
				acptInfo.m_Listener = m_Listener;

				try
				{
					// Receives into the packet's buffer from offset RecvLength (0 here) for
					// RestLength bytes, which is 1600 by default. The sender's endpoint is filled
					// in by EndReceiveFrom in the callback.
					m_Listener.BeginReceiveFrom(pkt.Buffer, pkt.RecvLength, pkt.RestLength, 
						SocketFlags.None, ref acptInfo.m_RemoteEP, AsyncCallback_OnAccepted, acptInfo);
				}
				catch (Exception Ex)
				{
					Util.OutputDebugString(Ex.Message + string.Format("\n->BaseAcceptor::BeginAccept(UDP)에서 예외발생!"));
				}
			}
		}

		/// <summary>
		/// A single callback handles every protocol: it finishes the pending operation, delivers
		/// the client, and then re-arms.
		/// </summary>
		private void AC_OnAccepted(IAsyncResult ar)
		{
			AcceptInfo acptInfo = (AcceptInfo)ar.AsyncState;
			// Without state there is nothing to finish, so it only re-posts the accept while
			// started.
			if (acptInfo == null)
			{
				if (m_bStarted)
					BeginAccept();
				return;
			}

			if (m_nPtclType == PROTOCOL_TYPE.TCP || m_nPtclType == PROTOCOL_TYPE.TCP_SSL)
			{
				try
				{
					if (m_nPtclType== PROTOCOL_TYPE.TCP_SSL)
					{
						TcpClient tcpClient = acptInfo.m_SslListener.EndAcceptTcpClient(ar);
						if(tcpClient!=null)
							acptInfo.m_Client = tcpClient.Client;

					}
					else
					{
						acptInfo.m_Client = acptInfo.m_Listener.EndAccept(ar);
					}
					EndPoint LocalEP = acptInfo.LocalEndPoint;
					EndPoint RemoteEP = acptInfo.RemoteEndPoint;
					string strLocalHostAddress = null;
					if (LocalEP != null)
						strLocalHostAddress = ((IPEndPoint)LocalEP).Address.ToString();

					// The connection is admitted when no listen address is set, or when the
					// socket's local address text equals the configured address or the loopback
					// address. For example, with address A configured, a connection reaching the
					// host on another local address B is closed, while one reaching loopback is
					// kept.
					if (m_strListenAddress == null || m_strListenAddress == "" ||
						(strLocalHostAddress != null && (strLocalHostAddress == m_strListenAddress || strLocalHostAddress == "127.0.0.1"))
						)
					{
						if (RemoteEP != null)
						{
							acptInfo.m_RemoteEP = RemoteEP;
							Util.OutputDebugString(string.Format("[ACCEPTED] LISTEN({0}:{1}), REMOTE({2}:{3})", (m_strListenAddress == null ? "" : m_strListenAddress), nPort, ((IPEndPoint)RemoteEP).Address.ToString(), ((IPEndPoint)RemoteEP).Port));
						}

						if (m_nPtclType== PROTOCOL_TYPE.TCP_SSL)
						{
							// For TLS, OnAccepted is deferred until AC_OnSslAccepted sees a
							// completed handshake.
							AuthenticateAsServer(acptInfo);
						}
						else
						{
							OnAccepted(acptInfo);
						}
					}
					else
					{
						// 서비스 거부
						acptInfo.m_Client.Close();
						if (RemoteEP != null)
						{
							Util.OutputDebugString(string.Format("[ACCEPT DENIED] LISTEN({0}:{1}), REMOTE({2}:{3})", (m_strListenAddress == null ? "" : m_strListenAddress), nPort, ((IPEndPoint)RemoteEP).Address.ToString(), ((IPEndPoint)RemoteEP).Port));
						}
					}
				}
				catch (Exception)
				{
				}
			}
			else if (m_nPtclType == PROTOCOL_TYPE.UDP)
			{
				try
				{
					// EndReceiveFrom needs a non-null endpoint to pass by ref, so a placeholder is
					// set if none is present.
					if (acptInfo.m_RemoteEP == null)
						acptInfo.m_RemoteEP = new IPEndPoint(IPAddress.Any, 0);

					int nRecvLen = acptInfo.m_Listener.EndReceiveFrom(ar, ref acptInfo.m_RemoteEP);

					IPEndPoint localEP = null;
					// Picks the local address for the new per-client socket. It uses any address
					// when no listen address is set or when the sender is loopback, and otherwise
					// uses the parsed listen address.
					if (m_strListenAddress == null || m_strListenAddress == "" ||
						"127.0.0.1" == ((IPEndPoint)acptInfo.m_RemoteEP).Address.ToString())
					{
						localEP = new IPEndPoint(IPAddress.Any, 0);
					}
					else
					{
						localEP = new IPEndPoint(IPAddress.Parse(m_strListenAddress), 0 );
					}

					// RecvLength records how many bytes of the buffer hold this first datagram for
					// the session to read.
					acptInfo.m_RecvPacket.RecvLength = nRecvLen;
					acptInfo.m_Client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
					// Port 0 lets the OS choose a fresh port, so this client socket is separate
					// from the shared listener.
					acptInfo.m_Client.Bind(localEP);

					OnAccepted(acptInfo);
				}
				catch (Exception)
				{
				}
			}
			else
			{
			}

			// Runs after the try/catch blocks too, so one failed connection does not stop the
			// accept loop while listening is on.
			if (m_bStarted)
				BeginAccept();
		}
		/// <summary>
		/// Finishes the TLS handshake and calls OnAccepted only for an authenticated stream. The
		/// finally block also runs after the returns and after an exception, and it closes any
		/// stream that did not authenticate.
		/// </summary>
		private void AC_OnSslAccepted(IAsyncResult ar)
		{

			AcceptInfo acptInfo = (AcceptInfo)ar.AsyncState;

			try
			{
				acptInfo.m_SslClient.EndAuthenticateAsServer(ar);
				if(acptInfo.m_SslClient.IsAuthenticated)
					OnAccepted(acptInfo);
				return;
			}
			catch (Exception Ex)
			{
				Util.OutputDebugString(Ex.Message + string.Format("\n->BaseAcceptor::AC_OnSslAccepted에서 예외발생!"));
				return;
			}
			finally
			{
				// The client stream will be closed with the sslStream
				// because we specified this behavior when creating
				// the sslStream.
				if(!acptInfo.m_SslClient.IsAuthenticated)
					acptInfo.m_SslClient.Close();
			}
		}

		private void AuthenticateAsServer(AcceptInfo acptInfo)
		{
			// The server name must match the name on the server certificate.
			acptInfo.m_SslClient = new SslStream(new NetworkStream(acptInfo.m_Client, true), false);
			// No client certificate is required, TLS 1.0 to 1.2 are allowed, and certificate
			// revocation checking is enabled.
			acptInfo.m_SslClient.BeginAuthenticateAsServer(m_Certificate, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, true, new AsyncCallback(AC_OnSslAccepted), acptInfo);
		}

        /// <summary>
        /// Forwards to OnAddSessionEx when a handler is attached and does nothing otherwise.
        /// </summary>
        public void AddSession(BaseSession session)
        {
            if (OnAddSessionEx != null )
            {
                OnAddSessionEx(session);
            }
        }

        public Type SessionType
        {
            get { return m_SessType; }
        }

        public int nPort
        {
            get { return m_nPort; }
            // Changing the port while started restarts listening at once with the default backlog.
            // Setting the same value does nothing, and setting it before start only stores it.
            set
            {
                if ( m_nPort != value )
                {
                    m_nPort = value;

                    if (m_bStarted)
                    {
                        StartListen();
                    }
                }
            }
        }

        public PROTOCOL_TYPE nProtocolType
        {
            get { return m_nPtclType; }
        }
	}

	////////////////////////////////////////////////////////////////////////////////

	public class RecvPacket : IDisposable
	{
		private Object m_ClientSock;
		public EndPoint m_RemoteEP;
		private byte[] m_btBuffer;
		private int m_nLength;		  // 전체 길이
		private int m_nPacketLength;  // 가변 Pakcet의 경우 Packet 길이정보 대입
		private int m_nRecvLength;    // 수신 길이
		private int m_nParam;

		// RecvPacket 을 만드는 함수들
		public RecvPacket(Object client)
		{
			m_ClientSock  = client;
			// The default capacity is 1600 bytes, which is also the largest UDP datagram the first
			// receive in BeginAccept can hold.
			m_nLength = 1600;
			m_btBuffer = new byte[m_nLength];
		}

		public RecvPacket(Object client, int nLength)
		{
			m_ClientSock = client;
            m_nLength = nLength;
            m_btBuffer = new byte[m_nLength];
		}

		public RecvPacket(Object client, int nLength, EndPoint RemoteEP)
			:this (client, nLength)
		{
			m_RemoteEP = RemoteEP;
		}

		~RecvPacket()
		{
			m_ClientSock = null;
			m_RemoteEP = null;
			m_btBuffer = null;
		}

        public void Dispose()
        {
            m_ClientSock = null;
            m_RemoteEP = null;
            m_btBuffer = null;
            GC.SuppressFinalize(this);
        }

		/// <summary>
		/// When PacketLength is known (above 0), the packet is done once RecvLength reaches it; for
		/// example, PacketLength 20 with RecvLength 25 is done. When PacketLength is 0, it is done
		/// only when the buffer is full, that is, RestLength is 0.
		/// </summary>
		public bool IsDone()
		{
			if (m_nPacketLength > 0)
			{
				if (m_nPacketLength <= m_nRecvLength)
				{
					return true;
				}
			}
			else if (m_nPacketLength == 0 && RestLength == 0)
			{
				return true;
			}
			return false;
		}

		//받은 패킷에서 원하는 길이만큼만 복사하고 앞의 부분 데이터를 제거한다.
		public RecvPacket ExtractPacketBuffer(int nLength)
		{
			if (ClientSock == null)//udp 의 경우 null 이 인정됨. null 이면 접속에러
				return null;

			if (m_nRecvLength < nLength)
				return null;

			RecvPacket pkt = new RecvPacket(ClientSock, nLength);
			System.Buffer.BlockCopy(this.Buffer,0,pkt.Buffer,0,nLength);
			pkt.RecvLength = nLength;
			// Example: with RecvLength 30 and nLength 12, the new packet gets 12 bytes and the
			// other 18 move to offset 0. RecvLength becomes 18 and PacketLength resets to 0, so
			// the next length must be read again.
			if (m_nRecvLength > nLength)
				System.Buffer.BlockCopy(m_btBuffer,nLength,m_btBuffer,0,m_nRecvLength-nLength);
			m_nRecvLength -= nLength; 
			m_nPacketLength = 0;
			
			return pkt;
		}

		public Object ClientSock
		{
			get{ return m_ClientSock;}
		}

		public EndPoint RemoteEP
		{ get { return m_RemoteEP; } }

        public byte[] Buffer
        {
            get { return m_btBuffer; }
            set 
			{
				// Replacing the buffer resets Length to its size and drops the received count to
				// 0.
				m_nLength = value != null ? value.Length : 0;
				m_nRecvLength = 0;
				m_btBuffer = value;
			}
        }

		public int Length
		{
			get { return m_nLength; }
			set
			{
				// This setter grows the buffer, or shrinks it no lower than the received data, and
				// keeps the first RecvLength bytes. For example, with Length 1600 and RecvLength
				// 40, setting 4000 grows it and setting 100 gives a 100-byte buffer, while setting
				// 30 is ignored.
				if (m_nLength<value)
				{
					byte[] newBuffer = new byte[value];
					System.Buffer.BlockCopy(m_btBuffer, 0, newBuffer, 0, m_nRecvLength);
					m_nLength = value;						
					m_btBuffer = null;	
					m_btBuffer = newBuffer;						
				}
				else if(m_nRecvLength<value)
				{
					byte[] newBuffer = new byte[value];
					System.Buffer.BlockCopy(m_btBuffer, 0, newBuffer, 0, m_nRecvLength);
					m_nLength = value;						
					m_btBuffer = null;	
					m_btBuffer = newBuffer;						
				}
			}
		}

		public int PacketLength
		{
			get { return m_nPacketLength; }
			set { m_nPacketLength = value; }
		}

		public int RecvLength
		{
			get { return m_nRecvLength; }
			set { m_nRecvLength = value; }
		}

		public int RestLength
		{
			// This is the free space left for the next receive.
			get { return m_nLength - m_nRecvLength; }
		}
		public int Param
		{
			get { return m_nParam; }
			set { m_nParam = value; }
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	public class SendPacket : IDisposable
	{
		private Object m_Client;
		private EndPoint m_RemoteEP;
		private int m_nLength;
		private int m_nSentLength;
		private byte[] m_btBuffer;
		private int m_nTryToSendLength;
		private int m_nParam;

		public SendPacket(Object client, byte[] btBuffer)
		{
			m_Client = client;
			// A null buffer throws here, because Length is read from it.
			m_nLength = btBuffer.Length;
			m_btBuffer = btBuffer;
		}

		public SendPacket(Object client, byte[] btBuffer, EndPoint ep)
			:this(client, btBuffer)
		{
			m_RemoteEP = ep;
		}

		~SendPacket()
		{
			m_Client = null;
			m_btBuffer = null;
		}

        public void Dispose()
        {
            this.m_Client = null;
            this.m_btBuffer = null;
            GC.SuppressFinalize(this);
        }

		public bool IsDone()
		{
			// The packet is done when SentLength equals Length.
			if (RestLength == 0)
			{
				return true;
			}
			return false;
		}

		public Object Client
		{ get { return m_Client; } }

		public int Length
		{
			get { return m_nLength; }
			set
			{
				// The buffer only grows, and the old bytes are copied to the front. For example,
				// going from 100 to 150 appends 50 zero bytes that RestLength then counts as still
				// to send. Smaller values are ignored.
				if (m_nLength<value)
				{
					byte[] newBuffer = new byte[value];
					System.Buffer.BlockCopy(m_btBuffer, 0, newBuffer, 0, m_btBuffer.Length);
					m_nLength = value;						
					m_btBuffer = null;	
					m_btBuffer = newBuffer;						
				}
			}
		}

		public int SentLength
		{
			get { return m_nSentLength; }
			set { m_nSentLength = value; }
		}

		public int RestLength
		{
			get 
			{
				return m_nLength - m_nSentLength;
			}
		}

		public byte[] Buffer
		{
			get { return m_btBuffer; }
            set
            {
                // Replacing the buffer resets SentLength, so the new contents are sent from the
                // start.
                m_nLength = value != null ? value.Length : 0;
                m_nSentLength = 0;
                m_btBuffer = value;
            }
		}

		public EndPoint RemoteEndPoint
		{ get { return m_RemoteEP; } }

		public int nTryToSendLength
		{
			get { return m_nTryToSendLength; }
			set { m_nTryToSendLength = value; }
		}

		// Caller's tag carried with the packet to OnSent (e.g. the request command it belongs to).
		public int nParam
		{
			get { return m_nParam; }
			set { m_nParam = value; }
		}

	}
}
