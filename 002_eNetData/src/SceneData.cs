/// <summary>
/// Base for data passed between scenes, tagged with an eSceneDataType that defaults to None.
/// </summary>
public abstract class SceneData
{
    private eSceneDataType m_type;

    public SceneData()
    {
        m_type = eSceneDataType.None;
    }

    public SceneData(eSceneDataType type)
    {
        m_type = type;
    }

    public eSceneDataType DataType
    {
        get { return m_type; }
    }
}
