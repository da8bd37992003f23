/*
 * Message parameter that carries a list of SkillInfo buff entries.
 */
using UnityEngine;

public class SetBuffMessageParam : IMessageParameter
{
	public System.Collections.Generic.List<SkillInfo> buffList;
}
