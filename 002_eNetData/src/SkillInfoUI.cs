/*
 * Holds inspector references for a skill's name, type, description, icon and status.
 */
using UnityEngine;

public class SkillInfoUI : MonoBehaviour
{
	public UILabel _skillNameLb;
	public UILabel _skillTypeLb;
	public UILabel _skillDescLb;
	public UISprite _skillIconSp;
	public UILabel _blindTextLb;
	public SkillStatusIcon    _skillStatusIcon;
}
