/*
 * Header showing hole, par and shot number, reached through a static instance set in Awake.
 * Update_HoleInfo reads the hole order, hole count and par from CommonDataCenter.Provider and the
 * shot count from GameManager.
 */
using UnityEngine;
using Shared;

public class InGameUI_Score : MonoBehaviour {

	public static InGameUI_Score instance;

	public UILabel label_hole;
	public UILabel label_par;
	public UILabel label_tee;

	readonly string hole_prefix = "Hole [A1D61F]";
	readonly string par_prefix = "Par [FFF200]";

	void Awake() {
		instance = this;
	}

    void OnEnable()
    {

    }

	void Destory() {
		instance = null;
	}

    public void Init_Score()
    {
        Update_HoleInfo();
    }

	public void Update_HoleInfo() {
        // Rounds with several holes show "current/total" after the prefix, e.g. "3[ffffff]/9". A
        // single hole shows only its order.
        if (CommonDataCenter.Provider.TotalHoleCount > 1)
        {
            label_hole.text = hole_prefix + string.Format("{0}[ffffff]/{1}", CommonDataCenter.Provider.CurrentHoleOrder, CommonDataCenter.Provider.TotalHoleCount);
        }
        else
        {
            label_hole.text = hole_prefix + CommonDataCenter.Provider.CurrentHoleOrder;
        }

        label_par.text = par_prefix + CommonDataCenter.Provider.CurrentMapInfo().par;
        // Displays the count plus one, so a shot_count of 2 reads "3 Shot".
        int tee = GameManager.shot_count + 1;

        label_tee.text = string.Format("{0} Shot", tee);
	}
}
