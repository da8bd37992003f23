using UnityEngine;

/*
 * class BattleFacade
 * 배틀씬의 모든 핸들러를 가짐. 
 * 즉 BattleFacade 에서 배틀에 필요한 오브젝트를 찾을 수 있어야함.
 * BattleFacade 가 각 매니져들의 컨테이너들의 역활을 수행
 */
public class BattleFacade : MonoBehaviour
{
	#region Public Method
	/// <summary>
	/// Looked up lazily: first from GameManager's _facade, then by a scene search. A failed lookup
	/// is logged and returns null, and the next call tries again.
	/// </summary>
	public static BattleFacade Inst
	{
		get
		{
			if (null == _instance)
			{
				if (null != GameManager.Instance)
				{ _instance = GameManager.Instance._facade; }
				else
				{ _instance = FindObjectOfType(typeof(BattleFacade)) as BattleFacade; }

				if (null == _instance)
				{ NSDebug.DebugLog("Fail to get BattleFacade Instance"); }
			}
			return _instance;
		}
	}

	/// <summary>
	/// This static is never cleared here, so after the battle scene unloads it can point at a
	/// destroyed object.
	/// </summary>
	[HideInInspector] public static BattleFacade _instance;
	#endregion

	#region Public member

	/// <summary>
	/// The managers below are public fields set in the Inspector; the facade only holds them so
	/// battle code can reach each one through Inst.
	/// </summary>
	public EffectManager _EffectManager;

	public FxManager _FxManager;

	public BattleSceneEnvironment _BattleSceneEnvironment;
	
	public ShadowManager _ShadowManager;

	public BattleDebugSetting _BattleDebugSetting;

	public BattleParam _BattleParam;

	public BattleRecord _BattleRecord;

	public TurnManager _TurnManager;
	
	public BattleInputManager _BattleInputManager; // 전투씬에서 모든 입력을 받는 곳

	public BattleObjectSelector _BattleObjectSelector; // BattleInputManager의 event input 입력을 받아 해당 편에 해당하는 유닛을 선택해줌

	public BattleObjectSelector_InstantBuff _BattleObjectSelector_InstantBuff;
	
	public DropPlaceSelector _DropPlaceSelector; // battleUI쪽에서 유닛 드래그 효과에 맞춰 땅바닥을 선택해준다, 유닛 선택<->배치에 쓰인다.

	public BattleStateManager _BattleStateManager; // 배틀씬의 모든 state 가 위치해있음. state 는 결국은 전투씬 input을 받아 그것을 state에 state변환 input으로 전달해 state 를 변환하는 역활만 수행 구현은 BattleFacade 에서 하도록함.

	public MapItemManager _MapItemManager; // 배틀씬에 배치된 맵 아이템들을 관리한다.

	public BattleMapLoader _BattleMapLoader; // 배틀씬에 지형 로딩을 담당한다.

	public MapObjectManager _MapObjectManager; // 맵 오브젝트 툴박스(인스턴스화 될 맵 오브젝트 프리팹들이 모어져 있음)

	public SinglePlayDebugSetting _SinglePlayDebugSetting; // 싱글플레이(튜토리얼)에 사용되는 데이터

	public SinglePlayScriptManager _SinglePlayScriptManager; // 스크립트에 의한 scripting 이 필요하다.

	public SkillScriptManager _SkillScriptManager; // 배틀에 사용되며 사용자 이미지와 함께 발동되는 스킬을 컨트롤 한다.

	public BattleStatManager _BattleStatManager; // 배틀씬에 유닛 등장 순서를 매긴다.

	public BattleUI _BattleUI; // 배틀 동작 명령 및 관전을 위해 필요한 UI 담겨있음

	public BattleShowUI _BattleShowUI; // Battle Picture에 각 유닛들을 표시하기 위해 Image + Text들을 제어한다.

	public TileManager _TileManager; // 배틀맵이 적용될 타일들 

	public UserCommandController _UserCommandController; // 사용자가 명령이 큐잉되는 곳

	public P2PNetworkCommunicator _P2PNetworkCommunicator; // 호스트와 게스트간의 명령을 주고 받는데 사용된다.
	#endregion
}
