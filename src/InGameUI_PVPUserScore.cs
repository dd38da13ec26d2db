/*
 * Fills one scoreboard row from a player's results. SetData flattens grade, nickname, hole
 * strings, total, signed score and points into dataList, then copies the entries in order onto the
 * labels. Text color and outline come from NSUtils.GetRecordColor for the hole cells and the score
 * cell. The local player's row also gets its own background sprites. The row starts hidden in
 * Awake, and SetData does not show it.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class InGameUI_PVPUserScore : MonoBehaviour
{
    public List<UILabel> labelList;
    public List<UISprite> spriteList;

    List<string> dataList = new List<string>();

    readonly string[] selfSprite = { "box_35", "box_36", "box_37" };

    void Awake()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {

    }

    public void SetData(int grade, string nickname, string[] holes, int total, int score, int point, int[] calcHits, bool isSelf = false)
    {
        dataList.Clear();
        dataList.Add(grade.ToString());
        dataList.Add(nickname);
        for (int i = 0; i < holes.Length; i++)
            dataList.Add(holes[i]);
        dataList.Add(total.ToString());
        // Positive scores get a leading plus, so 3 shows as "+3". Zero and negatives print
        // unchanged, so -2 shows as "-2".
        dataList.Add(string.Format(score > 0 ? "+{0}" : "{0}", score));
        dataList.Add(point.ToString());

        // Label i shows dataList[i], so dataList needs at least labelList.Count entries. With nine
        // holes the order is grade, name, nine holes, total, score, points.
        for (int i = 0; i < labelList.Count; i++)
        {
            labelList[i].text = dataList[i];

            if (isSelf && i == 0)
            {
                labelList[i].color = Color.white;
            }

            bool isStorkeActive = false;

            // Labels 2 to 10 are the hole cells, each colored from calcHits[i - 2], so calcHits
            // needs nine entries. GetRecordColor can switch on the outline through its ref
            // argument.
            if (i >= 2 && i <= 10)
            {
                labelList[i].color = NSUtils.GetRecordColor(calcHits[i - 2], ref isStorkeActive, isSelf);
            }

            // The second-to-last label is the score cell, colored from the signed score rather
            // than a hit count.
            if (i == labelList.Count - 2)
            {
                labelList[i].color = NSUtils.GetRecordColor(score, ref isStorkeActive, isSelf);
            }

            if (isStorkeActive)
            {
                labelList[i].effectStyle = UILabel.Effect.Outline;
                labelList[i].effectColor = NSUtils.color_RecordStroke;
            }
            else
            {
                labelList[i].effectStyle = UILabel.Effect.None;
            }

            // Own row: cell 0 takes the first sprite, cells 1, 12 and 13 the second, and the rest
            // the third. Other rows keep their existing sprites.
            if (isSelf)
            {
                if (i == 0)
                {
                    spriteList[i].spriteName = selfSprite[0];
                }
                else if (i == 1 || i == 12 || i == 13)
                {
                    spriteList[i].spriteName = selfSprite[1];
                }
                else
                {
                    spriteList[i].spriteName = selfSprite[2];
                }
            }
        }
    }
}
