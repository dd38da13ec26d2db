/*
 * One row of a friendly-match streak list. SetData fills the win count, game index, ordinal
 * ranking and outcome text, and picks the background sprite and outcome label gradient for WIN,
 * HOLD or LOSE. A loss that is not linked to the streak records its index on
 * PVP_FriendlyMatch.instance, and FailedProductionStart later shows the link effect that OnEnable
 * hides.
 */
using UnityEngine;

public class PVP_MatchStreakItem : MonoBehaviour {
    public GameObject winIconObj;
    public GameObject linkEffectObj;
    public UISprite sprite_ItemBG;
    public UISprite sprite_LinkIcon;
    public UILabel label_WinCount;
    public UILabel label_GameCount;
    public UILabel label_Ranking;
    public UILabel label_Outcome;

    private int itemIndex = -1;

    /// <summary>
    /// Entries 0, 1 and 2 serve WIN, HOLD and LOSE; SetData never reads entry 3.
    /// </summary>
    private readonly Color[] itemColorTop = new Color[] {
        new Color(150 / 255f, 239 / 255f, 22 / 255f, 1),
        new Color(232 / 255f, 249 / 255f, 185 / 255f, 1),
        new Color(255 / 255f, 66 / 255f, 0 / 255f, 1),
        new Color(255 / 255f, 284 / 255f, 115 / 255f, 1)
    };

    private readonly Color[] itemColorBottom = new Color[] {
        new Color(123 / 255f, 217 / 255f, 1 / 255f, 1f),
        new Color(206 / 255f, 241 / 255f, 108 / 255f, 1f),
        new Color(215 / 255f, 16 / 255f, 14 / 255f, 1f),
        new Color(255 / 255f, 214 / 255f, 11 / 255f, 1f)
    };

    /// <summary>
    /// Stroke 0 is used for WIN and stroke 1 for both HOLD and LOSE.
    /// </summary>
    private readonly Color[] itemColorStroke = new Color[] {
        new Color(48 / 255f, 59 / 255f, 59 / 255f, 1),
        new Color(45 / 255f, 56 / 255f, 56 / 255f, 1)
    };

    void OnEnable() {
        linkEffectObj.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// When isWinCheck is false the win label keeps its old text; only its icon object is hidden.
    /// </summary>
    public void SetData(int index, bool isWinCheck, eMatchOutcome matchOutcome, int winCount, int gameCount, int ranking, bool streakCheck) {
        itemIndex = index;

        if(isWinCheck) {
            winIconObj.SetActive(true);
            label_WinCount.text = winCount.ToString();
        } else {
            winIconObj.SetActive(false);
        }

        // An outcome outside these three cases leaves the previous sprite and colors in place.
        switch(matchOutcome) {
            case eMatchOutcome.WIN:
                sprite_ItemBG.spriteName = "fm_03";

                label_Outcome.gradientTop = itemColorTop[0];
                label_Outcome.gradientBottom = itemColorBottom[0];
                label_Outcome.effectColor = itemColorStroke[0];
                break;
            case eMatchOutcome.HOLD:
                sprite_ItemBG.spriteName = "fm_04";

                label_Outcome.gradientTop = itemColorTop[1];
                label_Outcome.gradientBottom = itemColorBottom[1];

                label_Outcome.effectColor = itemColorStroke[1];
                break;
            case eMatchOutcome.LOSE:
                sprite_ItemBG.spriteName = "fm_05";

                label_Outcome.gradientTop = itemColorTop[2];
                label_Outcome.gradientBottom = itemColorBottom[2];

                label_Outcome.effectColor = itemColorStroke[1];
                break;
        }

        label_GameCount.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_STREAK_GAME_INDEX"), gameCount);
        label_Ranking.text = NSUtils.AddOrdinal(ranking, false);
        // The outcome label shows the enum name, such as "WIN".
        label_Outcome.text = matchOutcome.ToString();

        if(streakCheck) {
            sprite_LinkIcon.enabled = true;
        } else {
            sprite_LinkIcon.enabled = false;
            // When several unlinked loss rows are set, the last one set decides
            // failedProductionIndex.
            if(matchOutcome == eMatchOutcome.LOSE && PVP_FriendlyMatch.instance != null) {
                PVP_FriendlyMatch.instance.failedProductionIndex = index;
            }
        }
    }

    /// <summary>
    /// Shows the link effect; OnEnable hides it again the next time the row is enabled.
    /// </summary>
    public void FailedProductionStart() {
        if(linkEffectObj != null) {
            linkEffectObj.SetActive(true);
        }
    }
}
