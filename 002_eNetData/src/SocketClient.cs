/*
 * Abstract TCP client that connects asynchronously, rebuilds packets from the received bytes and
 * queues them for a caller to drain through ReadMessage. Start resets the session and issues
 * ConnectAsync on one reused SocketAsyncEventArgs. OnIoCompeat handles the connect completion and
 * every receive completion, and receiving loops through RegisterRecv and ProgressRecv until a
 * zero-byte read, an error or an exception calls Stop. Connect and disconnect reach the caller as
 * PackData entries with fixed Protocol values, in the same queue as data. Heartbeat and latency
 * packets are answered inside the receive path, and Send writes synchronously from whichever
 * thread calls it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using eNetData;

public abstract class SocketClient
{
    /// <summary>
    /// Size of the raw receive buffer and the largest chunk one socket.Send call is given; Buffer's
    /// capacity is three times this, 24588 bytes.
    /// </summary>
    private const short PACK_SIZE = 8196;

    /// <summary>
    /// All four ticks are DateTime.UtcNow.Ticks values (100 ns units); this one is refreshed for
    /// every decoded packet and is 0 until the first one after Start.
    /// </summary>
    private long LastRecvTick;
    /// <summary>
    /// Time the connect or latency probe was sent; 0 means no probe is outstanding, which
    /// ProgressRecv checks when a latency packet arrives.
    /// </summary>
    private long SendLatencyTick;
    /// <summary>
    /// Round trip in ticks, clamped to at least 1 when measured, so 0 only means not measured yet.
    /// </summary>
    private long LatencyTick;
    /// <summary>
    /// Set from outside by SetBackGroundTick; 0 turns the background check in CheckBackGroundClose
    /// off.
    /// </summary>
    private long BackGroundTick;

    private Socket socket;
    private PacketBuffer Buffer;
    /// <summary>
    /// Shared by the connect and by every receive, so only one of them can be outstanding at a
    /// time.
    /// </summary>
    private SocketAsyncEventArgs EventAsync;
    private bool TryConnect;
    private bool SupportIpV6;

    /// <summary>
    /// Written from socket completion threads and read by ReadMessage on the caller's thread, so it
    /// must lock.
    /// </summary>
    private ConcurrentQueue<PackData> queueMessage = new ConcurrentQueue<PackData>();
    /// <summary>
    /// Starts true so IsConnect is false before the first Start; Start clears it and Stop sets it
    /// again after shutting the socket down.
    /// </summary>
    private bool IsSocketReset = true;
    /// <summary>
    /// Raw bytes that each receive fills; they are copied into Buffer, which keeps partial packets
    /// between reads.
    /// </summary>
    private byte[] PacketBuffer = new byte[PACK_SIZE];

    protected SocketClient()
    {
    }

    public long LastReceiveTick
    {
        get
        {
            return LastRecvTick;
        }
    }

    /// <summary>
    /// Only stamps the send time; the reply is matched in ProgressRecv's latency case, which turns
    /// the difference into LatencyTick.
    /// </summary>
    public void CheckLatency()
    {
        if (!IsConnect())
        {
            return;
        }

        SendLatencyTick = DateTime.UtcNow.Ticks;
        Send(PacketToBytes.LatencyPack);
    }

    /// <summary>
    /// Value is in ticks, so 10,000 means 1 ms; 0 means no measurement since the last Start or
    /// Stop.
    /// </summary>
    public long CurLatency()
    {
        return LatencyTick;
    }

    /// <summary>
    /// Compared with the current UtcNow ticks in CheckBackGroundClose; pass 0 to clear.
    /// </summary>
    public void SetBackGroundTick(long value)
    {
        BackGroundTick = value;
    }

    public bool IsSupportIpV6
    {
        get
        {
            return SupportIpV6;
        }
    }

    /// <summary>
    /// socket.Connected alone is not enough, because Stop sets IsSocketReset before closing the
    /// socket.
    /// </summary>
    public bool IsConnect()
    {
        if (socket == null || !socket.Connected || IsSocketReset)
        {
            return false;
        }
        return true;
    }

    protected IPAddress MapToIPv6(IPAddress addr)
    {
        if (addr.AddressFamily != AddressFamily.InterNetwork)
        {
            throw new ArgumentException("Must pass an IPv4 address to MapToIPv6");
        }

        string ipv4Str = addr.ToString();
        return IPAddress.Parse(string.Format("::ffff:{0}", ipv4Str));
    }

    protected IPAddress MapToIPv4(IPAddress addr)
    {
        if (addr.AddressFamily != AddressFamily.InterNetworkV6)
        {
            throw new ArgumentException("Must pass an IPv6 address to MapToIPv4");
        }

        string ipv6Str = addr.ToString();
        return IPAddress.Parse(ipv6Str.Substring(7, ipv6Str.Length - 7));
    }

    /// <summary>
    /// Checks three textual prefixes and that the text after the last colon parses as IPv4; any
    /// parse exception gives false.
    /// </summary>
    protected bool IsIPv4MappedToIPv6(IPAddress addr)
    {
        bool isIPv6 = addr.AddressFamily == AddressFamily.InterNetworkV6;
        bool isMapped;
        try
        {
            string addrStr = addr.ToString();
            isMapped = (addrStr.StartsWith("0000:0000:0000:0000:0000:ffff:") || addrStr.StartsWith("0:0:0:0:0:ffff:") || addrStr.StartsWith("::ffff:"))
                && IPAddress.Parse(addrStr.Substring(addrStr.LastIndexOf(":") + 1)).AddressFamily == AddressFamily.InterNetwork;
        }
        catch
        {
            return false;
        }
        return isIPv6 && isMapped;
    }

    protected void Start(EndPoint server)
    {
        // A connect is already in flight; TryConnect is cleared in OnIoCompeat or on a failure
        // below.
        if (TryConnect)
        {
            return;
        }

        IPEndPoint endPoint = server as IPEndPoint;
        try
        {
            LastRecvTick = 0;
            SendLatencyTick = 0;
            LatencyTick = 0;
            BackGroundTick = 0;

            // Created only once, so the Completed handler is never attached twice.
            if (EventAsync == null)
            {
                EventAsync = new SocketAsyncEventArgs();
                EventAsync.DisconnectReuseSocket = true;
                EventAsync.Completed += OnIoCompeat;
            }
            EventAsync.RemoteEndPoint = endPoint;

            if (Buffer == null)
            {
                Buffer = new PacketBuffer();
                Buffer.Init(PACK_SIZE * 3);
            }
            else
            {
                // A restart drops partial bytes and any queued messages from the earlier session,
                // including its disconnect entry.
                Buffer.Reset();
                queueMessage.Clear();
                Array.Clear(this.PacketBuffer, 0, PACK_SIZE);
            }

            if (IsConnect())
            {
                Stop("Start IsConnect");
            }

            TryConnect = true;
            // The session is marked live before connecting, so the completion handler and Stop see
            // it. IsConnect still reports false until the socket is connected.
            IsSocketReset = false;
            // A receive buffer left from an earlier session would otherwise be sent by ConnectAsync.
            EventAsync.SetBuffer(null, 0, 0);
            CheckIPV6();

            // If the IPv6 socket or ConnectAsync throws, SupportIpV6 is cleared and the next block
            // turns the mapped address back into IPv4 for the fallback.
            if (SupportIpV6 && endPoint.Address.AddressFamily == AddressFamily.InterNetwork)
            {
                endPoint.Address = MapToIPv6(endPoint.Address);
                EventAsync.RemoteEndPoint = endPoint;
                if (TryConnectIpv6(EventAsync))
                {
                    return;
                }

                TryConnect = false;
                SupportIpV6 = false;
            }

            if (!SupportIpV6 && endPoint.Address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                endPoint.Address = MapToIPv4(endPoint.Address);
                EventAsync.RemoteEndPoint = endPoint;
            }

            if (!TryConnectIpv4(EventAsync))
            {
                TryConnect = false;
                Stop("TryConnectIpv4 fail");
            }
        }
        catch
        {
            TryConnect = false;
            Stop("Start Exception");
        }
    }

    /// <summary>
    /// Returns true once the connect is issued, not once it succeeds; a failed connect shows up
    /// later in OnIoCompeat as a socket error.
    /// </summary>
    private bool TryConnectIpv6(SocketAsyncEventArgs eventArgs)
    {
        try
        {
            // Stamped here so the connect round trip becomes the first latency sample.
            SendLatencyTick = DateTime.UtcNow.Ticks;
            socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
            socket.SendTimeout = 5000;
            // False means the connect finished synchronously and Completed will not fire, so the
            // handler is called directly.
            if (!socket.ConnectAsync(eventArgs))
            {
                OnIoCompeat(this, eventArgs);
            }
            return true;
        }
        catch
        {
        }

        if (socket != null)
        {
            socket.Close();
        }
        return false;
    }

    /// <summary>
    /// Same steps as TryConnectIpv6 with an IPv4 socket; the 5000 ms SendTimeout only bounds the
    /// blocking Send calls.
    /// </summary>
    private bool TryConnectIpv4(SocketAsyncEventArgs eventArgs)
    {
        try
        {
            SendLatencyTick = DateTime.UtcNow.Ticks;
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.SendTimeout = 5000;
            if (!socket.ConnectAsync(eventArgs))
            {
                OnIoCompeat(this, eventArgs);
            }
            return true;
        }
        catch
        {
        }

        if (socket != null)
        {
            socket.Close();
        }
        return false;
    }

    private void OnIoCompeat(object sender, SocketAsyncEventArgs arg)
    {
        if (arg.LastOperation == SocketAsyncOperation.Connect)
        {
            // Cleared on success and on failure so Start can run again.
            TryConnect = false;
            if (arg.SocketError != SocketError.Success)
            {
                Stop("Connection Error");
                return;
            }

            // For example, a 15 ms connect gives 150,000 ticks.
            LatencyTick = DateTime.UtcNow.Ticks - SendLatencyTick;
            LatencyTick = LatencyTick == 0 ? 1 : LatencyTick;

            // The buffer was null during the connect; from here every receive fills PacketBuffer
            // from offset 0.
            arg.SetBuffer(this.PacketBuffer, 0, PACK_SIZE);
            // 연결 성공
            queueMessage.Enqueue(new PackData() { Protocol = 9968 });
            RegisterRecv();
        }
        else if (arg.LastOperation == SocketAsyncOperation.Receive)
        {
            ProgressRecv();
        }
    }

    /// <summary>
    /// When ReceiveAsync completes synchronously, ProgressRecv runs on this thread and calls back
    /// here, so data that is already waiting is handled by recursion, not by the Completed event.
    /// </summary>
    private void RegisterRecv()
    {
        if (!IsConnect())
        {
            return;
        }

        try
        {
            if (!socket.ReceiveAsync(EventAsync))
            {
                ProgressRecv();
            }
        }
        catch
        {
            Stop("RegisterRecv exception");
        }
    }

    private void ProgressRecv()
    {
        try
        {
            // A zero-byte receive means the peer closed the connection.
            if (EventAsync.BytesTransferred == 0 || EventAsync.SocketError != SocketError.Success)
            {
                Stop("ProgressRecv RECV");
                return;
            }

            // Copies only the bytes that arrived; Read then returns one complete packet per call
            // and null when none is left.
            Buffer.WriteBuffer(EventAsync.Buffer, EventAsync.BytesTransferred, EventAsync.Offset);

            PackData packData = null;
            do
            {
                packData = Buffer.Read();
                if (packData != null)
                {
                    LastRecvTick = DateTime.UtcNow.Ticks;
                    // Value1 255 packets are consumed here, Value1 1 packets are queued for
                    // ReadMessage, and any other Value1 is dropped.
                    switch (packData.Value1)
                    {
                        case 255:
                            switch (packData.Protocol)
                            {
                                // 하트비트
                                case 102:
                                    // No reply is sent once the background time set through
                                    // SetBackGroundTick is at least one minute old.
                                    if (!CheckBackGroundClose())
                                    {
                                        Send(PacketToBytes.HeartBeatPack);
                                    }
                                    break;
                                // 레이턴시
                                case 103:
                                    long nowTick = DateTime.UtcNow.Ticks;
                                    // With no probe outstanding, the incoming latency packet
                                    // starts one; otherwise it closes the round trip.
                                    // SendLatencyTick is not cleared afterwards.
                                    if (SendLatencyTick == 0)
                                    {
                                        CheckLatency();
                                    }
                                    else
                                    {
                                        LatencyTick = nowTick - SendLatencyTick;
                                        LatencyTick = LatencyTick == 0 ? 1 : LatencyTick;
                                    }
                                    break;
                            }
                            break;
                        case 1:
                            queueMessage.Enqueue(packData);
                            break;
                    }
                }
            } while (packData != null);

            Buffer.InitPos();
            RegisterRecv();
        }
        catch
        {
            Stop("ProgressRecv exception");
        }
    }

    /// <summary>
    /// Splits the data into PACK_SIZE chunks: 20,000 bytes go as 8196, 8196 and 3608, or in more
    /// calls if the socket takes less each time.
    /// </summary>
    protected void Send(byte[] senddata)
    {
        try
        {
            if (!IsConnect())
            {
                return;
            }

            // Up to 100 retries are spent on transient errors; any other error ends the loop at
            // once, and an error left at the end closes the connection.
            int retryCount = 100;
            int totalSize = senddata.Length;
            int sentSize = 0;
            SocketError error = SocketError.Success;
            do
            {
                int sendSize = totalSize - sentSize >= PACK_SIZE ? PACK_SIZE : totalSize - sentSize;
                // socket.Send can accept fewer bytes than asked, so the next chunk starts at the
                // running total.
                sentSize += socket.Send(senddata, sentSize, sendSize, SocketFlags.None, out error);
                if (error != SocketError.Success)
                {
                    if (error == SocketError.IOPending || error == SocketError.NoBufferSpaceAvailable || error == SocketError.WouldBlock)
                    {
                        retryCount--;
                    }
                    else
                    {
                        break;
                    }
                }
            } while (sentSize < totalSize && retryCount > 0);

            if (error != SocketError.Success)
            {
                Stop("TCP SEND NOT SUCESS");
                return;
            }
        }
        catch
        {
            Stop("TCP SEND EXCEPTION");
        }
    }

    protected void Stop(string name)
    {
        // Latency is cleared on every call, even when the session is already reset.
        SendLatencyTick = 0;
        LatencyTick = 0;

        if (IsSocketReset)
        {
            return;
        }

        try
        {
            // A connect that failed never reached Connected, so IsSocketReset stays false and a
            // later Stop enqueues another disconnect entry.
            if (IsConnect())
            {
                IsSocketReset = true;
                socket.Shutdown(SocketShutdown.Both);
                socket.Close();
            }
        }
        catch
        {
        }

        // 연결 종료
        queueMessage.Enqueue(new PackData() { Protocol = 9969 });
    }

    /// <summary>
    /// With more than one message queued it takes up to 10 through AllList; otherwise it returns a
    /// list with at most one entry, empty when the queue is empty. It returns null only after an
    /// exception.
    /// </summary>
    protected List<PackData> ReadMessage()
    {
        try
        {
            List<PackData> retList = null;
            if (queueMessage.Count > 1)
            {
                retList = queueMessage.AllList;
            }
            else
            {
                PackData packData = null;
                retList = new List<PackData>();
                if (queueMessage.TryDequeue(out packData))
                {
                    retList.Add(packData);
                }
            }
            return retList;
        }
        catch
        {
            Stop("TCP ReadMessage exception");
        }
        return null;
    }

    /// <summary>
    /// For example, with BackGroundTick set 70 s ago the difference is 700,000,000 ticks, over the
    /// 600,000,000 limit, so it returns true.
    /// </summary>
    private bool CheckBackGroundClose()
    {
        long nowTick = DateTime.UtcNow.Ticks;
        if (BackGroundTick == 0)
        {
            return false;
        }

        // 1분
        long limitTick = 600000000L;
        if (nowTick - BackGroundTick < limitTick)
        {
            return false;
        }
        return true;
    }

    protected bool CheckIPV6()
    {
        try
        {
            SupportIpV6 = false;
        }
        catch
        {
            SupportIpV6 = false;
        }
        return SupportIpV6;
    }
}
