/*
 * Shows a three-star score display only in guild battles and hides it in every other mode; both
 * labels start hidden either way. UpdateScore repaints the stars in two steps. It first sets all
 * three to the _starSp2_Name sprite, then switches the first N to _starSp_Name, and finally writes
 * the percent label.
 */
using UnityEngine;

public class GuildBattleScoreUI : BattleUI_Element
{
    public UISprite _starSp1;
    public UISprite _starSp2;
    public UISprite _starSp3;

    public UILabel _scoreLb;
    public UILabel _percentLb;

    public string _starSp_Name = "045";
    public string _starSp2_Name = "047";

    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        base.Init(battleUI, args);

        gameObject.SetActive(false);

        scBattle battleScene = GameManager.Instance._battleScene;

        if (battleScene._battleSceneInfo._battleMode == BattleMode.GUILD_BATTLE)
        {
            gameObject.SetActive(true);

            ResetStarSprites();

            _percentLb.gameObject.SetActive(false);
            _scoreLb.gameObject.SetActive(false);
        }
        else
        {
            _percentLb.gameObject.SetActive(false);
            _scoreLb.gameObject.SetActive(false);
        }
    }

    void ResetStarSprites()
    {
        _starSp1.spriteName = _starSp2_Name;
        _starSp2.spriteName = _starSp2_Name;
        _starSp3.spriteName = _starSp2_Name;
    }

    /// <summary>
    /// Counts other than 1, 2 or 3 change nothing, so after ResetStarSprites all three stars keep
    /// the _starSp2_Name sprite.
    /// </summary>
    void SetStarSprites(int starCount)
    {
        if (starCount == 1)
        {
            _starSp1.spriteName = _starSp_Name;
        }

        if (starCount == 2)
        {
            _starSp1.spriteName = _starSp_Name;
            _starSp2.spriteName = _starSp_Name;
        }

        if (starCount == 3)
        {
            _starSp1.spriteName = _starSp_Name;
            _starSp2.spriteName = _starSp_Name;
            _starSp3.spriteName = _starSp_Name;
        }
    }

    public void UpdateScore(float percent, int starCount)
    {
        // SetStarSprites only ever switches stars to _starSp_Name. Without this reset, a lower
        // count following a higher one would keep the earlier stars.
        ResetStarSprites();
        SetStarSprites(starCount);

        // The int cast truncates, so 87.9 shows as "87%".
        _percentLb.text = string.Format("{0}%", (int)percent);
    }

    void UpdateTurnLb()
    {
    }

    public override void OnTurnEnter()
    {
    }
}
