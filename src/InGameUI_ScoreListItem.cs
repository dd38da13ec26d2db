/*
 * One row of the in-game ranking list. Set_ScoreItem fills the full row and Set_MiniItem fills a
 * compact one. Both set the local-player background and check effect and clamp slot and rank
 * before indexing the sprite arrays. The full version also sets the nickname and its color, the
 * total score colored by sign, and the current hole and hole score.
 */
using UnityEngine;

public class InGameUI_ScoreListItem : MonoBehaviour
{
    public UISprite sprite_rankcolor;
    public UISprite sprite_rankicon;
    public UISprite sprite_bg;

    public UILabel user_nick;
    public UILabel all_ta;
    public UILabel current_hole;
    public UILabel current_ta;

    public GameObject myCheckEffectObj;

    readonly string[] sprite_rankcolors = { "bt_15", "bt_03", "bt_25", "bt_17" };
    readonly string[] sprite_medals = { "vs_01", "vs_02", "vs_03", "vs_04" };

    readonly string[] Ranking_bg_name = { "box_07", "box_52" };

    public void Set_ScoreItem(int slot_num, int rank, string name, int score, int hole, int ta2, bool is_me)
    {
        if (is_me)
        {
            user_nick.color = new Color(160.0f / 255.0f, 212.0f / 255.0f, 31.0f / 255.0f);
            sprite_bg.spriteName = Ranking_bg_name[1];
            myCheckEffectObj.SetActive(true);
        }
        else
        {
            user_nick.color = Color.white;
            sprite_bg.spriteName = Ranking_bg_name[0];
            myCheckEffectObj.SetActive(false);
        }

        // Clamping keeps the lookups in range: slot 5 uses entry 3, and rank 0 becomes 1 and uses
        // the first medal.
        slot_num = Mathf.Clamp(slot_num, 0, 3);
        sprite_rankcolor.spriteName = sprite_rankcolors[slot_num];

        rank = Mathf.Clamp(rank, 1, 4);
        sprite_rankicon.spriteName = sprite_medals[rank - 1];

        user_nick.text = name;

        all_ta.text = score.ToString();

        // Below zero uses the fourth scoreboard color and above zero the second. Zero uses white
        // times 0.7, which also scales alpha, so the text is dimmed and partly transparent.
        if (score < 0)
        {
            all_ta.color = NSUtils.color_Scoreboard4;
        }
        else if (score > 0)
        {
            all_ta.color = NSUtils.color_Scoreboard2;
        }
        else
        {
            all_ta.color = Color.white * 0.7f;
        }

        current_hole.text = hole.ToString();
        current_ta.text = ta2.ToString();
    }


    public void Set_MiniItem(int slot_num,
                                      int rank,
                                      bool is_me)
    {
        if (is_me)
        {
            sprite_bg.spriteName = Ranking_bg_name[1];
            myCheckEffectObj.SetActive(true);
        }
        else
        {
            sprite_bg.spriteName = Ranking_bg_name[0];
            myCheckEffectObj.SetActive(false);
        }

        // The same clamping as the full row keeps slot and rank indices in range.
        slot_num = Mathf.Clamp(slot_num, 0, 3);
        sprite_rankcolor.spriteName = sprite_rankcolors[slot_num];

        rank = Mathf.Clamp(rank, 1, 4);
        sprite_rankicon.spriteName = sprite_medals[rank - 1];
    }
}
