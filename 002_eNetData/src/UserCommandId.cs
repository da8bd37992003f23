/// <summary>
/// Player input commands numbered 0 to 6, with TILE_TOUCH as default.
/// </summary>
public enum UserCommandId
{
	TILE_TOUCH = 0,
	TILE_TOUCH_FOR_SKILL_RADIUS = 1,
	BUTTON_SKILL = 2,
	BUTTON_CANCEL_TARGET = 3,
	BUTTON_END_TURN = 4,
    BUTTON_1_TURN_AUTO = 5,
	BUTTON_NORMAL_ATTACK = 6,
}
