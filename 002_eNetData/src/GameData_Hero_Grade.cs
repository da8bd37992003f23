using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 영웅의 grade에 따른 정보를 제공함!
/// </summary>
[Serializable]
public class Hero_GradeInfo
{
	/// <summary>
	/// 영웅의 grade type index
	/// </summary>
	public int index;

	/// <summary>
	/// 영웅 등급
	/// </summary>
	public int grade;

	/// <summary>
	/// 요구재화 수량?
	/// </summary>
	public int piece_value;

	/// <summary>
	/// 해당 등급에서 아이템 슬롯 position을 하나 더 해금해줌.
	/// <para>각 영웅 마다 해당 등급에서 주는 slot position이 다를 수 있음.</para>
	/// </summary>
	public int itemslot_learn;

	/// <summary>
	/// 등급 up 확률
	/// </summary>
	public int grade_up_chance;

	public int grade_up_chance_add;

	public string grade_up_description;
}

/// <summary>
/// 해당 게임 중 사용하는 설정값 모음
/// </summary>
public class GameData_Hero_Grade : GameData {

	/// <summary>
	/// 영웅의 grade에 따른 정보를 제공
	/// </summary>
	public Hero_GradeInfo[]    _dataList;

	/// <summary>
	/// index : 영웅의 번호 . grade
	/// </summary>
	/// <returns>
	/// 해당 grade 값에 따른 hero_grade info 객체
	///	</returns>
	/// <param name="index">Index.</param>
	public Hero_GradeInfo GetData(int index, int grade)
	{
		if(_dataList != null)
		{
			for(int i=0; i<_dataList.Length; ++i)
			{
				Hero_GradeInfo info = _dataList[i];
				// Both the grade type index and the grade must match; the first such row wins.
				if(info != null&&(info.index == index)&&(info.grade == grade))
				{
					return info;
				}
			}
		}
		return null;
	}

	/// <summary>
	///  index : 영웅의 종류 .grade : 현재 등급
	/// </summary>
	/// <returns>
	///	해당 grade에서의 영웅 진화가 필요한 영혼석 개수
	///	</returns> 
	/// <param name="gradeType">Grade type.</param>
	/// <param name="grade">Grade.</param>
	public int GetRequiredSoulStone(int gradeType, int grade)
	{

		Hero_GradeInfo data = GetData(gradeType, grade);

		if(data != null)
		{
			return data.piece_value;
		}
		return 0;
	}
	/// <summary>
	/// index : 영웅의 종류 .grade : 현재 등급
	/// </summary>
	/// <returns>
	///	grade 바뀌면 사용 가능한 아이템 슬롯 개수
	///	</returns>
	/// <param name="index">Index.</param>
	/// <param name="grade">Grade.</param>
	public int GetItemSlotCount(int index,int grade)
	{
		Hero_GradeInfo data = GetData(index, grade);
		if(data != null)
		{
			return data.itemslot_learn;
		}
		return 0;
	}

	public int GetMaxGrade(int index)
	{
		// Highest grade listed for this index; 0 when the index has no rows.
		int maxGrade = _dataList.Where(data=>data.index == index).OrderByDescending(data=>data.grade).Select(data=>data.grade).FirstOrDefault();
		return maxGrade;
	}
	
	public int GetFirstGrade(int index)
	{
		// Lowest grade listed for this index; 0 when the index has no rows, so an index with no
		// rows looks the same as a grade 0 row.
		int FirstGrade = _dataList.Where(data=>data.index == index).OrderBy(data=>data.grade).Select(data=>data.grade).FirstOrDefault();

		return FirstGrade;
	}

	/// <summary>
	/// Gets the next grade. index를 기준으로 인접한 grade값 접근
	/// </summary>
	/// <returns>The next grade.</returns>
	/// <param name="index">Index.</param>
	/// <param name="grade">Grade.</param>
	public int GetNextGrade(int index,int grade)
	{
		// Smallest grade above the current one; for grades 1, 3, 5 and grade 3 the result is 5,
		// and past the top the result is 0.
		Hero_GradeInfo info = _dataList.Where(data => data.index == index).OrderBy(data => data.grade).FirstOrDefault(X => X.grade > grade);

		if(info == null)
			return 0;


		return info.grade;
	}
	
}
