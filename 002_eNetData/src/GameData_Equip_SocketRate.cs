/*
 * Maps a socket count to its rate.
 */
using System;

[Serializable]
public class Equip_SocketRateInfo
{
	public int socket;
	public int socket_rate;
}

public class GameData_Equip_SocketRate : GameData
{
	public Equip_SocketRateInfo[] _dataList;

    public int GetSocketRate(int socketCount)
    {
		if(_dataList != null)
		{
			for(int cnt = 0; cnt < _dataList.Length; ++cnt)
			{
				// The first row with that socket count gives its rate. No match, or a null table,
				// gives 0.
				if(_dataList[cnt].socket == socketCount)
				{
					return _dataList[cnt].socket_rate;
				}
			}
		}

        return 0;
    }
}
