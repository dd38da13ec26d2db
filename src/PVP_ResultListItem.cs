/*
 * Fills one row of a match history list, either from a Global_BattleRecord or from the same fields
 * passed one by one, and both SetData overloads apply the same rules for rank icon, game kind and
 * score text. The row keeps the game id and hole count so its buttons can ask PVP_MainGlobal to
 * claim the reward or show the result.
 */
using UnityEngine;

public class PVP_ResultListItem : MonoBehaviour
{
    public UILabel text_order;
    public UISprite sprite_Grade;
    public UILabel text_GameKind;
    public UILabel text_GameScore;
    public GameObject rewardButton;

    private readonly string[]  strSpriteNameRanks = new string[]{"icon_rank_01", "icon_rank_02", "icon_rank_03", "icon_rank_04"};
    private readonly string    strSpriteDisable   = "bt_04";

    public PVP_MainGlobal pvpMain;

    /// <summary>
    /// Set by either SetData overload; the reward button sends it as a string.
    /// </summary>
    public long gameId;
    int holeCount;

    void OnDestroy()
    {
        pvpMain = null;
    }

    public void SetData(Shared.Global_BattleRecord record)
    {
        // Any nonzero battleResult counts as a give-up, and the score then shows dashes in place
        // of shots and points.
        bool giveUp = record.battleResult == 0 ? false : true;

        text_order.text = string.Format("{0} ROUND", record.order);

        // Ranks 1 to 4 map to the four icons at index rank minus 1, and ranks above 4 use the
        // first icon.
        if(record.gameRank <= 4)
            sprite_Grade.spriteName = strSpriteNameRanks[record.gameRank - 1];
        else
            sprite_Grade.spriteName = strSpriteNameRanks[0];

        // gameType 1 shows a localized hole-count title; any other type shows the friendly label
        // in yellow color markup.
        if(record.gameType == 1)
            text_GameKind.text = string.Format(Localization.Get("SCOREBOARD_TITLE_HOLE"), record.holeCnt);
        else
            text_GameKind.text = string.Format("[FFFF00]{0}", Localization.Get("PVP_MAIN_FRIENDLY"));

        if(giveUp)
            text_GameScore.text = "[FFFF00]- [FFFFFF]/ -";
        else
            text_GameScore.text = string.Format("[FFFF00]{0}S [FFFFFF]/ {1}P", record.totalShotCnt, record.totalScore); 

        gameId = record.seqGameID;
        holeCount = record.holeCnt;
        rewardButton.SetActive(record.takeEnable);
    }

    public void SetData(int order, long gameId, byte gameType, byte holeCnt, byte gameRank, int point, byte shotCnt, 
                        bool takeEnable, System.DateTime finishDT, bool isGiveUp = false)
    {
        text_order.text = string.Format("{0} ROUND", order);

        if(gameRank <= 4)
            sprite_Grade.spriteName = strSpriteNameRanks[gameRank - 1];
        else
            sprite_Grade.spriteName = strSpriteNameRanks[0];

        if(gameType == 1)
            text_GameKind.text = string.Format(Localization.Get("SCOREBOARD_TITLE_HOLE"), holeCnt);
        else
            text_GameKind.text = string.Format("[FFFF00]{0}", Localization.Get("PVP_MAIN_FRIENDLY"));

        if(isGiveUp)
            text_GameScore.text = "[FFFF00]- [FFFFFF]/ -";
        else
            text_GameScore.text = string.Format("[FFFF00]{0}S [FFFFFF]/ {1}P", shotCnt, point); 


        this.gameId = gameId;
        holeCount = holeCnt;
        rewardButton.SetActive(takeEnable);
    }

    public void OnButton_Reward()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        if(PVP_MainGlobal.instance != null)
        {
            // The button is hidden only through the callback handed to GetPVPReward.
            PVP_MainGlobal.instance.GetPVPReward(gameId.ToString(), () => rewardButton.SetActive(false));
        }
    }

    public void OnButton_ShowResult()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        if(PVP_MainGlobal.instance != null)
        {
            PVP_MainGlobal.instance.ShowPVPResult(gameId, holeCount);
        }
    }
}
