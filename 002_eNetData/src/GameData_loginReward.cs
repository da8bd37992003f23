/*
 * Login reward rows, each with two reward slots of type, index, value and probability, and a
 * lookup by step.
 */
using System;


[Serializable]
public class LoginRewardsInfo{
	public int 	step	;
	public int 	reward_count;
	public int 	reward_type1				;
	public int 	reward_index1				;
	public int 	reward_value1				;
	public int 	reward_probability1			;
	public int 	reward_type2				;
	public int 	reward_index2				;
	public int 	reward_value2				;
	public int 	reward_probability2			;
	public string 	time					;
	public string 	name					;
	public string 	description				;
	public string 	icon					;
	public string 	icon2					;
}

public class GameData_LoginRewards : GameData
{
	public LoginRewardsInfo[] _dataList;

    /// <summary>
    /// 보상 step의 데이터 정보 가져오기
    /// </summary>
    /// <param name="step"> 보상 step</param>
    /// <returns>보상 정보</returns>
    public LoginRewardsInfo GetData(int step)
    {
        if (_dataList != null)
        {
            // Linear scan in array order that skips null entries. The first row with that step
            // wins, and null comes back when none match or the list is null.
            for (int i = 0; i < _dataList.Length; i++)
            {
                LoginRewardsInfo info = _dataList[i];

                if (info != null &&
                    info.step == step)
                {
                    return info; 
                }
            }
        }

        return null;
    }
}
