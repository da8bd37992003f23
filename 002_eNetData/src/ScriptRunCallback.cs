/*
 * Callback taking an effect type, an int value and any number of extra objects.
 */
using UnityEngine;

public delegate void ScriptRunCallback(SkillEffectType effectType, int effectValue, params object[] paramList);
