/// <summary>
/// Callback that receives the HeroSlotImage_Big instance it was raised for.
/// </summary>
public delegate void HeroSlotImage_Big_ClickCallback(HeroSlotImage_Big slot);
