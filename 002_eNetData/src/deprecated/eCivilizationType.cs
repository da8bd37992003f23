/*
 * Civilizations numbered 1 to 3 after None; Max is 4.
 */
namespace deprecated
{
    public enum eCivilizationType
    {
        None = 0,

        Asia,       // ← [스프라이트]
        Europe,     // → [스프라이트] 
        MiddleEast, // ← [스프라이트]

        Max
    }
}
