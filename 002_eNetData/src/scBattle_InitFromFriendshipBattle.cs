
/// <summary>
/// Finishes initialization immediately through OnBattleSceneInitEnd and inherits every other setup
/// step.
/// </summary>
public class scBattle_InitFromFriendshipBattle :	scBattle_Initialization
{
	public override void Do() {
		_battleScene.OnBattleSceneInitEnd();
	}
}
