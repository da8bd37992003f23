public enum eUnitType
{
	/// <summary>
	/// NONE = 0 puts FIRE at 1 here, whereas eHeroAttribute has FIRE = 0. Converting between the
	/// two needs an offset of one.
	/// </summary>
	NONE = 0,
	
	FIRE ,//불
	WATER,//물
	NATURE , //자연
	DARK , //암흑
	LIGHT , //라이트
}
