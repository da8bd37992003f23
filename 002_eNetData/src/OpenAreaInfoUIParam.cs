/// <summary>
/// Message parameter that carries a single area id.
/// </summary>
public class OpenAreaInfoUIParam : IMessageParameter
{
	public int _areaId;
	
	public OpenAreaInfoUIParam()
	{
	}
	
	public int areaId {
		get { return _areaId; }
		set { _areaId = value; }
	}
}
