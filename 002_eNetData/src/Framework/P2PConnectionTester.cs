using UnityEngine;

/// <summary>
/// Finds how this machine can be reached for a hosted match (public address, NAT kind). Test
/// starts the engine's connection test; Update asks for its result every frame until it is
/// determined, and then _doneTesting is set.
/// </summary>
public class P2PConnectionTester : MonoBehaviour
{
	public ConnectionTesterStatus connectionTestResult = ConnectionTesterStatus.Undetermined;
	public bool _doneTesting = false;

	private bool _testing = false;

	public void Test()
	{
		_doneTesting = false;
		_testing = true;
		connectionTestResult = Network.TestConnection(true);
	}

	void Update()
	{
		if (!_testing)
		{
			return;
		}

		connectionTestResult = Network.TestConnection();
		if (connectionTestResult != ConnectionTesterStatus.Undetermined)
		{
			NSDebug.Log("Connection test: " + connectionTestResult, LogCat.P2P_NETWORK_TEST);
			_testing = false;
			_doneTesting = true;
		}
	}
}
