/*
 * Inspector-wired row that shows a hole's order and map id and reads back a typed sequence number
 * and description.
 */
using UnityEngine;
using Shared;

public class BotInfoDescItem : MonoBehaviour
{
	public UILabel label_order;
	public UILabel label_mapId;
	public UILabel input_seq;
	public UILabel input_desc;	

	public void SetData(int order, int mapId)
	{
		// Order is zero-based here, so order 0 shows "1H".
		label_order.text = string.Format("{0}H", order + 1);
		label_mapId.text = mapId.ToString();
	}

	public int BotSeq
	{
		get
		{
			// Text that does not parse or is negative yields -1, so "abc" and "-5" both give -1
			// while "7" gives 7.
			int seqInt = -1;
			if(int.TryParse(input_seq.text, out seqInt) == false) return -1;
			if(seqInt < 0) return -1;

			return seqInt;
		}
	}

	public string BotDesc
	{
		get { return input_desc.text; }
	}
}
