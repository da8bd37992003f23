/// <summary>
/// Serializable record naming a background sound file and its volume multiplier.
/// </summary>
[System.Serializable]
public class BGM_Info {
    public string _id;
    public string _soundFilename;
	public float _volRatio = 1f;
}
