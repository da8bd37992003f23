/*
 * Animates one food slider per side as current food divided by that side's total food. Init
 * records each side's current food as the start value and launches one UpdateFood coroutine per
 * side. Each run eases its slider from the stored start value to the food read when the run began,
 * then stores that food as the start value for the next run.
 */
using System.Collections;
using UnityEngine;

public class FoodGaugeUI : BattleUI_Element
{
    public UISlider _userSlider;
    public UISlider _enemySlider;
    private int _prevFoodCount_User;
    private int _prevFoodCount_Enemy;

    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        base.Init(battleUI, args);

        _prevFoodCount_User = _gameMgr._battleInfo._player1Info._food;
        _prevFoodCount_Enemy = _gameMgr._battleInfo._player2Info._food;

        StartCoroutine(UpdateFood());
        StartCoroutine(UpdateFood(true));
    }

    public override void OnTurnEnter()
    {
        base.OnTurnEnter();
    }

    public IEnumerator UpdateFood(bool isEnemy = false)
    {
        int currFood = isEnemy == false ? _gameMgr._battleInfo._player1Info._food : _gameMgr._battleInfo._player2Info._food;
        int totalFood = isEnemy == false ? _gameMgr._battleInfo._player1Info._totalfood : _gameMgr._battleInfo._player2Info._totalfood;

        float lerp = 0f;

        float foodStartValue = isEnemy == false ? (float)_prevFoodCount_User : (float)_prevFoodCount_Enemy;

        UISlider slider = isEnemy == false ? _userSlider : _enemySlider;

        // A total of zero or less skips the animation and leaves the slider as it was, so the
        // division below never sees zero.
        while (totalFood > 0)
        {
            // Reaching 1 takes about 0.2 seconds. Mathf.Lerp clamps its factor, so the last frame
            // lands exactly on currFood. For example, going from 2 to 6 food out of 10 moves the
            // slider from 0.2 to 0.6.
            lerp += Time.deltaTime * 5f;

            slider.value = Mathf.Lerp(foodStartValue, currFood, lerp) / (float)totalFood;

            if (lerp >= 1f)
                break;

            yield return null;
        }

        if(isEnemy == false)
        _prevFoodCount_User = currFood;

        else
        _prevFoodCount_Enemy = currFood;
    }
}
