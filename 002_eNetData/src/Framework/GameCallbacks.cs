public delegate void GameCallback_Void();
public delegate void GameCallback_Bool(bool value);
public delegate void GameCallback_Float(float value);
public delegate void GameCallback_String(string value);
public delegate void GameCallback_Result(bool success, string err);
public delegate void GameCallback_CertificationStep(eCertStep step);
public delegate void ErrorCallback(string errorString);

/// <summary>
/// The argument that goes with an eMessage; each message defines its own parameter class.
/// </summary>
public interface IMessageParameter
{
}
