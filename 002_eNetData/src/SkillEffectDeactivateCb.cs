/*
 * Callback receiving only the SkillEffect instance, without its type or value.
 */
using UnityEngine;

public delegate void SkillEffectDeactivateCb(SkillEffect se);
