/// <summary>
/// Parameterless callback signature through which no matching data is passed back.
/// </summary>
public delegate void MatchingStateCommonCb();
