/*
 * Shows one player's row in a PVP ranking list and plays its entry animation. The row is hidden in
 * Awake. SetData fills in rank, grade, name, prize, colors, backgrounds and flag, then shows the
 * row; activating it from hidden runs OnEnable, which hides the effect objects again.
 * ProductionStart then runs a coroutine that plays each slot's scale tween in turn and reveals the
 * matching effect. When the row was flagged as the local player's, it ends with the highlight
 * effect. SetData must run before ProductionStart because the coroutine reads the isMe flag that
 * SetData stores.
 */
using UnityEngine;
using System.Collections;
using Shared;

public class InGameUI_PVPUserRank : MonoBehaviour
{
    public UILabel text_Rank;
    public UISprite sprite_Rank;
    public UISprite sprite_Grade;
    public UISprite sprite_GradeLevel;
    public UISprite sprite_Country;
    public UILabel text_UserName;
    public UILabel text_Prize;
    public GameObject myRankingEF_Obj;

    public UISprite[] sprite_BGs;
    public GameObject[] scaleObjs;
    public GameObject[] objEffects;

    /// <summary>
    /// Written by SetData and read at the end of _ProductionStart to decide whether the highlight
    /// effect appears.
    /// </summary>
    bool isMe = false;

    /// <summary>
    /// Background names. Entry 0 is used by the other cells of another player's row. Entry 1 is the
    /// first cell of another player's row and the middle cells of the player's own row. Entry 2 is
    /// cells 0 and 3 of the player's own row.
    /// </summary>
    readonly string[] itemSpriteNames = { "box_30", "box_35", "box_36" };

    readonly string[] countrySpriteNames = {
        "flag_korea",
        "flag_canada",
        "flag_china",
        "flag_france",
        "flag_japan",
        "flag_uk",
        "flag_usa" };

    /// <summary>
    /// The row stays invisible until SetData turns it on.
    /// </summary>
    void Awake()
    {
        gameObject.SetActive(false);
        isMe = false;
    }

    /// <summary>
    /// Runs each time the row goes from inactive to active, including SetData's final
    /// SetActive(true). Each fill therefore starts with every effect hidden until ProductionStart
    /// reveals them.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < objEffects.Length; i++)
        {
            objEffects[i].SetActive(false);
        }

        if (myRankingEF_Obj != null)
            myRankingEF_Obj.SetActive(false);
    }

    void Update()
    {

    }

    public void SetData(int rank, int prizeMoney, string countryCode, string userName, bool isMe = false)
    {
        this.isMe = isMe;

        // Ranks 1 to 4 use an icon at index rank - 1, so rank 3 uses entry 2. Any other rank uses
        // the text label, which shows "-" for zero or negative ranks.
        if (rank > 0 && rank <= 4)
        {
            text_Rank.gameObject.SetActive(false);
            sprite_Rank.gameObject.SetActive(true);
            sprite_Rank.spriteName = CommonDataCenter.strSpriteNameRanks[rank - 1];
        }
        else
        {
            text_Rank.gameObject.SetActive(true);
            sprite_Rank.gameObject.SetActive(false);
            if (rank <= 0)
                text_Rank.text = "-";
            else
                text_Rank.text = rank.ToString();
        }

        int money = prizeMoney;
        // Grade icons are derived from prize money: element 0 of the returned array indexes the
        // grade icon names and element 1 indexes the level icon names.
        int[] grade = NSUtils.GetGrade(money);
        sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[grade[0]];
        sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[grade[1]];

        text_UserName.text = userName;
        // The "n0" format groups thousands with no decimals, e.g. 1234567 becomes "1,234,567"
        // under an English culture.
        text_Prize.text = string.Format("{0:n0}", money);

        if (isMe)
        {
            text_Rank.color = NSUtils.color_Scoreboard1;
            text_UserName.color = NSUtils.color_Scoreboard1;
            text_Prize.color = NSUtils.color_Scoreboard1;

            // Own row: cells 0 and 3 take the third background and every other cell the second.
            for (int i = 0; i < sprite_BGs.Length; i++)
            {
                if (i == 0 || i == 3)
                    sprite_BGs[i].spriteName = itemSpriteNames[2];
                else sprite_BGs[i].spriteName = itemSpriteNames[1];
            }
        }
        else
        {
            text_Rank.color = Color.white;
            text_UserName.color = Color.white;
            text_Prize.color = Color.white;

            // Other players: cell 0 takes the second background and the rest the first.
            for (int i = 0; i < sprite_BGs.Length; i++)
            {
                if (i == 0)
                    sprite_BGs[i].spriteName = itemSpriteNames[1];
                else
                    sprite_BGs[i].spriteName = itemSpriteNames[0];
            }
        }

        // The code is lowercased before the lookup. When the table has no entry, the flag sprite
        // keeps whatever name it had before.
        Global_CountryInfo countryInfo = Global_CountryInfoTable.Instance.GetInfo(countryCode.ToLower());
        if (countryInfo != null)
        {
            sprite_Country.spriteName = countryInfo.countryRes;
        }

        // If the row was hidden, this triggers OnEnable, which clears the effects before any
        // animation starts.
        gameObject.SetActive(true);
    }

    public void ProductionStart(float duration)
    {
        StartCoroutine(_ProductionStart(duration));
    }

    /// <summary>
    /// Walks five slots, and for each one with both a scale object and an effect it restarts the
    /// TweenScale with the given duration, waits 0.1 s, then shows the effect. A slot whose object
    /// lacks a TweenScale ends the coroutine, skipping the later slots and the highlight. scaleObjs
    /// and objEffects need at least five entries.
    /// </summary>
    IEnumerator _ProductionStart(float duration)
    {
        TweenScale scaleProduction = null; ;

        for (int i = 0; i < 5; i++)
        {
            // Unity's object test is false for unassigned or destroyed objects, so such slots are
            // skipped without waiting.
            if (scaleObjs[i] && objEffects[i])
            {
                scaleProduction = scaleObjs[i].GetComponent<TweenScale>();
                if (scaleProduction == null)
                    yield break;

                scaleProduction.duration = duration;
                // Resetting before PlayForward makes a replay start from the tween's from-scale
                // rather than from where it ended.
                scaleProduction.ResetToBeginning();
                scaleProduction.enabled = true;

                scaleProduction.PlayForward();

                // Staggers the slots, so five filled slots take about 0.5 s before the highlight
                // appears.
                yield return new WaitForSeconds(0.1f);

                objEffects[i].SetActive(true);
            }
        }

        if (isMe)
        {
            myRankingEF_Obj.SetActive(true);
        }
    }

    /// <summary>
    /// Lets callers toggle the highlight directly; a missing highlight object is ignored.
    /// </summary>
    public void SetMyRankingEffect(bool isEnable)
    {
        if (myRankingEF_Obj != null)
            myRankingEF_Obj.SetActive(isEnable);
    }
}
