/// <summary>
/// Callback that receives the HeroSlotImage_Long instance it was raised for.
/// </summary>
public delegate void HeroSlotImage_Long_ClickCallback(HeroSlotImage_Long slot);
