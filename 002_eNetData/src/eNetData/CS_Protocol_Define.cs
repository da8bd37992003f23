/*
 * Lock-based queue that carries packets between the socket completion threads and the reader, the
 * PackData record both sides exchange, and plain message classes for lobby, chat, arena and
 * conquest traffic. The message classes hold data only, with no behaviour, and their collection
 * fields default to null. Every queue member takes the same lock, so Enqueue from a receive thread
 * and AllList from the reading thread never interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace eNetData
{
    /// <summary>
    /// A lock around System.Collections.Generic.Queue, declared in eNetData; it is not the
    /// System.Collections.Concurrent type.
    /// </summary>
    public class ConcurrentQueue<T>
    {
        private object SyncRoot = new object();
        Queue<T> DataList = null;

        public ConcurrentQueue()
        {
            DataList = new Queue<T>();
        }

        public void Enqueue(T data)
        {
            lock (SyncRoot)
            {
                DataList.Enqueue(data);
            }
        }

        /// <summary>
        /// Returns default(T) when the queue is empty, so for reference types an empty queue and a
        /// queued null look the same.
        /// </summary>
        public T Dequeue()
        {
            T retData = default(T);
            lock (SyncRoot)
            {
                if (DataList.Count > 0)
                {
                    retData = DataList.Dequeue();
                }
            }
            return retData;
        }

        /// <summary>
        /// Unlike Dequeue, this tells an empty queue apart from a default value through its return
        /// value.
        /// </summary>
        public bool TryDequeue(out T data)
        {
            data = default(T);

            lock (SyncRoot)
            {
                if (DataList.Count <= 0)
                {
                    return false;
                }

                data = DataList.Dequeue();
            }

            return true;
        }

        /// <summary>
        /// Only a snapshot: another thread can change the count as soon as the lock is released.
        /// </summary>
        public int Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return DataList.Count;
                }
            }
        }

        /// <summary>
        /// Returns null when empty. With more than 10 queued it removes the oldest 10 and leaves
        /// the rest, so 25 entries take calls returning 10, 10 and 5; otherwise it returns all
        /// entries in FIFO order and empties the queue.
        /// </summary>
        public List<T> AllList
        {
            get
            {
                lock (SyncRoot)
                {
                    if (DataList.Count <= 0)
                    {
                        return null;
                    }

                    // 너무 많이 읽으려할경우 MAX 10을 읽는다.
                    if (DataList.Count > 10)
                    {
                        List<T> List = new List<T>();
                        for (int i = 0; i < 10; i++)
                        {
                            List.Add(DataList.Dequeue());
                        }
                        return List;
                    }

                    List<T> RetList = DataList.ToList();
                    DataList.Clear();
                    return RetList;
                }
            }
        }

        public void Clear()
        {
            lock (SyncRoot)
            {
                DataList.Clear();
                // Also releases the spare capacity left by a large backlog.
                DataList.TrimExcess();
            }
        }
    }

    /// <summary>
    /// SocketClient routes received packets on Value1 and Protocol, and makes its own connect and
    /// disconnect entries with only Protocol set and BodyData left null.
    /// </summary>
    public class PackData
    {
        public int Protocol;
        public int Value1;
        public byte[] BodyData;
    }


    //////////////////////////////////////////////////////////////////////////
    // 로비 관련
    //////////////////////////////////////////////////////////////////////////
    /// <summary> Tcp 로비 간단 수동 연결 요청 </summary>
    public class TCP_CONNECT
    {
        public string GameID;
        public string AuthToken;
    }

    /// <summary> Tcp 로비 발급 요청 </summary>
    public class TCP_LOBBY_REQ
    {
        public int Type;
        public int Lobby;
        public string GameID;
        public string Token;
    }

    /// <summary> Tcp 로비 발급 응답 </summary>
    public class TCP_LOBBY_RES
    {
        public int Res;
        public int Lobby;
    }

    /// <summary> Tcp 로비 체인지 요청 </summary>
    public class TCP_LOBBY_CHANGE_REQ
    {
        public int Type;
        public int Lobby;
        public string GameID;
    }

    /// <summary> Tcp 로비 체인지 응답 </summary>
    public class TCP_LOBBY_CHANGE_RES
    {
        public int Res;
        public int Lobby;
        public int Port;
        public string NewServerIP;
    }

    //////////////////////////////////////////////////////////////////////////
    // 채팅
    //////////////////////////////////////////////////////////////////////////

    /// <summary> 채팅 </summary>
    public class TCP_CHAT
    {
        public int MsgValue;
        public int MsgType;
        public int DisplayType;
        public string SendName;
        public string RecvName;
        public string Msg;
        public string GuildKey;
        public string TempValue;
    }

    //////////////////////////////////////////////////////////////////////////
    // 아레나 전투 네트워크
    //////////////////////////////////////////////////////////////////////////
    /// <summary> 아레나 서버 연결 정보 </summary>
    public class TCP_ARENA_CONNECT
    {
        public string GameID;
        public string MatchID;
        public string Info;
        public string Token;
    }

    /// <summary> 아레나 서버 통신 </summary>
    public class TCP_ARENA_SYNC
    {
        public eSyncType SyncType;
        public string MethodName;
        public List<string> Arg;
    }

    /// <summary> 아레나 매칭 성공정보 </summary>
    public class TCP_ARENA_MATCH
    {
        public string MatchID;
        public string SvrInfo;
        public string HostID;
        public string ClientID;
    }

    // 정복전 유닛 Sync - Server
    public class TCP_CONQUEST_SYNC
    {
        public long SyncTs; // lobby의 Ticks 시간
        public int MapID;
        public eConquestStateSyncType State;
        public string KeyID;
        public string GameID;
    }

    // 정복전 유닛 Sync - Server
    public class TCP_CONQUEST_SYNC_LIST
    {
        /// <summary>
        /// Null until it is assigned; it is not an empty list by default.
        /// </summary>
        public List<TCP_CONQUEST_SYNC> DataList = null;
    }

    // 정복전 유닛 Sync 끝 -  Server
}
