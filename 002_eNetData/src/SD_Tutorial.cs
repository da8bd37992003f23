/// <summary>
/// Scene data types for tutorial start, completion and cancellation and for game start. Each passes
/// its own eSceneDataType to the base constructor, and only the completion type carries a battle
/// result.
/// </summary>
public class SD_TutorialStart : SceneData
{
    public SD_TutorialStart()
        : base(eSceneDataType.TutorialStart)
    {
    }
}

public class SD_TutorialCompleted : SceneData
{
    public BattleResultInfo resultInfo;

    public SD_TutorialCompleted()
        : base(eSceneDataType.TutorialCompleted)
    {
    }
}

public class SD_TutorialCanceled : SceneData
{
    public SD_TutorialCanceled()
        : base(eSceneDataType.TutorialCanceled)
    {
    }
}

public class SD_GameStart : SceneData
{
    public SD_GameStart()
        : base(eSceneDataType.GameStart)
    {
    }
}
