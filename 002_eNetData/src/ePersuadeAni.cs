/// <summary>
/// Persuade animation states: None at 0, then PersuadeNow through CardClose.
/// </summary>
public enum ePersuadeAni
{
    None,

    PersuadeNow,
    PersuadeSuccess,
    PersuadeFail,

    CardClose,
}
