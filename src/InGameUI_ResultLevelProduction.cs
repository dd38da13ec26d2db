/*
 * Animates the experience gained after a game. SetData reads the starting exp from
 * CommonDataCenter, sets the target and gauge speed, and fills the labels. It also flags new shop
 * items on a level change and commits the target exp at once. ProductionStart sets CalcExp, and
 * Update then raises expNow each frame. Entering a new level switches to LevelUp, which shows the
 * banner and waits in LevelUpWait until a coroutine resumes counting after three seconds. When
 * expNow reaches the target the state returns to Nothing, which isEndAnimation reports.
 */
using UnityEngine;
using System.Collections;
using Shared;

public class InGameUI_ResultLevelProduction : MonoBehaviour
{
    public UILabel text_UserName;
    public UILabel text_CurrentLevel;
    public UILabel text_NextLevel;
    public UILabel text_Exp;
    public UILabel text_ExpPersent;
    public UILabel text_LevelUpMessage;
    public UISlider slider_Exp;
    public GameObject levelUpObject;
    public GameObject levelUpEffect;

    float deltaTime;
    /// <summary>
    /// Set to the exp gained, so the bar fills at that many points per second and the whole gain
    /// takes about one second plus level-up pauses. For example, 300 exp at 60 fps gives 5 points
    /// per frame.
    /// </summary>
    float gaugeSpeed;

    int expCalc;
    int expBefore;
    int expNow;
    int expNext;

    GameObject levelUpEffectObject;
    bool isProduction = false;

    /// <summary>
    /// Nothing means idle or done. Update has no case for LevelUpWait, so counting pauses there
    /// until InactiveLevelUpObject moves the state back.
    /// </summary>
    public enum eCalcExpProduction
    {
        Nothing = -1,
        CalcExp = 1,
        LevelUp,
        LevelUpWait,
    }

    eCalcExpProduction state = eCalcExpProduction.Nothing;

    readonly string textLevelDesc = "Lv.{0}";

    void Start()
    {

    }

    /// <summary>
    /// Stops the loop sound if the panel is hidden mid-production.
    /// </summary>
    void OnDisable()
    {
        SoundManager.StopEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);
    }

    void OnDestory()
    {
        SoundManager.StopEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);
    }

    /// <summary>
    /// Hides the level-up banner after 3 s and resumes counting, restarting the loop sound.
    /// </summary>
    IEnumerator InactiveLevelUpObject()
    {
        yield return new WaitForSeconds(3f);
        deltaTime = 0;

        levelUpObject.SetActive(false);

        state = eCalcExpProduction.CalcExp;

        SoundManager.PlayEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);
    }

    void Update()
    {
        if (state == eCalcExpProduction.Nothing)
            return;

        switch (state)
        {
            case eCalcExpProduction.CalcExp:
                // Reaching the target ends the production, stops the loop, writes the target exp
                // again and shows pending notifications.
                if (expNow >= expCalc)
                {
                    state = eCalcExpProduction.Nothing;

                    SoundManager.StopEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);

                    SetCalcExpValue();

                    Manager_EventNotify.Instance.Show_Noti();
                }
                else if (Shared.UserInfo.GetLevelByExp(expBefore) != Shared.UserInfo.GetLevelByExp(expNow))
                {
                    expBefore = expNow;
                    
                    SoundManager.StopEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);

                    state = eCalcExpProduction.LevelUp;

                    SoundManager.PlayEffectSound(eEffectSound.LEVEL_UP);

                    int level = UserInfo.GetLevelByExp(expNow);
                    text_CurrentLevel.text = string.Format(textLevelDesc, level);
                    if (text_NextLevel != null)
                    {
                        text_NextLevel.text = string.Format(textLevelDesc, level + 1);
                    }

                    // The level-up event is raised only when the reward table has an entry for the
                    // new level.
                    if (Shared.Global_LevelUpRewardTable.GetInfo(Shared.UserInfo.GetLevelByExp(expNow)) != null)
                    {
                        Manager_EventNotify.Instance.Check_Event(eEventNoti_Type.Levelup, null);
                    }
                }
                else
                {
                    // The per-frame step is the gained exp times the frame time, at least 1 so the
                    // bar always moves.
                    expNow += Mathf.Max(1, (int)(Time.deltaTime * gaugeSpeed));

                    // Bounds of the level expNow is in. The label shows progress within that
                    // level, and the bar is capped at 1.
                    int expPrefix = UserInfo.GetPrevLevelExpByExp(expNow);
                    int expPostfix = UserInfo.GetNextLevelExpByExp(expNow);

                    text_Exp.text = string.Format("{0} / {1}", expNow - expPrefix, expPostfix - expPrefix);
                    
                    float expValue = Mathf.Min((float)(expNow - expPrefix) / (float)(expPostfix - expPrefix), 1f);
                    slider_Exp.value = expValue;
                    text_ExpPersent.text = string.Format("{0}%", (int)(expValue * 100f));
                }
                break;
            case eCalcExpProduction.LevelUp:
                deltaTime += Time.deltaTime;

                levelUpObject.SetActive(true);

                // The banner shows the level of the target exp, not the level just reached.
                text_LevelUpMessage.text = string.Format(Localization.Get("INGAME_LEVEL_UP_MESSAGE"), UserInfo.GetLevelByExp(expCalc));
                // Waits for InactiveLevelUpObject, which goes back to CalcExp after the banner.
                state = eCalcExpProduction.LevelUpWait;

                StartCoroutine("InactiveLevelUpObject");
                break;
        }
    }

    /// <summary>
    /// CheckNewShopItem and the GetEXP read below both need the old exp, so they must run before
    /// SetCalcExpValue commits the target at the end.
    /// </summary>
    public void SetData(string userName, int myExp)
    {
        #region 신상품 체크
        CheckNewShopItem(myExp);
        #endregion

        if (text_UserName != null)
            text_UserName.text = userName;

        expNow = expBefore = CommonDataCenter.GetEXP();
        int expPrefix = Shared.UserInfo.GetPrevLevelExpByExp(expNow);
        expCalc = expNow + myExp;
        expNext = Shared.UserInfo.GetNextLevelExpByExp(expNow);

        gaugeSpeed = (float)myExp;

        int level = CommonDataCenter.GetLevel();

        text_CurrentLevel.text = string.Format(textLevelDesc, level);
        text_Exp.text = string.Format("{0} / {1}", expBefore - expPrefix, expNext - expPrefix);

        if(text_NextLevel != null)
        {
            text_NextLevel.text = string.Format(textLevelDesc, level + 1);
        }

        // Starting fraction within the current level. Exp 1500 in a level spanning 1000–2000 gives
        // 0.5 and "50%".
        float expValue = Mathf.Min((float)(expNow - expPrefix) / (float)(expNext - expPrefix), 1f);
        slider_Exp.value = expValue;
        text_ExpPersent.text = string.Format("{0}%", (int)(expValue * 100f));

        SetCalcExpValue();
    }

    /// <summary>
    /// Acts only when the level changes. It sets the new-shop flag if any item unlocks at exactly
    /// the new level; levels skipped in between are not checked. Going from 4 to 6 looks only for
    /// items limited to level 6.
    /// </summary>
    void CheckNewShopItem(int myExp)
    {
        int prevLevel = CommonDataCenter.GetLevel();
        int postLevel = Shared.UserInfo.GetLevelByExp(CommonDataCenter.GetEXP() + myExp);

        if (prevLevel != postLevel)
        {
            System.Collections.Generic.List<int> shopIndexes = Global_BuyItemTable.GetBuyItemIndexesList();

            for (int i = 0; i < shopIndexes.Count; i++)
            {
                int buyItemIndex = shopIndexes[i];

                Shared.BuyItemInfo buyItemInfo = Global_BuyItemTable.GetBuyItemInfo(buyItemIndex);
                if (buyItemInfo.limit_level == postLevel)
                {
                    CommonDataCenter.isNewShop = true;
                    break;
                }
            }
        }
    }

    public void ProductionStart()
    {
        deltaTime = 0f;
        state = eCalcExpProduction.CalcExp;

        SoundManager.PlayEffectSoundLoop(eEffectSound.EXP_GAUGE_UP);
    }

    /// <summary>
    /// Stores the target exp in user_info when present and in CommonDataCenter.
    /// </summary>
    public void SetCalcExpValue()
    {
        if (CommonDataCenter.m_Main.user_info != null)
        {
            CommonDataCenter.m_Main.user_info.exp = expCalc;
        }

        CommonDataCenter.SetEXP(expCalc);
    }

    /// <summary>
    /// Compares the level of expBefore with that of the target. Once counting has crossed the last
    /// level boundary, expBefore is in the final level and this returns false.
    /// </summary>
    public bool is_LevelUP()
    {
        return !(UserInfo.GetLevelByExp(expBefore) == UserInfo.GetLevelByExp(expCalc));
    }

    public bool isEndAnimation()
    {
        return state == eCalcExpProduction.Nothing;
    }
}
