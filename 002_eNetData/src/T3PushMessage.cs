using UnityEngine;

public class T3PushMessage 
{
	string[] SENDER_IDS = new string[]{
								// 프로젝트 번호 。
								"YOUR_GCM_SENDER_ID"
							};

	public void Init()
	{
		#if UNITY_ANDROID
        GCM.Initialize();
        if(!GCM.IsRegistered())
        {
            GCM.Register(SENDER_IDS);
        }
		#endif
	}

	public string Register()
	{
        if(!GCM.IsRegistered())
        {
            GCM.Register(SENDER_IDS);
        }
		return GCM.GetRegistrationId();
	}

	public void UnRegister()
	{
		#if UNITY_ANDROID
		GCM.Unregister();
		#endif
	}
	
	public string GetID()
	{
		return GCM.GetRegistrationId();
	}
}
