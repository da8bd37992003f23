/*
 * Sends user commands over TCP in real-time PvP and runs them locally otherwise. Do either packs
 * the command id and its arguments as strings into an all-sync arena message and sends it, or
 * calls the matching base handler at once. RecvRpc handles incoming syncs: it maps the method name
 * back to a command id, checks and parses the string arguments, and calls the same base handlers,
 * so both paths end in the same local actions.
 */
using System;
using System.Collections;
using eNetData;

public class UserCommandController_TCP : UserCommandController
{
    /// <summary>
    /// True means the sync was consumed, including when this component is disabled and nothing
    /// runs; false means bad arguments or a command with no case.
    /// </summary>
    public bool RecvRpc(TCP_ARENA_SYNC sync)
    {
        if (this.isActiveAndEnabled == false)
        {
            NSDebug.Log("User Communicator RECV script not enable", LogCat.P2P_NETWORK_TEST);
            return true;
        }

        // add log
        NSDebug.Log("RecvRpc " + sync.MethodName, LogCat.P2P_NETWORK_TEST);

        // Enum.Parse throws for a method name that matches no UserCommandId member.
        UserCommandId cmdID = (UserCommandId)Enum.Parse(typeof(UserCommandId), sync.MethodName);

        switch (cmdID)
        {
        case UserCommandId.TILE_TOUCH:
            {
                int x, y;
                if (!TryGetGridArgs(sync, out x, out y))
                {
                    return false;
                }
                DO_TILE_TOUCH(x, y);
                return true;
            }

        case UserCommandId.TILE_TOUCH_FOR_SKILL_RADIUS:
            {
                int x, y;
                if (!TryGetGridArgs(sync, out x, out y))
                {
                    return false;
                }
                TILE_TOUCH_FOR_SKILL_RADIUS(x, y);
                return true;
            }

        case UserCommandId.BUTTON_SKILL:
            {
                int skillSlotIndex;
                // Skill commands need one integer argument, the skill slot index; a missing or
                // non-numeric value rejects the sync.
                if (sync.Arg == null || sync.Arg.Count < 1 || !int.TryParse(sync.Arg[0], out skillSlotIndex))
                {
                    return false;
                }
                BUTTON_SKILL(skillSlotIndex);
                return true;
            }

        case UserCommandId.BUTTON_CANCEL_TARGET:
            {
                BUTTON_CANCEL_TARGET();
                return true;
            }

        case UserCommandId.BUTTON_END_TURN:
            {
                BUTTON_END_TURN();
                return true;
            }

        case UserCommandId.BUTTON_1_TURN_AUTO:
			{
                BUTTON_1_TURN_AUTO();
                return true;
            }

        case UserCommandId.BUTTON_NORMAL_ATTACK:
            {
                int skillSlotIndex;
                if (sync.Arg == null || sync.Arg.Count < 1 || !int.TryParse(sync.Arg[0], out skillSlotIndex))
                {
                    return false;
                }
                BUTTON_NORMAL_ATTACK(skillSlotIndex);
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Parses two integers and accepts them only inside the map; with five columns, ["3","7"]
    /// passes if column 3 holds at least 8 tiles, while ["5","0"] fails.
    /// </summary>
    private static bool TryGetGridArgs(TCP_ARENA_SYNC sync, out int x, out int y)
    {
        x = 0;
        y = 0;
        if (sync.Arg == null || sync.Arg.Count < 2
            || !int.TryParse(sync.Arg[0], out x) || !int.TryParse(sync.Arg[1], out y))
        {
            return false;
        }

        // The map is read through IList so the bounds check works on its count and on the column
        // count without the handlers indexing out of range.
        IList columns = GameManager.Instance.map;
        if (columns == null || x < 0 || x >= columns.Count)
        {
            return false;
        }

        IList column = columns[x] as IList;
        return column != null && y >= 0 && y < column.Count;
    }

	/// <summary>
	/// Each command has one PvP branch and one local branch; ids with no case here, such as
	/// BUTTON_NORMAL_ATTACK, do nothing.
	/// </summary>
	public override void Do(UserCommandId cmdId, params object[] args)
	{
        GameManager gm = GameManager.Instance;
        
		switch (cmdId)
		{
		case UserCommandId.TILE_TOUCH:
			{
				if (gm._isRealTimePvP)
				{
                    // Arguments are sent as strings in their given order, which RecvRpc reads back
                    // by position, e.g. x at index 0 and y at index 1.
                    TCP_ARENA_SYNC arenaSync = new TCP_ARENA_SYNC();
                    arenaSync.Arg = new System.Collections.Generic.List<string>();
                    arenaSync.SyncType = eSyncType.ALL_SYNC;
                    arenaSync.MethodName = cmdId.ToString();

                    foreach (var arg in args)
                    {
                        arenaSync.Arg.Add(Convert.ToString(arg));
                    }

                    GameServer.Instance.TcpNetWork.SendArenaSync(arenaSync);
				}
				else
				{
					// The local path reads the raw arguments directly, with no bounds check.
					int x = Convert.ToInt32(args[0]);
					int y = Convert.ToInt32(args[1]);
					DO_TILE_TOUCH (x, y);
				}
				break;
			}

		case UserCommandId.TILE_TOUCH_FOR_SKILL_RADIUS:
			{
                if (gm._isRealTimePvP)
                {
                    TCP_ARENA_SYNC arenaSync = new TCP_ARENA_SYNC();
                    arenaSync.Arg = new System.Collections.Generic.List<string>();
                    arenaSync.SyncType = eSyncType.ALL_SYNC;
                    arenaSync.MethodName = cmdId.ToString();

                    foreach (var arg in args)
                    {
                        arenaSync.Arg.Add(Convert.ToString(arg));
                    }

                    GameServer.Instance.TcpNetWork.SendArenaSync(arenaSync);
                }
                else
                {
                    int x = Convert.ToInt32(args[0]);
					int y = Convert.ToInt32(args[1]);
					TILE_TOUCH_FOR_SKILL_RADIUS(x, y);
				}
				break;
			}
		case UserCommandId.BUTTON_SKILL:
			{
				if (gm._isRealTimePvP)
				{
					TCP_ARENA_SYNC arenaSync = new TCP_ARENA_SYNC();
					arenaSync.Arg = new System.Collections.Generic.List<string>();
					arenaSync.SyncType = eSyncType.ALL_SYNC;
					arenaSync.MethodName = cmdId.ToString();

					foreach (var arg in args)
					{
						arenaSync.Arg.Add(Convert.ToString(arg));
					}

					GameServer.Instance.TcpNetWork.SendArenaSync(arenaSync);
				}
				else
				{
					int skillSlotIndex = Convert.ToInt32(args[0]);
					BUTTON_SKILL(skillSlotIndex);
				}
				break;
			}
		case UserCommandId.BUTTON_CANCEL_TARGET:
			{
                if (gm._isRealTimePvP)
                {
                    TCP_ARENA_SYNC arenaSync = new TCP_ARENA_SYNC();
                    arenaSync.Arg = new System.Collections.Generic.List<string>();
                    arenaSync.SyncType = eSyncType.ALL_SYNC;
                    arenaSync.MethodName = cmdId.ToString();

                    foreach (var arg in args)
                    {
                        arenaSync.Arg.Add(Convert.ToString(arg));
                    }

                    GameServer.Instance.TcpNetWork.SendArenaSync(arenaSync);
                }
                else
                {
                    BUTTON_CANCEL_TARGET();
				}
				break;
			}

		case UserCommandId.BUTTON_END_TURN:
			{
                if (gm._isRealTimePvP)
                {
                    TCP_ARENA_SYNC arenaSync = new TCP_ARENA_SYNC();
                    arenaSync.Arg = new System.Collections.Generic.List<string>();
                    arenaSync.SyncType = eSyncType.ALL_SYNC;
                    arenaSync.MethodName = cmdId.ToString();

                    foreach (var arg in args)
                    {
                        arenaSync.Arg.Add(Convert.ToString(arg));
                    }

                    GameServer.Instance.TcpNetWork.SendArenaSync(arenaSync);
                }
                else
                {
                    BUTTON_END_TURN();
				}
				break;
			}

		case UserCommandId.BUTTON_1_TURN_AUTO:
			{
                if (gm._isRealTimePvP)
                {
                    TCP_ARENA_SYNC arenaSync = new TCP_ARENA_SYNC();
                    arenaSync.Arg = new System.Collections.Generic.List<string>();
                    arenaSync.SyncType = eSyncType.ALL_SYNC;
                    arenaSync.MethodName = cmdId.ToString();

                    foreach (var arg in args)
                    {
                        arenaSync.Arg.Add(Convert.ToString(arg));
                    }

                    GameServer.Instance.TcpNetWork.SendArenaSync(arenaSync);
                }
                else
                {
                    BUTTON_1_TURN_AUTO();
				}				
				break;
			}
   	    }
    }
}
