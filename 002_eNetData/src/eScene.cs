public enum eScene
{
	/// <summary>
	/// None = 0, then Intro = 1 through Conquest = 5.
	/// </summary>
	None = 0,

	Intro,              // 인트로
	Loading,            // 로딩

	Territory,          // 영토
	Battle,             // 전투
	Conquest,           // 정벌

	/// <summary>
	/// MAX = 6 is one past the last scene and acts as a count, not a real scene.
	/// </summary>
	MAX,
}
