/*
 * Runs the game's socket client for lobby chat, arena matches and conquest updates on top of
 * SocketClient's Start, Stop, Send and ReadMessage. Update must be called regularly: it drains
 * received packets, decodes each body as UTF-8 and sends it through ParseMessage to a Receive
 * handler chosen by protocol, then drives a 10-second latency check and any scheduled reconnect.
 * Outgoing requests are JSON objects turned into UTF-8 and framed by PacketToBytes.Make with a
 * protocol id. Game code learns of events through callbacks stored per eCallBackName, and the
 * arena flag decides whether arena packets are handled and which connect, reconnect or failure
 * callbacks fire. Errors go through ManualStopCall, which logs to the game server over HTTP and
 * closes the connection.
 */
#pragma warning disable 109
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Timers;
using System.Net;
using System.Net.Sockets;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// (web) client for the multiplayer room and chat.
public class TcpClient : SocketClient {
    #region local
    /// <summary>
    /// Tick time (DateTime.UtcNow.Ticks) of the next CheckLatency call; 0 means not yet armed, and
    /// OnDisconnect resets it to 0 so the 10-second timer starts over after each new connection.
    /// </summary>
    private long NextSendLatency;
    /// <summary>
    /// Tick time of a scheduled reconnect: 0 means none, a positive value is a due time checked in
    /// Update, and -1 stops OnDisconnect from scheduling anything, as set by CoercionDisconnect or
    /// by ManualStopCall with comlpeat_close.
    /// </summary>
    private long NextReconnect;

    /// <summary>
    /// Number of failed reconnect attempts after which OnDisconnect stops scheduling retries
    /// outside arena mode and hands over to the FIND_TCP callback.
    /// </summary>
    private const byte MAX_TRY = 3;
    /// <summary>
    /// One callback per event name; RegisterCallBack replaces an earlier one and GetCallBack
    /// returns null for names never registered, so every caller checks for null.
    /// </summary>
    private Dictionary<eNetData.eCallBackName, Action<object>> DicCallback = new Dictionary<eNetData.eCallBackName, Action<object>>();

    /// <summary>
    /// Lobby the server last confirmed; kept across a drop in arena mode and reset to 0 otherwise.
    /// </summary>
    private Int32 LobbyNumber;
    /// <summary>
    /// Lobby requested by SendReqChangeLobby and sent by EnterLobby; it survives a disconnect only
    /// during a server change, so the reconnect asks for the lobby the user chose.
    /// </summary>
    private Int32 NextLobbyNumber;

    /// <summary>
    /// Player key set through SetKey; sent as GameID in lobby and arena requests and as TempValue
    /// in chat, so it should be set before connecting.
    /// </summary>
    private string strUserKey;

    /// <summary>
    /// Endpoint of the current or last server; RetryConnect and InternalReconnect reuse it, and
    /// ChangeServer swaps it before closing.
    /// </summary>
    private IPEndPoint TcpInfo;

    // true if for the multiplayer game room.
    private bool IsDirectReconnect;

    // for the purpose of moving to another server.
    private bool IsChangeServer;

    /// <summary>
    /// Reconnect attempts since the last successful connect: incremented by InternalReconnect
    /// before each Start, reset in OnConnect, and forced to MAX_TRY by OnNotConnect.
    /// </summary>
    private byte RetryConnectionCount;

    public TcpClient() { }

    /// <summary>
    /// Outside arena mode an incoming match is declined by sending the same payload straight back
    /// as ArenaMatchFail; in arena mode the parsed packet goes to the ARENA_MATCH callback. A
    /// payload that fails to parse is dropped without reply.
    /// </summary>
    private void ReceiveArenaMatch(string data)
    {
        do
        {
            var packData = NSJson.Deserialize<eNetData.TCP_ARENA_MATCH>(data);
            if (packData == null)
                break;

            if(!IsDirectReconnect)
            {
                var json = NSJson.Serialize(packData);
                var jsonData = Encoding.UTF8.GetBytes(json);
                var buffer = PacketToBytes.Make(eNetData.eTcpProtocol.ArenaMatchFail, jsonData);
                Send(buffer);
            }
            else
            {
                var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_MATCH);
                if (callback != null)
                    callback(packData);
            }
        }
        while (false);
    }
    /// <summary>
    /// Like the other arena handlers below, this ignores the packet unless the arena flag is set;
    /// the callback receives this client rather than packet data.
    /// </summary>
    private void ReceiveArenaMatchFail(string data)
    {
        if (!this.IsDirectReconnect)
            return;

        var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_MATCH_FAIL);
        if (callback != null)
            callback(this);
    }
    /// <summary>
    /// Forwards another player's parsed connect info to ARENA_PALYER_CONNECT_SYNC; unparsable
    /// payloads are dropped.
    /// </summary>
    private void ReceivePlayConnect(string data)
    {
        if (!this.IsDirectReconnect)
            return;

        var packData = NSJson.Deserialize<eNetData.TCP_ARENA_CONNECT>(data);
        if (packData == null)
            return;

        var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_PALYER_CONNECT_SYNC);
        if (callback != null)
            callback(packData);
    }
    /// <summary>
    /// Passes parsed arena state to the ARENA_SYNC callback; unparsable payloads are dropped.
    /// </summary>
    private void ReceiveArenaSync(string data)
    {
        if (!this.IsDirectReconnect)
            return;

        var packData = NSJson.Deserialize<eNetData.TCP_ARENA_SYNC>(data);
        if (packData == null)
            return;

        var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_SYNC);
        if (callback != null)
            callback(packData);
    }
    /// <summary>
    /// The raw payload string, not a parsed object, is passed to the callback.
    /// </summary>
    private void ReceivePlayerDisconnect(string data)
    {
        if (!this.IsDirectReconnect)
            return;

        var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_PLAYER_DISCONNECT);
        if (callback != null)
            callback(data);
    }
    /// <summary>
    /// The payload, when present, is a lobby number; if it parses and differs from LobbyNumber, a
    /// channel message is shown and LobbyNumber is updated, but only when a UIManager exists.
    /// ARENA_PLAY_READY fires whether or not the lobby changed. For example, with LobbyNumber 3 and
    /// data "5", chat shows the channel text for 5 and LobbyNumber becomes 5.
    /// </summary>
    private void ReceivePlayReady(string data)
    {
        if (!this.IsDirectReconnect)
            return;

        if (!string.IsNullOrEmpty(data))
        {
            var lobby = 0;
            if (Int32.TryParse(data, out lobby) && this.LobbyNumber != lobby)
            {
                var uiMgr = UIManager.Instance;
                if (uiMgr != null)
                {
                    uiMgr.Chat_SystemMessage(StringUtil.GetString("TCP_ConnectChannel", StringUtil.NumberText(lobby)));
                    this.LobbyNumber = lobby;
                }
            }
        }

        var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_PLAY_READY);
        if (callback != null)
            callback(this);
    }
    private void ReceiveArenaConnectFail(string data)
    {
        if (!this.IsDirectReconnect)
            return;

        var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_PLAYER_CONNECTFAIL);
        if (callback != null)
            callback(this);
    }
    /// <summary>
    /// Reads the same packet type that SendArenaEnter and SendArenaReEnter send, and delivers it to
    /// ARENA_PLAYER_RECONNECT.
    /// </summary>
    private void ReceiveArenaReconnect(string data)
    {
        if (!this.IsDirectReconnect)
            return;

        var packData = NSJson.Deserialize<eNetData.TCP_ARENA_CONNECT>(data);
        if (packData == null)
            return;

        var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_PLAYER_RECONNECT);
        if (callback != null)
            callback(packData);
    }
    private void ReceiveArenaClose(string data)
    {
        if (this.IsDirectReconnect)
        {
            var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_CLOSE);
            if (callback != null)
                callback(this);
        }
    }

    /// <summary>
    /// Handles the server's reply to EnterLobby. An unparsable reply closes the connection;
    /// otherwise a welcome notice and chat line are shown, and LobbyNumber takes the lobby the
    /// server assigned, which may differ from the one requested.
    /// </summary>
    private void ReceiveEnterLobby(string data)
    {
        do
        {
            var lobby_res = NSJson.Deserialize<eNetData.TCP_LOBBY_RES>(data);
            if (lobby_res == null)
            {
                this.ManualStopCall(string.Format("ParseMessage : ENTERLOBBY"));
                break;
            }

            var welcome_msg = StringUtil.GetString("TCP_Welcome", lobby_res.Lobby.ToString());
            UIManager.Instance.NoticeMessage(welcome_msg, 5.0F);
            UIManager.Instance.Chat_SystemMessage(welcome_msg);
            LobbyNumber = lobby_res.Lobby;
            UIManager.Instance.UpdateChatChannel();
            // The extra channel line is shown only while NextLobbyNumber is 0, which EnterLobby
            // itself sets after sending; a change request made before this reply arrives
            // suppresses it.
            if (NextLobbyNumber == 0)
                UIManager.Instance.Chat_SystemMessage(StringUtil.GetString("TCP_ConnectChannel", lobby_res.Lobby.ToString()));
            NextLobbyNumber = 0;
        }
        while (false);
    }
    /// <summary>
    /// Handles the reply to SendReqChangeLobby, using the target number that method stored in
    /// NextLobbyNumber.
    /// </summary>
    private void ReceiveChangeLobby(string data)
    {
        do
        {
            var packData = NSJson.Deserialize<eNetData.TCP_LOBBY_CHANGE_RES>(data);
            if (packData == null)
            {
                this.ManualStopCall(string.Format("ParseMessage : CHANNEL_CHANGE - 0"));
                break;
            }

            switch ((eNetData.eCHANGE_LOBBY_RESULT)packData.Res)
            {
                // The move succeeded on this server, so the pending number becomes the current
                // lobby.
                case eNetData.eCHANGE_LOBBY_RESULT.DONE:
                    LobbyNumber = NextLobbyNumber;
                    NextLobbyNumber = 0;
                    UIManager.Instance.UpdateChatChannel();
                    UIManager.Instance.Chat_SystemMessage(StringUtil.GetString("TCP_ChangeChannel", LobbyNumber.ToString()));
                    break;
                // The lobby is on another server. ChangeServer reconnects there while
                // NextLobbyNumber is kept, so EnterLobby after the reconnect asks for that lobby.
                // A missing address or port 0 closes the connection instead.
                case eNetData.eCHANGE_LOBBY_RESULT.OTHER_SERVER:
                    {
                        if (string.IsNullOrEmpty(packData.NewServerIP) || packData.Port == 0)
                        {
                            this.ManualStopCall(string.Format("ParseMessage : CHANNEL_CHANGE - 1"));
                            break;
                        }
                        this.ChangeServer(packData.NewServerIP, packData.Port);
                    }
                    break;
                // NO_LOBBY and FULL only show an error; NextLobbyNumber keeps the rejected number
                // until the next disconnect or EnterLobby.
                case eNetData.eCHANGE_LOBBY_RESULT.NO_LOBBY:
                    UIManager.Instance.Chat_ChatError(StringUtil.GetString("TCP_NoChannel"));
                    break;
                case eNetData.eCHANGE_LOBBY_RESULT.FULL:
                    UIManager.Instance.Chat_ChatError(StringUtil.GetString("TCP_FullChannel"));
                    break;
            }
        }
        while (false);
    }
    /// <summary>
    /// Turns a chat packet into at most one display string and routes it by type: boss chat to the
    /// notice area, system, lobby and arena chat to the main chat, guild chat to the guild tab, and
    /// alarms to the contents feed. Unknown types show nothing, and an unparsable packet closes the
    /// connection.
    /// </summary>
    private void ReceiveChat(string data)
    {
        do
        {
            var packData = NSJson.Deserialize<eNetData.TCP_CHAT>(data);
            if (packData == null)
            {
                this.ManualStopCall(string.Format("ParseMessage : CHAT"));
                break;
            }

            string strLobby = null;
            string strAll = null;
            string strBoss = null;
            string strGuild = null;
            switch (packData.MsgType)
            {
                case (int)eNetData.eCHAT_TYPE.ALARM:
                    {
                        // For alarms, MsgValue is a table key and DisplayType decides whether it
                        // is looked up among heroes or items; strName stays "NONE" when the type
                        // is not listed or the key is unknown.
                        var iKey = packData.MsgValue;
                        var strName = "NONE";
                        switch ((eNetData.Common.eAlramType)packData.DisplayType)
                        {
                            case eNetData.Common.eAlramType.ENCHANT:
                            case eNetData.Common.eAlramType.WAKEUP:
                            case eNetData.Common.eAlramType.HERO_SUMMON:
                                {
                                    var heroInfo = DbManager.Instance._data_hero.GetHeroInfo(iKey);
                                    if (heroInfo != null)
                                        strName = StringUtil.GetString(heroInfo.name);
                                }
                                break;
                            case eNetData.Common.eAlramType.ITEM_SUMMON:
                            case eNetData.Common.eAlramType.ITEM_GET:
                            case eNetData.Common.eAlramType.HERO_PERSUADE:
                                {
                                    var itemInfo = DbManager.Instance._data_Item_List.GetData(iKey);
                                    if (itemInfo != null)
                                        strName = StringUtil.GetString(itemInfo.name);
                                }
                                break;
                        }
                        // Each alarm type picks its own localized template, filled with the sender
                        // name, the looked-up name and, for some types, TempValue.
                        switch ((eNetData.Common.eAlramType)packData.DisplayType)
                        {
                            case eNetData.Common.eAlramType.ENCHANT:
                                {
                                    if (!string.IsNullOrEmpty(strName))
                                        strAll = StringUtil.GetString("TCP_Msg_HeroGradeUp", packData.SendName, strName, packData.TempValue);
                                }
                                break;
                            case eNetData.Common.eAlramType.WAKEUP:
                                {
                                    if (!string.IsNullOrEmpty(strName))
                                        strAll = StringUtil.GetString("TCP_Msg_HeroEnchant", packData.SendName, strName, packData.TempValue);
                                }
                                break;
                            case eNetData.Common.eAlramType.HERO_SUMMON:
                                {
                                    if (!string.IsNullOrEmpty(strName))
                                        strAll = StringUtil.GetString("TCP_Msg_HeroSummon", packData.SendName, strName);
                                }
                                break;
                            case eNetData.Common.eAlramType.ITEM_SUMMON:
                                {
                                    if (!string.IsNullOrEmpty(strName))
                                        strAll = StringUtil.GetString("TCP_Msg_ItemSummon", packData.SendName, strName);
                                }
                                break;
                            case eNetData.Common.eAlramType.ITEM_GET:
                                {
                                    if (!string.IsNullOrEmpty(strName))
                                        strAll = StringUtil.GetString("TCP_Msg_ItemGet", packData.SendName, strName);
                                }
                                break;
                            case eNetData.Common.eAlramType.HERO_PERSUADE:
                                {
                                    if (!string.IsNullOrEmpty(strName))
                                    {
                                        // For persuasion, TempValue is converted to a number and
                                        // formatted with NumberText before it goes into the text.
                                        int iValue = StringUtil.ConvertToInt32(packData.TempValue);
                                        strAll = StringUtil.GetString("TCP_Msg_HeroPersuade", packData.SendName, strName, StringUtil.NumberText(iValue));
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case (int)eNetData.eCHAT_TYPE.BOSS_CHAT:
                    // Boss chat wraps the message in an inline color tag.
                    strBoss = string.Format("{0} : [FFC000]{1}[-]", packData.SendName, packData.Msg);
                    break;
                case (int)eNetData.eCHAT_TYPE.SYSTEM_CHAT:
                    strLobby = string.Format("{0}", packData.Msg);
                    break;
                case (int)eNetData.eCHAT_TYPE.LOBBY_CHAT:
                    strLobby = string.Format("{0} : {1}", packData.SendName, packData.Msg);
                    break;
                case (int)eNetData.eCHAT_TYPE.ARENA_CHAT:
                    strLobby = string.Format("{0} : {1}", packData.SendName, packData.Msg);
                    break;
                case (int)eNetData.eCHAT_TYPE.GUILD_CHAT:
                    strGuild = string.Format("{0} : {1}", packData.SendName, packData.Msg);
                    break;
            }

            if (!string.IsNullOrEmpty(strBoss))
                UIManager.Instance.Chat_NoticeMessage(strBoss);
            // TempValue is passed along with the sender; chats sent by SendChatMSG put the
            // sender's user key there.
            if (!string.IsNullOrEmpty(strLobby))
                UIManager.Instance.Chat_ChatMessage(packData.TempValue, packData.SendName, strLobby);
            if (!string.IsNullOrEmpty(strGuild))
                UIManager.Instance.Chat_GuildMessage(packData.SendName, strGuild);
            if (!string.IsNullOrEmpty(strAll))
                UIManager.Instance.Chat_ContentsMessage(strAll);
        }
        while (false);
    }
    
    /// <summary>
    /// Dispatches one received packet by protocol. CONNECT, DISCONNECT and AnotherServer arrive in
    /// the same stream as data packets and drive the connection state; unknown protocols are
    /// ignored. Any exception thrown by a handler is reported through ManualStopCall, which closes
    /// the connection.
    /// </summary>
    private void ParseMessage(eNetData.eTcpProtocol protocol, string msg)
    {
        try
        {
            switch (protocol)
            {
                case eNetData.eTcpProtocol.CONNECT:
                    this.OnConnect();
                    break;
                case eNetData.eTcpProtocol.DISCONNECT:
                    this.OnDisconnect();
                    break;
                case eNetData.eTcpProtocol.AnotherServer:
                    this.OnNotConnect();
                    break;
                case eNetData.eTcpProtocol.EnterLobby:
                    this.ReceiveEnterLobby(msg);
                    break;
                case eNetData.eTcpProtocol.Chat:
                    this.ReceiveChat(msg);
                    break;
                case eNetData.eTcpProtocol.ChangeLobby:
                    this.ReceiveChangeLobby(msg);
                    break;
                case eNetData.eTcpProtocol.Disconnection:
                    this.CoercionDisconnect(msg);
                    break;
                case eNetData.eTcpProtocol.ArenaMatch:
                    this.ReceiveArenaMatch(msg);
                    break;
                case eNetData.eTcpProtocol.ArenaMatchFail:
                    // The fail handler reads no payload, so null is passed.
                    this.ReceiveArenaMatchFail(null);
                    break;
                case eNetData.eTcpProtocol.ArenaPlayerConnectSync:
                    this.ReceivePlayConnect(msg);
                    break;
                case eNetData.eTcpProtocol.ArenaSync:
                    this.ReceiveArenaSync(msg);
                    break;
                case eNetData.eTcpProtocol.ArenaPlayerDisconnect:
                    this.ReceivePlayerDisconnect(msg);
                    break;
                case eNetData.eTcpProtocol.ArenaPlayReady:
                    this.ReceivePlayReady(msg);
                    break;
                case eNetData.eTcpProtocol.ArenaPlayerConnectFail:
                    this.ReceiveArenaConnectFail(msg);
                    break;
                case eNetData.eTcpProtocol.ArenaReconnect:
                    this.ReceiveArenaReconnect(msg);
                    break;
                case eNetData.eTcpProtocol.ArenaClose:
                    this.ReceiveArenaClose(msg);
                    break;
                // A single conquest state change is applied locally, acknowledged by sending its
                // KeyID back with the same protocol, and followed by an HTTP request for the
                // matching log, whose reply is ignored.
                case eNetData.eTcpProtocol.ConquesStateSync:
                    {
                        var packData = NSJson.Deserialize<eNetData.TCP_CONQUEST_SYNC>(msg);
                        if (packData == null)
                            break;

                        SyncConquestData(packData);

                        var buffer = Encoding.UTF8.GetBytes(packData.KeyID);
                        var packet = PacketToBytes.Make(eNetData.eTcpProtocol.ConquesStateSync, buffer);
                        this.Send(packet);

                        GameServer.Instance.Request.request_ConquestLogInfo(packData.KeyID, new HttpNotifyCallback((data, state) => { }));
                    }
                    break;
                // The list reply to SendConquestSyncList is applied entry by entry with no
                // acknowledgement; a missing list does nothing.
                case eNetData.eTcpProtocol.ConquestStateList:
                    {
                        var packData = NSJson.Deserialize<eNetData.TCP_CONQUEST_SYNC_LIST>(msg);
                        if (packData == null || packData.DataList == null)
                            break;

                        for (var i = 0; i < packData.DataList.Count; i++)
                            SyncConquestData(packData.DataList[i]);
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("ParseMessage exception. protocol : {0} msg : {1} state : {2}", protocol, ex.Message, this.IsDirectReconnect));
        }
    }
    #endregion

    #region extern method
    /// <summary>
    /// Joins a lobby after connecting and is called from OnConnect. It needs a connection and a
    /// logged-in user, sends the user key, the game token and NextLobbyNumber (0 when no lobby was
    /// chosen), then clears NextLobbyNumber. Failures inside close the connection through
    /// ManualStopCall.
    /// </summary>
    public void EnterLobby()
    {
        if (!this.IsConnect())
            return;
        try
        {
            if (ns.Single<GameInfo>.Instance == null)
                return;
            if (ns.Single<GameInfo>.Instance.User == null)
                return;
            var tcp_enterlobby_req = new eNetData.TCP_LOBBY_REQ();
            tcp_enterlobby_req.GameID = strUserKey;
            tcp_enterlobby_req.Token = ns.Single<GameInfo>.Instance.User.GameToken;
            tcp_enterlobby_req.Lobby = NextLobbyNumber;

            var EnterLobby = NSJson.Serialize(tcp_enterlobby_req);
            var byteEnterLobby = Encoding.UTF8.GetBytes(EnterLobby);
            var EnterLobby_stream = PacketToBytes.Make(eNetData.eTcpProtocol.EnterLobby, byteEnterLobby);

            this.Send(EnterLobby_stream);

            this.NextLobbyNumber = 0;
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("Register exception : {0}", ex.Message));
        }
    }

    /// <summary>
    /// Sends a chat line of the given type; an empty name or message is dropped silently. Guild
    /// chat without guild info shows an error and sends nothing; otherwise the guild key is
    /// attached. The name is sent as given.
    /// </summary>
    public void SendChatMSG(eNetData.eCHAT_TYPE chatType, string name, string msg, string guildkey = null) 
    {
        if (!this.IsConnect())
            return;

        try
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(msg))
                return;

            if (chatType == eNetData.eCHAT_TYPE.GUILD_CHAT && ns.Single<GameInfo>.Instance.MyGuild.GuildInfo == null)
            {
                UIManager.Instance.Chat_GuildError(StringUtil.GetString("Chat_NoGuild"));
                return;
            }

            var tcp_chat_req = new eNetData.TCP_CHAT();
            tcp_chat_req.SendName    = name;
            tcp_chat_req.Msg         = msg;
            tcp_chat_req.MsgType     = (int)chatType;
            tcp_chat_req.TempValue   = strUserKey;
            if (chatType == eNetData.eCHAT_TYPE.GUILD_CHAT)
            {
                var guildData = ns.Single<GameInfo>.Instance.MyGuild;
                if (guildData != null)
                {
                    var guildInfo = guildData.GuildInfo;
                    if (guildInfo != null)
                        tcp_chat_req.GuildKey = guildData.GuildInfo.Key;
                }
            }

            var strSend = NSJson.Serialize(tcp_chat_req);
            if (string.IsNullOrEmpty(strSend))
                return;
            var byteSend = Encoding.UTF8.GetBytes(strSend);
            if (byteSend == null || byteSend.Length <= 0)
                return;
            var sendbuffer = PacketToBytes.Make(eNetData.eTcpProtocol.Chat, byteSend);
            if (sendbuffer == null || sendbuffer.Length <= 0)
                return;
            this.Send(sendbuffer);
            return;
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("SendChatMSG exception : {0}", ex.Message));
        }
        return;
    }

    /// <summary>
    /// Asks the server to move to another lobby. Numbers of 0 or below show an error and send
    /// nothing; otherwise the number is stored in NextLobbyNumber before sending, so
    /// ReceiveChangeLobby knows the target.
    /// </summary>
    public void SendReqChangeLobby(Int32 lobby)
    {
        if (!this.IsConnect())
            return;

        if (lobby <= 0)
        {
            UIManager.Instance.Chat_ChatError(StringUtil.GetString("Chat_InvalidChannelNumber2"));
            return;
        }

        try
        {
            NextLobbyNumber = lobby;
            var tcp_change_lobby_req = new eNetData.TCP_LOBBY_CHANGE_REQ();
            tcp_change_lobby_req.Lobby = lobby;
            var json = NSJson.Serialize(tcp_change_lobby_req);
            var byteJson = Encoding.UTF8.GetBytes(json);
            var EnterLobby_stream = PacketToBytes.Make(eNetData.eTcpProtocol.ChangeLobby, byteJson);

            this.Send(EnterLobby_stream);
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("SendReqChangeLobby exception : {0}", ex.Message));
        }
    }

    /// <summary>
    /// Tells the server to close the arena, with an empty body. Returns false only when not
    /// connected; if sending throws, the connection is closed but true is still returned.
    /// </summary>
    public bool SendArenaClose()
    {
        if (!this.IsConnect())
            return false;

        try
        {
            byte[] sendbuffer = PacketToBytes.Make(eNetData.eTcpProtocol.ArenaClose, null);
            this.Send(sendbuffer);
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("SendArenaClose exception : {0}", ex.Message));
        }

        return true;
    }

    /// <summary>
    /// Sends the player's key, token, match id and info to join an arena match. Returns true once
    /// the packet is handed to Send, and false when not connected, when no user is logged in, or
    /// after an exception closed the connection.
    /// </summary>
    public bool SendArenaEnter(string matchid, string info)
    {
        if (!this.IsConnect())
            return false;

        try
        {
            if (ns.Single<GameInfo>.Instance == null)
                return false;

            if (ns.Single<GameInfo>.Instance.User == null)
                return false;

            var e = new eNetData.TCP_ARENA_CONNECT();
            e.GameID = strUserKey;
            e.MatchID = matchid;
            e.Info = info;
            e.Token = ns.Single<GameInfo>.Instance.User.GameToken;

            var json = NSJson.Serialize(e);
            var jsonData = Encoding.UTF8.GetBytes(json);
            var buffer = PacketToBytes.Make(eNetData.eTcpProtocol.ArenaPlayerConnect, jsonData);
            this.Send(buffer);
            return true;
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("SendArenaEnter exception : {0}", ex.Message));
        }

        return false;
    }

    /// <summary>
    /// Same payload as SendArenaEnter, sent with the ArenaReconnect protocol instead of
    /// ArenaPlayerConnect.
    /// </summary>
    public bool SendArenaReEnter(string matchid, string info)
    {
        if (!this.IsConnect())
            return false;

        try
        {
            if (ns.Single<GameInfo>.Instance == null)
                return false;

            if (ns.Single<GameInfo>.Instance.User == null)
                return false;

            var e = new eNetData.TCP_ARENA_CONNECT();
            e.GameID = strUserKey;
            e.MatchID = matchid;
            e.Info = info;
            e.Token = ns.Single<GameInfo>.Instance.User.GameToken;

            var json = NSJson.Serialize(e);
            var jsonData = Encoding.UTF8.GetBytes(json);
            var buffer = PacketToBytes.Make(eNetData.eTcpProtocol.ArenaReconnect, jsonData);
            this.Send(buffer);
            return true;
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("SendArenaReEnter exception : {0}", ex.Message));
        }

        return false;
    }

    /// <summary>
    /// Declines a match explicitly; this is the same reply ReceiveArenaMatch sends on its own
    /// outside arena mode.
    /// </summary>
    public void SendArenaMatchFail(eNetData.TCP_ARENA_MATCH data)
    {
        if (!this.IsConnect())
            return;

        try
        {
            var json = NSJson.Serialize(data);
            var jsonData = Encoding.UTF8.GetBytes(json);
            var buffer = PacketToBytes.Make(eNetData.eTcpProtocol.ArenaMatchFail, jsonData);
            this.Send(buffer);
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("SendArenaMatchFail exception : {0}", ex.Message));
        }
    }

    /// <summary>
    /// Sends arena state. Returns true when the packet is handed to Send, and false when not
    /// connected or after an exception closed the connection.
    /// </summary>
    public bool SendArenaSync(eNetData.TCP_ARENA_SYNC pack)
    {
        if (!this.IsConnect())
            return false;

        try
        {
            var json = NSJson.Serialize(pack);
            var jsonData = Encoding.UTF8.GetBytes(json);
            var buffer = PacketToBytes.Make(eNetData.eTcpProtocol.ArenaSync, jsonData);
            this.Send(buffer);
            return true;
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("SendArenaSync exception : {0}", ex.Message));
        }

        return false;
    }

    /// <summary>
    /// Requests the conquest state list with an empty body; the reply arrives as ConquestStateList
    /// and is applied in ParseMessage.
    /// </summary>
    public void SendConquestSyncList()
    {
        if (!this.IsConnect())
            return;

        try
        {
            var buffer = PacketToBytes.Make(eNetData.eTcpProtocol.ConquestStateList, null);
            this.Send(buffer);
        }
        catch (Exception ex)
        {
            this.ManualStopCall(string.Format("SendConquestSyncList exception : {0}", ex.Message));
        }
    }
    #endregion extern method

    #region extern util method
    /// <summary>
    /// SetDirectConnect and ArenaSet both write the same flag, which selects arena handling and the
    /// callbacks used on connect, disconnect and errors.
    /// </summary>
    public void SetDirectConnect(bool state)
    {
        this.IsDirectReconnect = state;
    }
    public void ArenaSet(bool state)
    {
        this.IsDirectReconnect = state;
    }
    public bool IsArenaSet()
    {
        return this.IsDirectReconnect;
    }
    public Int32 CurrentLobby()
    {
        return this.LobbyNumber;
    }
    public void SetKey(string key)
    {
        this.strUserKey = key;
    }

    /// <summary>
    /// Passes the value to the base class only while connected.
    /// </summary>
    public void SetBackGround(long value)
    {
        if (!this.IsConnect())
            return;
        this.SetBackGroundTick(value);
    }

    /// <summary>
    /// Adds or replaces the single callback for a name; any previous one is dropped.
    /// </summary>
    public void RegisterCallBack(eNetData.eCallBackName key, Action<object> callback)
    {
        Action<object> value = null;
        if (!this.DicCallback.TryGetValue(key, out value))
            this.DicCallback.Add(key, callback);
        else
            this.DicCallback[key] = callback;
    }

    /// <summary>
    /// Removing a name that was never registered does nothing.
    /// </summary>
    public void UnregisterCallBack(eNetData.eCallBackName key)
    {
        this.DicCallback.Remove(key);
    }
    #endregion extern util method

    #region base method
    // attempts to connect to the given ip and port.
    public void StartNetWork(string ip, Int32 port)
    {
        // Ignored while already connected, so the endpoint can't be swapped this way; ChangeServer
        // does that.
        if (IsConnect())
            return;

        // A fresh connection starts with no lobby request, so EnterLobby sends 0.
        this.NextLobbyNumber = 0;

        // IPAddress.Parse accepts only a literal IPv4 or IPv6 address and throws FormatException
        // for anything else, including host names; the endpoint is kept for later reconnects.
        TcpInfo = new IPEndPoint(IPAddress.Parse(ip), port);
        this.Start(TcpInfo);
    }

    // connects again at once to the last server, when there was one; a failure retries as a drop does.
    public void RetryConnect()
    {
        if (TcpInfo != null)
            this.InternalReconnect();
    }

    /// <summary>
    /// Starts another attempt to TcpInfo unless already connected; the count is raised first so
    /// OnDisconnect can tell a failed retry from a first drop.
    /// </summary>
    void InternalReconnect()
    {
        if (IsConnect())
            return;

        RetryConnectionCount++;

        this.Start(TcpInfo);
    }

    // migrates to another server.
    public void ChangeServer(string ip, Int32 port)
    {
        // When the server names the endpoint already in use, no reconnect happens and the CONNECT
        // or RECONNECT callback fires as if one had completed. Otherwise the new endpoint is
        // stored and the connection closed; IsChangeServer makes OnDisconnect reconnect at once
        // while keeping NextLobbyNumber.
        IPEndPoint newpoint = new IPEndPoint(IPAddress.Parse(ip), port);
        if (TcpInfo.Equals(newpoint))
        {
            eNetData.eCallBackName name = this.IsDirectReconnect ? eNetData.eCallBackName.RECONNECT : eNetData.eCallBackName.CONNECT;
            var callback = this.GetCallBack(name);
            if (callback != null)
                callback(this);
        }
        else
        {
            this.IsChangeServer = true;
            TcpInfo = new IPEndPoint(IPAddress.Parse(ip), port);
            this.Close();
        }
    }

    /// <summary>
    /// Both branches stop the socket; only the reason passed to Stop differs.
    /// </summary>
    public void Close()
    {
        if (!IsConnect())
        {
            this.Stop("TcpClient Alread Close");
            return;
        }

        this.Stop("TcpClient Close");
    }

    /// <summary>
    /// Periodically Called .. 
    /// </summary>
    public void Update()
    {
        // Received packets are handled first. After a server change, the DISCONNECT schedules a
        // reconnect for the current tick, so the reconnect below runs in this same call.
        this.UpdateMessage();

        if (IsConnect())
        {
            long ticks = System.DateTime.UtcNow.Ticks;

            // The first connected call only arms the timer; after that CheckLatency runs every 10
            // seconds, that is 10 × 10,000,000 = 100,000,000 ticks apart.
            if (this.NextSendLatency <= 0)
                this.NextSendLatency = ticks + (10L * TimeSpan.TicksPerSecond);
            else if (ticks >= this.NextSendLatency)
            {
                CheckLatency();
                this.NextSendLatency = ticks + (10L * TimeSpan.TicksPerSecond);
            }
        }

        // Only positive values are due times, so 0 and -1 skip this. The field is cleared before
        // InternalReconnect so that a failed attempt can schedule a new one.
        if (this.NextReconnect > 0)
        {
            long ticks = System.DateTime.UtcNow.Ticks;
            if (this.NextReconnect <= ticks)
            {
                this.NextReconnect = 0;
                this.InternalReconnect();
            }
        }
    }
    
    /// <summary>
    /// Reads all queued packets from the base class, decodes each body as UTF-8 (null when there is
    /// no body) and passes it to ParseMessage. Handler errors are caught inside ParseMessage; an
    /// exception from reading or decoding stops the batch and closes the connection.
    /// </summary>
    void UpdateMessage()
    {
        try
        {
            List<eNetData.PackData> messages = ReadMessage();
            if (messages != null && messages.Count > 0)
            {
                foreach (eNetData.PackData pack in messages)
                {
                    string recvedMessage = null;

                    if (pack.BodyData != null) recvedMessage = System.Text.Encoding.UTF8.GetString(pack.BodyData);

                    ParseMessage((eNetData.eTcpProtocol)pack.Protocol, recvedMessage);
                }
            }
        }
        catch (System.Exception e)
        {
            this.ManualStopCall(string.Format("TCP UpdateMessage exception : {0}", e.Message));
        }
    }
    #endregion base method

    #region global client method
    /// <summary>
    /// Only a COMPLETE state is acted on. The area is added to Revenge with its key and time and
    /// removed from Territory, an UpdateConquestArea message goes out, and when the map knows the
    /// area, a line message names it. Other states are ignored.
    /// </summary>
    void SyncConquestData(eNetData.TCP_CONQUEST_SYNC data)
    {
        if (data == null)
            return;

        switch (data.State)
        {
            case eNetData.eConquestStateSyncType.COMPLETE:
                ns.Single<GameInfo>.Instance.Conquest.Revenge.AddArea(data.MapID, data.KeyID, data.SyncTs);
                ns.Single<GameInfo>.Instance.Conquest.Territory.RemoveArea(data.MapID);
                ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateConquestArea, new UpdateConquestAreaParam(data.MapID));
                {
                    var area = ns.Single<GameInfo>.Instance.Conquest.Map.GetArea(data.MapID);
                    if (area != null && area.Info != null)
                    {
                        var strName = StringUtil.GetString(area.Info.name);
                        UIManager.Instance.LineMessage(StringUtil.GetString("UPDATE_CONQUEST_AREA", strName));
                    }
                }
                break;
        }
    }
    #endregion

    #region exception proc.
    /// <summary>
    /// Logs the reason to the game server and closes. With comlpeat_close set, NextReconnect
    /// becomes -1, so the following disconnect schedules no retry. In arena mode the close waits
    /// until the player dismisses a warning box, which also fires ARENA_CLOSE; without a UIManager
    /// nothing closes in that mode.
    /// </summary>
    public void ManualStopCall(string message, bool comlpeat_close = false)
    {
        if (comlpeat_close)
            this.NextReconnect = -1L;

        this.SendServerLog(message);

        if (this.IsDirectReconnect)
        {
            var uiMgr = UIManager.Instance;
            if (uiMgr != null)
            {
                uiMgr.OpenMessageBox1("Warn", message, 30.0F, () =>
                {
                    var callback = this.GetCallBack(eNetData.eCallBackName.ARENA_CLOSE);
                    if (callback != null)
                        callback(this);
                    this.Close();
                });
            }
        }
        else
            this.Close();
    }
    #endregion

    /// <summary>
    /// Returns the registered callback for the name, or null when there is none.
    /// </summary>
    Action<object> GetCallBack(eNetData.eCallBackName key)
    {
        if (this.DicCallback == null)
            return null;

        Action<object> callback = null;
        this.DicCallback.TryGetValue(key, out callback);
        return callback;
    }

    /// <summary>
    /// Runs when CONNECT arrives. It clears the retry count, marks the network as fast and fires
    /// CONNECT or RECONNECT depending on the arena flag; only then does it join a lobby, so the
    /// callback runs before the EnterLobby request is sent.
    /// </summary>
    void OnConnect()
    {
        this.RetryConnectionCount = 0;
        if (NetworkState.Instance != null)
            NetworkState.Instance.SetNetState(eNetState.FAST, true);

        var name = this.IsDirectReconnect ? eNetData.eCallBackName.RECONNECT : eNetData.eCallBackName.CONNECT;
        var callback = this.GetCallBack(name);
        if (callback != null)
            callback(this);
        EnterLobby();
    }

    /// <summary>
    /// Decides what happens after a drop. A -1 NextReconnect ends here, and a server change
    /// reconnects on the next Update. Otherwise the first drop (count 0) reports a final DISCONNECT
    /// state, fires DISCONNECT or FAIL_DR, and sets a retry 10 seconds out. Trace: retries raise
    /// the count to 1, 2 and 3, and each failure reschedules until the count reaches MAX_TRY; then,
    /// outside arena mode, FIND_TCP is called with 30 and no retry is scheduled. In arena mode
    /// retries continue every 10 seconds.
    /// </summary>
    void OnDisconnect()
    {
        if (NextReconnect == -1)
            return;

        LobbyNumber = this.IsDirectReconnect ? this.LobbyNumber : 0;
        NextLobbyNumber = IsChangeServer ? NextLobbyNumber : 0;

        NextSendLatency = 0;
        if (IsChangeServer)
        {
            IsChangeServer = false;
            NextReconnect = System.DateTime.UtcNow.Ticks;
            return;
        }

        long ticks = 10L * TimeSpan.TicksPerSecond;

        if (NetworkState.Instance != null)
        {
            bool isFinalState = RetryConnectionCount == 0 ? true : false;
            NetworkState.Instance.SetNetState(eNetState.DISCONNECT, isFinalState);
        }

        if (this.RetryConnectionCount == 0)
        {
            var name = this.IsDirectReconnect ? eNetData.eCallBackName.FAIL_DR : eNetData.eCallBackName.DISCONNECT;
            var callback = this.GetCallBack(name);
            if (callback != null)
                callback(this);
        }

        if (this.RetryConnectionCount >= MAX_TRY && !this.IsDirectReconnect)
        {
            var callback = this.GetCallBack(eNetData.eCallBackName.FIND_TCP);
            if (callback != null)
            {
                callback(30);
                this.NextReconnect = 0;
            }
            return;
        }
        NextReconnect = System.DateTime.UtcNow.Ticks + ticks;
    }

    /// <summary>
    /// Handles AnotherServer. It fires the failure callback, sets the retry count to MAX_TRY and
    /// closes, so if a DISCONNECT follows, OnDisconnect skips the first-drop callback and, outside
    /// arena mode, goes to FIND_TCP instead of retrying.
    /// </summary>
    void OnNotConnect()
    {
        var name = this.IsDirectReconnect ? eNetData.eCallBackName.FAIL_DR : eNetData.eCallBackName.DISCONNECT;
        var callback = this.GetCallBack(name);
        if (callback != null)
            callback(this);
        RetryConnectionCount = MAX_TRY;
        Close();
    }

    /// <summary>
    /// Handles a server-ordered disconnect. Retries are disabled and a notice shows the server's
    /// text or a default embedded string; dismissing it closes the socket and quits the
    /// application. With no UIManager, both happen at once.
    /// </summary>
    void CoercionDisconnect(string msg)
    {
        NextReconnect = -1L;

        var strMsg = msg;
        if (string.IsNullOrEmpty(msg))
            strMsg = StringUtil.GetEmbedString("Service_Inspect2");

        var uiMgr = UIManager.Instance;
        if (uiMgr != null)
            uiMgr.OpenMessageBox1(StringUtil.GetEmbedString("Notification"), strMsg, 30.0F, () =>
            {
                Close();
                UnityEngine.Application.Quit();
            });
        else
        {
            Close();
            UnityEngine.Application.Quit();
        }
    }

    #region web 로그
    /// <summary>
    /// Posts the text as JSON in a Data field to the ClientLog path of the game server URL. Empty
    /// text or missing ClientData sends nothing. The body is written asynchronously in
    /// GetRequestStreamCallback, so this returns before the log is sent.
    /// </summary>
    public void SendServerLog(string msg)
    {
        if (string.IsNullOrEmpty(msg))
            return;

        var instance = ns.Single<ClientData>.Instance;
        if (instance == null)
            return;

        var sendparam = new eNetData.Common.REQ_DATA();
        sendparam.Data = msg;

        var Json = NSJson.Serialize(sendparam);
        var buffer = Encoding.UTF8.GetBytes(Json);

        var server = string.Format("{0}/ClientLog", instance.GameServerURL);
        var backgroundRequest = (HttpWebRequest)HttpWebRequest.Create(server);
        backgroundRequest.Method = "POST";
        backgroundRequest.ContentType = "application/json; charset=utf-8";
        backgroundRequest.ContentLength = buffer.Length;

        // AsyncObject carries the request and body to the callback, which may run on another
        // thread.
        backgroundRequest.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallback), new AsyncObject() { Request = backgroundRequest, SendData = buffer });
    }
    void GetRequestStreamCallback(IAsyncResult asynchronousResult)
    {
        var asyncObject = asynchronousResult.AsyncState as AsyncObject;
        if (asyncObject == null)
            return;

        var request = asyncObject.Request;

        // EndGetRequestStream completes the call begun in SendServerLog; closing the stream
        // finishes a body whose length matches the ContentLength set there.
        Stream postStream = request.EndGetRequestStream(asynchronousResult);

        // Write to the request stream.
        postStream.Write(asyncObject.SendData, 0, asyncObject.SendData.Length);
        postStream.Close();
    }
    /// <summary>
    /// Expects AsyncState to be the HttpWebRequest itself, unlike GetRequestStreamCallback; it
    /// reads nothing and only closes the response and its streams.
    /// </summary>
    void GetResponseCallback(IAsyncResult asynchronousResult)
    {
        HttpWebRequest request = (HttpWebRequest)asynchronousResult.AsyncState;
        HttpWebResponse webresponse = (HttpWebResponse)request.EndGetResponse(asynchronousResult);

        Stream resStream = webresponse.GetResponseStream();
        StreamReader reader = new StreamReader(resStream);
        resStream.Close();
        reader.Close();
        webresponse.Close();
    }
    #endregion
    /// <summary>
    /// State handed from SendServerLog to GetRequestStreamCallback: the request and the UTF-8 JSON
    /// body to write.
    /// </summary>
    class AsyncObject
    {
        public HttpWebRequest Request;
        public byte[] SendData;
    }
}
