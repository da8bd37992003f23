/// <summary>
/// Callback receiving the SkillEffect together with its effect type and int value.
/// </summary>
public delegate void SkillEffectAtivateCb(SkillEffect se, SkillEffectType effectType, int effectValue);
