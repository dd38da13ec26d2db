/*
 * Replays one PVP player's shots for the current hole as arrows drawn on the course map or on the
 * green map. SetPvpUserSlot rebuilds the shot lists from CommonDataCenter and grows the arrow
 * pool. Each call to the SetPvpUserPos override then steps a replay clock through
 * DrawArrowAnimation, which picks the map holding the current shot and draws the earlier shots at
 * full length and the current one growing toward its end, with a numbered circle at its tip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;

public class InGameUI_MiniMapPvp : MiniMap
{
    public UIButton Button_Course;
    public UIButton Button_GreenMap;

    public GameObject Obj_Circle;
    public UISprite Sprite_Circle;
    public UILabel Text_CircleNum;

    bool isHoleEnd;

    int cur_pvp_slot_num;

    List<UISprite> arrows_minimap = new List<UISprite>();

    List<SC_UserShotResultNotify> list_course_shot = new List<SC_UserShotResultNotify>();
    List<SC_UserShotResultNotify> list_green_shot = new List<SC_UserShotResultNotify>();

    /// <summary>
    /// Scale applied to the map info's pixel coordinates before they are stored in the base fields.
    /// </summary>
    float minimapRadio = 1.4f;

    float AniPlayTime = 0;
    /// <summary>
    /// Seconds of replay clock given to each shot's arrow animation.
    /// </summary>
    float ani_Arrow = 0.8f;
    int countCourseArrow = 0;
    int countGreenArrow = 0;

	/// <summary>
	/// Restarts the replay from time zero for the stored slot each time the object is enabled.
	/// </summary>
	void OnEnable()
	{
		SetPvpUserSlot (cur_pvp_slot_num, isHoleEnd);
	}

    /// <summary>
    /// Each coordinate is multiplied by 1.4 and cut to an int, for example teeshotX 57 becomes
    /// 79.8, stored as 79.
    /// </summary>
    protected override void SetPixelBaseXY(GlobalMapInfo map_info)
    {
        pixel_base_x = (int)(map_info.teeshotX * minimapRadio);
        pixel_base_y = (int)(map_info.teeshotY * minimapRadio);

        pixel_dest_x = (int)(map_info.holeX * minimapRadio);
        pixel_dest_y = (int)(map_info.holeY * minimapRadio);

        pixel_dest_green_x = (int)(map_info.greenMapHoleX * minimapRadio);
        pixel_dest_green_y = (int)(map_info.greenMapHoleY * minimapRadio);
    }

    /// <summary>
    /// Both the course image and the green image are built under the same holder, using the BIG
    /// drawer type.
    /// </summary>
    protected override void LoadCDNImage(GlobalMapInfo map_info)
    {
        MinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject(map_info.minimapImg, CDNImageDrawer.eMinimapImangeDrawerType.BIG, MinimapImgHolder, 2);
        GreenMinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject(map_info.greenMapImg, CDNImageDrawer.eMinimapImangeDrawerType.BIG, MinimapImgHolder, 2);
    }

	/// <summary>
	/// The button for the map now being shown gets "bt_01" and the other button gets "bt_04".
	/// </summary>
	public override void SetMinimapImg (bool isGreen)
	{
		base.SetMinimapImg (isGreen);
		
		if (isGreen) {
			Button_Course.normalSprite = "bt_04";
			Button_GreenMap.normalSprite = "bt_01";	
		} else {
			Button_Course.normalSprite = "bt_01";
			Button_GreenMap.normalSprite = "bt_04";
		}
	}

    /// <summary>
    /// Resets the clock and hides the circle before rebuilding the shot lists and the arrow pool,
    /// so the next draw starts from the first shot.
    /// </summary>
    public void SetPvpUserSlot(int pvp_user_slot, bool isHoleEnd)
    {
        cur_pvp_slot_num = pvp_user_slot;
        AniPlayTime = 0;
        this.isHoleEnd = isHoleEnd;
        Obj_Circle.SetActive(false);
        MakeReplayList();
        MakeArrowSprite();
    }
    /// <summary>
    /// Keeps the current isHoleEnd flag and changes only the slot being replayed.
    /// </summary>
    public void Replay(int slot)
    {
        SetPvpUserSlot(slot, isHoleEnd);
    }

    /// <summary>
    /// Collects shots only from list items whose slotNum matches the current slot; if more than one
    /// item matches, their shots all end up in the same lists.
    /// </summary>
    void MakeReplayList()
    {
        list_course_shot.Clear();
        list_green_shot.Clear();

        countCourseArrow = 0;
        countGreenArrow = 0;

        int num_max_shot = 0;
        int cur_shot_num = GameManager.shot_number;
        for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
        {
            PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

            if (item.slotNum != cur_pvp_slot_num)
                continue;

            num_max_shot = item.shotResultNotifyQueue.Count;

            for (int j = 0; j < item.shotResultNotifyQueue.Count; j++)
            {
                // While the hole is still in play, the loop stops at the first shot numbered at or
                // after the current shot, so only shots already taken are replayed.
                if (!isHoleEnd && item.shotResultNotifyQueue[j].shotnum >= cur_shot_num)
                    break;

                SC_UserShotResultNotify shotReplay = item.shotResultNotifyQueue[j];

                eClubModelType clubType = NSUtils.GetClubModelTypeByDetailType((eClubDetailType)shotReplay.club);

                // A shot is put on the green list when it started on the green, and on the course
                // list otherwise.
                if (shotReplay.groundbefore == eShotResultType.GREEN)
                    list_green_shot.Add(shotReplay);
                else
                    list_course_shot.Add(shotReplay);
            }
        }
    }

    /// <summary>
    /// The pool grows to the larger of the two list sizes and never shrinks, because only one list
    /// is drawn at a time and arrow i is reused for index i of either list.
    /// </summary>
    void MakeArrowSprite()
    {
        int count_arrow = Mathf.Max(list_course_shot.Count, list_green_shot.Count);

        while (arrows_minimap.Count < count_arrow)
        {
            // Each new arrow is a clone of the first player marker sprite.
            UISprite arrow = (UISprite)GameObject.Instantiate(PVPUserPos[0]);
			arrow.gameObject.transform.parent = this.transform;
			arrow.gameObject.SetActive (true);
			arrow.MakePixelPerfect ();
            arrows_minimap.Add(arrow);
        }
    }

	#region override

	/// <summary>
	/// Hides the four player markers and draws the replay arrows in their place.
	/// </summary>
	protected override void SetPvpUserPos()
	{
		for (int i = 0; i < 4; i++)
		{
			PVPUserPos[i].gameObject.SetActive(false);
		}

		DrawArrowAnimation ();
		SetMarker (false);
	}

	#endregion

    /// <summary>
    /// Each call adds Time.fixedDeltaTime to the clock, so the replay speed depends on how often
    /// this method is called.
    /// </summary>
    public void DrawArrowAnimation()
    {
        // The clock is split into 0.8-second slots, for example AniPlayTime 2.0 gives index 2 and
        // radio (2.0 - 1.6) / 0.8 = 0.5, so the shot with shotnum 3 is drawn at half its length.
        int showArrowIndex = (int)(AniPlayTime / ani_Arrow);
        float radio = Mathf.Clamp01((AniPlayTime - showArrowIndex * ani_Arrow) / ani_Arrow);

        int shot_count = list_course_shot.Count + list_green_shot.Count;

        // Once the index passes the total shot count, the clock stops advancing, the index is held
        // at that count, and radio is fixed at 1.
        if (showArrowIndex <= shot_count)
        {
            AniPlayTime += Time.fixedDeltaTime;
        }
        else
        {
            radio = 1;
            showArrowIndex = shot_count;
        }

        // Index 0 matches shotnum 1; whichever list holds the current shot switches the map to its
        // own view and records that shot's position in the list.
        for (int i = 0; i < list_course_shot.Count; i++)
        {
            if (showArrowIndex + 1 == list_course_shot[i].shotnum)
            {
                countCourseArrow = i;
                SetMinimapImg(false);
                break;
            }
        }
        for (int i = 0; i < list_green_shot.Count; i++)
        {
            if (showArrowIndex + 1 == list_green_shot[i].shotnum)
            {
                countGreenArrow = i;
                SetMinimapImg(true);
                break;
            }
        }

        // is_green_minimap then decides which list is drawn, and all arrows are hidden first so
        // that only the ones set below stay visible.
        DeactiveAllArrow();
        if (!is_green_minimap)
        {
            for (int i = 0; i < list_course_shot.Count; i++)
            {
                SC_UserShotResultNotify shotReplay = list_course_shot[i];

                if (shotReplay.shotnum == showArrowIndex + 1)
                {
                    SetCurrentShotNum(shotReplay.shotcnt, TypeCast.Cast(shotReplay.spos), TypeCast.Cast(shotReplay.epos), radio);
                    SetArrow(i, shotReplay, radio);
                }
                else if (i <= countCourseArrow)
                {
                    SetArrow(i, shotReplay);
                }
            }
        }
        else
        {
            for (int i = 0; i < list_green_shot.Count; i++)
            {
                SC_UserShotResultNotify shotReplay = list_green_shot[i];

                if (shotReplay.shotnum == showArrowIndex + 1)
                {
                    SetCurrentShotNum(shotReplay.shotcnt, TypeCast.Cast(shotReplay.spos), TypeCast.Cast(shotReplay.epos), radio);
                    SetArrow(i, shotReplay, radio);
                }
                else if (i <= countGreenArrow)
                {
                    SetArrow(i, shotReplay);
                }
            }
        }
    }

    void DeactiveAllArrow()
    {
        for (int i = 0; i < arrows_minimap.Count; i++)
        {
            arrows_minimap[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps both ends of the shot into the chosen map's local space and scales the length by radio,
    /// cutting it to whole pixels.
    /// </summary>
    void SetArrow(int arrow_num, SC_UserShotResultNotify shotReplay, float radio = 1f)
    {
        Vector3 planeStart;
        Vector3 planeEnd;

        if (!is_green_minimap)
        {
            planeStart = GetPositionInMiniMap(TypeCast.Cast(shotReplay.spos));
            planeEnd = GetPositionInMiniMap(TypeCast.Cast(shotReplay.epos));
        }
        else
        {
            planeStart = GetPositionInGreenMap(TypeCast.Cast(shotReplay.spos));
            planeEnd = GetPositionInGreenMap(TypeCast.Cast(shotReplay.epos));
        }

        int distance = (int)((planeEnd - planeStart).magnitude * radio);
        // The angle points from the end back to the start; the sprite rotation adds 90 degrees so
        // the sprite's local up axis points from the start toward the end.
        float angle = (Mathf.Atan2(planeStart.y - planeEnd.y, planeStart.x - planeEnd.x));

        // A shot that landed out of bounds or in a water hazard uses the OB arrow sprite.
        if (shotReplay.ground == eShotResultType.OB || shotReplay.ground == eShotResultType.WATER_HAZARD)
            SetArrowSprite(arrow_num, planeStart, angle, distance, true);
        else
            SetArrowSprite(arrow_num, planeStart, angle, distance);
    }

    /// <summary>
    /// Takes the position relative to the tee, puts world x and z onto the map plane at z -1, and
    /// runs the result through the course transform matrix.
    /// </summary>
    Vector3 GetPositionInMiniMap(Vector3 pos)
    {
        Vector3 movedPosition = pos - Ground.TEE_POSITION;
        Vector3 planeShotPosition = new Vector3(movedPosition.x, movedPosition.z, -1);
        Vector3 planeShotInMinimapPosition = transformMatrix.MultiplyPoint(planeShotPosition);

        return planeShotInMinimapPosition;
    }

    /// <summary>
    /// Same as the course mapping, but measured from the hole cup and run through the green map's
    /// matrix.
    /// </summary>
    Vector3 GetPositionInGreenMap(Vector3 pos)
    {
        Vector3 movedPosition = pos - Ground.HOLECUP_POSITION;
        Vector3 planeShotPosition = new Vector3(movedPosition.x, movedPosition.z, -1);
        Vector3 planeShotInMinimapPosition = transformMatrix_green.MultiplyPoint(planeShotPosition);

        return planeShotInMinimapPosition;
    }

    void SetArrowSprite(int arrow_num, Vector3 StartPos, float angle, int dist, bool isOB = false)
    {
        UISprite arrow = arrows_minimap[arrow_num];
        arrow.gameObject.transform.parent = this.transform;
        arrow.gameObject.SetActive(true);

        if (isOB)
            arrow.spriteName = "arrow_ob";
        else
            arrow.spriteName = PVPUserPos[cur_pvp_slot_num].spriteName;

        arrow.MakePixelPerfect();

        arrow.transform.localPosition = StartPos;
        arrow.transform.localEulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg + 90);
        // The width is fixed at 10, and the height is the drawn length in pixels.
        arrow.width = 10;
        arrow.height = dist;
        // The depth rises with the index, so later arrows draw over earlier ones.
        arrow.depth = 4 + arrow_num;
    }

    /// <summary>
    /// Places the circle at the tip of the growing arrow, found by lerping from start to end by
    /// radio.
    /// </summary>
    public void SetCurrentShotNum(int ShotNum, Vector3 spos, Vector3 epos, float radio)
    {
        Sprite_Circle.spriteName = GetCircleSpriteName();
        Text_CircleNum.text = ShotNum.ToString();

        Vector3 planeShotPosition;
        Vector3 planeShotPosition_to;

        if (!is_green_minimap)
        {
            planeShotPosition = GetPositionInMiniMap(spos);
            planeShotPosition_to = GetPositionInMiniMap(epos);
        }
        else
        {
            planeShotPosition = GetPositionInGreenMap(spos);
            planeShotPosition_to = GetPositionInGreenMap(epos);
        }

        Vector3 middlePos = Vector3.Lerp(planeShotPosition, planeShotPosition_to, radio);

        // Moves the circle 12 units to the right of the arrow tip.
        middlePos.x += 12;
        Obj_Circle.transform.localPosition = middlePos;
        Obj_Circle.SetActive(true);
    }

    /// <summary>
    /// Slots 0 to 3 each get their own circle sprite, and any other slot falls back to the slot 0
    /// sprite.
    /// </summary>
    string GetCircleSpriteName()
    {
        switch (cur_pvp_slot_num)
        {
            case 0: return "num_r";
            case 1: return "num_y";
            case 2: return "num_g";
            case 3: return "num_b";
        }

        return "num_r";
    }
}
