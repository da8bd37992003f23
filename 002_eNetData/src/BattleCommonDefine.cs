using UnityEngine;

public class BattleCommonDefine
{
	/// <summary>
	/// Defence, avoid and critical each use a pair of tuning constants plus a cap; DefenceMax 0.75
	/// caps a fraction, while the other two caps are on a 3500 scale.
	/// </summary>
	public const float DefenceValue1 = 220f;
	public const float DefenceValue2 = 0.3f;
	public const float DefenceMax = 0.75f;
	public const float avoidValue1 = 50f;
	public const float avoidValue2 = 1000f;
	public const float avoidMax = 3500f;
	public const float criticalValue1 = 75f;
	public const float criticalValue2 = 1000f;
	public const float criticalMax = 3500f;

	/// <summary>
	/// Mutable statics shared by the whole battle; they keep their values between battles unless
	/// something resets them.
	/// </summary>
	public static float criticalRate;
	public static float avoidRate;
	public static bool isSkillAttack;

	public static float MIN_DISTANCE = 1.5f;
	public static float UNIT_MEMBER_ANIM_INTERVAL = 0.1f;
	public static float TILEMAP_POS_RATIO = 0.04165138f;
	/// <summary>
	/// 8 / 3 rounded to 2.6667, so converting grid units to positions gives a small rounding error
	/// over long distances.
	/// </summary>
	public static float TILE_GRID_TO_POS_RATIO = 2.6667f; // 8 / 3
	/// <summary>
	/// 0.05 s is one frame at 20 FPS.
	/// </summary>
	public static float ALLOWED_DELTA_TIME = 0.05f; // 20 FPS (1/20)

	public static int SKILL_SLOT_Minus1 = -1;
	public static int SKILL_SLOT_0 = 0;
	public static int SKILL_SLOT_1 = 1;
	public static int SKILL_SLOT_2 = 2;
	public static int SKILL_SLOT_3 = 3;
	public static int SKILL_SLOT_4 = 4;
	public static int SKILL_SLOT_5 = 5;

	public static int INDEX_GLOBAL_BASE_UNIT = 100;

	public static int HERO_SLOT_COUNT = 6;

	public static float COSINE_45 = 0.707106f; // cos(0.785) radian = 45 degree

	public static float DEFAULT_MAP_SIZE = 16f;

	public static float DIALOGUE_SPEED = 3f; // 한단계의 변경에 필요한 시간(초). 10글자/초 정도.

	public static float UNIT_SCALE = 0.75f; // Z축 법선이 이동시 배의 모양을 많이 표현하기에 0.75로 고정.

	public static float COOP_ATTACK_MAX_DURATION = 5f;

	public static float ABNORMAL_ATTACK_WAIT_TIME = 5f;
	/// <summary>
	/// 5 × 2 + 2 = 12 seconds.
	/// </summary>
	public static float ABNORMAL_ATTACK_WAIT_TIME_WORST_CASE = ABNORMAL_ATTACK_WAIT_TIME * 2f + 2f; // 최악의 경우 대기시간

	/// <summary>
	/// 300 seconds is 5 minutes.
	/// </summary>
	public static float OPPONENT_WAIT_MAX_TIME = 300f; // 5분.
	public static float OPPONENT_NO_RESPONSE_RECOGNITION_TIME = 5f; // 5초.

	public static float OPPONENT_RECONNECTION_MAX_TIME = 60f; // 60초
	public static int	RECONNECTION_COUNT_ALLOWABLE = 4; 
	public static float RECONNECTION_EFFECTIVE_TIME = 3f; // 3초 이내로 재접속 연결에 성공하면 횟수 차감 없음.

	/// <summary>
	/// Error codes 100 to 104 are sent as their decimal strings, as the trailing comments show.
	/// </summary>
	public static int PVP_CONNECTION_ERROR_ARENA_CLOSE = 100;                        // 전투 종료가 아닌데 비정상적인 사유로 Arena_Close가 2회이상 전송되었다. "100"
	public static int PVP_CONNECTION_ERROR_CONNECT_FAIL = 101;                       // 서버 - 클라1 or 서버 - 클라2 간에 재접속이 실패함 "101"
	public static int PVP_CONNECTION_ERROR_OPPONENT_DISCONNECT = 102;                // 내애 상대가 게임 종료를 눌렀다 귀환하지 않고 종료한 경우. 이 경우 리시버가 TCP에 ARENA_LOAD 이벤트를 알린다 "102" (개인정보는 유효하므로 클라에서도인식 가능)
	public static int PVP_CONNECTION_ERROR_TCP_CONNECTION_LOST = 103;                // 게스트 또는 호스트 클라이언트 간 TCP 통신이 일정시간이상 연결이 끊김 "103"--> 홈으로 강제 퇴장후 Toast 메시지 팝업 예정
	public static int PVP_CONNECTION_ERROR_EXCEED_OPPONENT_RECONNECTION_MAX_TIME = 104; // 상대가 60초 이상 접속을 못하는 경우
}
