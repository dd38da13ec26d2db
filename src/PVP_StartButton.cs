/*
 * Shows the entry fee on a PVP start button and checks whether the player can pay it. Start maps
 * the slot to a Shared.BattleFeeKey, reads the fee from the global fee table, and shows the tee
 * peg and gold icons and labels only for nonzero fees. It then repositions them for tee only,
 * both, or gold only. The labels show discounted amounts while a ticket sale event applies, and
 * Update restores the full amounts once the event's end time passes.
 */
using UnityEngine;

public class PVP_StartButton : MonoBehaviour
{
    public UISprite sprite_Tee;
    public UISprite sprite_Gold;
	
	public UILabel label_TeeCount;
	public UILabel label_GoldCount;
	
    /// <summary>
    /// Compared with Shared.PVPMode values in Start; a slot matching none of them keeps the
    /// default-constructed fee key.
    /// </summary>
    public int slot = -1;

    Shared.BattleFeeKey feeKey = new Shared.BattleFeeKey();

    int teeNum = 0;
    int goldNum = 0;

    Shared.EventInfoTicketSale saleEvent = null;

    /// <summary>
    /// Index 0 is the x for a lone fee, and indexes 1 and 2 are the tee and gold x when both fees
    /// show; labelPositions follows the same layout, and only x changes while y and z are kept.
    /// </summary>
    readonly float[] spritePositions = {54.0f, -2.0f, 82.0f};
    readonly float[] labelPositions  = {112.0f, 56.0f, 169.0f};

	void Start () 
    {
        teeNum = 0;
        goldNum = 0;

        if( sprite_Tee != null )
            sprite_Tee.gameObject.SetActive(false);

        if( sprite_Gold != null )
            sprite_Gold.gameObject.SetActive(false);

        label_TeeCount.gameObject.SetActive(false);
        label_GoldCount.gameObject.SetActive(false);

        if (slot == (int)Shared.PVPMode.SwingMatch_3)
        {
            feeKey = new Shared.BattleFeeKey(Shared.BattleGameType.MATCH, 3);
        }
        else if (slot == (int)Shared.PVPMode.SwingMatch_9)
        {
            feeKey = new Shared.BattleFeeKey(Shared.BattleGameType.MATCH, 9);
        }
        else if(slot == (int)Shared.PVPMode.Social)
        {
            feeKey = new Shared.BattleFeeKey(Shared.BattleGameType.SOCIAL, -1);
        }
        else if( slot == (int)Shared.PVPMode.Practice)
        {
            feeKey = new Shared.BattleFeeKey(Shared.BattleGameType.MATCH, 1);
        }
        
        // resort records the layout: 0 for no fee, 1 for tee only, 2 for tee and gold, and 3 for
        // gold only.
        int resort = 0;

        Shared.BattleFeeValue fee = Shared.Global_BattleFeeRewardTable.Instance.GetFeeValue(feeKey);

        if( fee.teePegFee > 0 )
        {
            if( sprite_Tee != null )
                sprite_Tee.gameObject.SetActive(true);

            label_TeeCount.gameObject.SetActive(true);

            teeNum = fee.teePegFee;
            resort = 1;
        }

        if ( fee.goldFee > 0 )
        {
            if( sprite_Gold != null )
                sprite_Gold.gameObject.SetActive(true);

            label_GoldCount.gameObject.SetActive(true);

            goldNum = fee.goldFee;
            if( resort == 1 )
                resort = 2;
            else
                resort = 3;
        }

        // resort icon, label position
        if( sprite_Tee != null && sprite_Gold != null)
        {
			// Repositioning needs both sprites assigned; when either is missing, the icons and
			// labels keep their editor positions.
			if( resort == 1 ) // tee
			{
				float y, z;
				Vector3 pos = sprite_Tee.transform.localPosition;
				y = pos.y;
				z = pos.z;
                sprite_Tee.transform.localPosition = new Vector3(spritePositions[0], y, z);

				pos = label_TeeCount.transform.localPosition;
				y = pos.y;
				z = pos.z;
                label_TeeCount.transform.localPosition = new Vector3(labelPositions[0], y, z);
			}
			else if( resort == 2) // tee and gold
			{
				float y, z;
				Vector3 pos = sprite_Tee.transform.localPosition;
				y = pos.y;
				z = pos.z;
                sprite_Tee.transform.localPosition = new Vector3(spritePositions[1], y, z);
				
				pos = label_TeeCount.transform.localPosition;
				y = pos.y;
				z = pos.z;
                label_TeeCount.transform.localPosition = new Vector3(labelPositions[1], y, z);

                pos = sprite_Gold.transform.localPosition;
                y = pos.y;
                z = pos.z;
                sprite_Gold.transform.localPosition = new Vector3(spritePositions[2], y, z);

                pos = label_GoldCount.transform.localPosition;
                y = pos.y;
                z = pos.z;
                label_GoldCount.transform.localPosition = new Vector3(labelPositions[2], y, z);
			}
			else if( resort == 3) // gold
			{
				float y, z;
				Vector3 pos = sprite_Gold.transform.localPosition;
				y = pos.y;
				z = pos.z;
                sprite_Gold.transform.localPosition = new Vector3(spritePositions[0], y, z);
				
				pos = label_GoldCount.transform.localPosition;
				y = pos.y;
				z = pos.z;
                label_GoldCount.transform.localPosition = new Vector3(labelPositions[0], y, z);
			}
        }

        SetTeePin(teeNum);
        SetGold(goldNum);
	}

	/// <summary>
	/// A tee peg sale event takes precedence over an all-item event. The shown amount is teeNumber
	/// times m_SalePercent / 100, truncated toward zero; for example, 30 at 80 percent shows X 24.
	/// A zero fee returns early and leaves saleEvent as it was.
	/// </summary>
	void SetTeePin(int teeNumber)
	{        
        if( teeNumber == 0 )
            return;

		saleEvent = null;
		// The event found is kept in saleEvent so that Update can restore the full amount after it
		// ends.
		saleEvent = CommonDataCenter.GetTicketEvent( Shared.TicketSaleType.TEEPEG );
		if( saleEvent != null )
		{
			int discountTeePin = (int)((float)teeNumber * saleEvent.m_SalePercent / 100);
			label_TeeCount.text = string.Format("X {0:n0}", discountTeePin);
		}
		else
		{
			saleEvent = CommonDataCenter.GetTicketEvent( Shared.TicketSaleType.ALLITEM );
			if( saleEvent != null )
			{
				int discountTeePin = (int)((float)teeNumber * saleEvent.m_SalePercent / 100);
				label_TeeCount.text = string.Format("X {0:n0}", discountTeePin);
			}
			else
			{
				label_TeeCount.text = string.Format("X {0:n0}", teeNumber);
			}
		}
	}
	
	/// <summary>
	/// Uses the same event lookup and formula as SetTeePin but formats without the X prefix. It
	/// runs after SetTeePin, so when both fees exist, its lookup decides what saleEvent holds.
	/// </summary>
	void SetGold(int goldNumber)
	{
        if(goldNumber == 0)
            return;

		saleEvent = null;
        saleEvent = CommonDataCenter.GetTicketEvent( Shared.TicketSaleType.TEEPEG );
        if( saleEvent != null )
        {
            int discountGold = (int)((float)goldNumber * saleEvent.m_SalePercent / 100);
            label_GoldCount.text = string.Format("{0:n0}", discountGold);
        }
        else
        {
            saleEvent = CommonDataCenter.GetTicketEvent( Shared.TicketSaleType.ALLITEM );
            if( saleEvent != null )
            {
                int discountGold = (int)((float)goldNumber * saleEvent.m_SalePercent / 100);
                label_GoldCount.text = string.Format("{0:n0}", discountGold);
            }
            else
            {
                label_GoldCount.text = string.Format("{0:n0}", goldNumber);
            }
        }
    }
	
	/// <summary>
	/// Returns the name of the charge handler for the first shortfall, checking tee pegs before
	/// gold, or null when both balances cover the fees. It compares the full fees, not the
	/// discounted label values.
	/// </summary>
	public string StartCheck()
	{
        if(teeNum > CommonDataCenter.GetTEEPEG())
            return "OnButton_ChargeTeepeg";
        
        if(goldNum > CommonDataCenter.GetGOLD())
            return "OnButton_ChargeGold";

        return null;
	}

	void Update () 
    {
        // Once server time passes the event's end, saleEvent is cleared so this runs only once,
        // and the labels show the full fees again.
        if(saleEvent != null)
        {
            if(saleEvent.m_EndTime < Time_Handler.ServerTime)
            {
                saleEvent = null;

                label_TeeCount.text = string.Format("X {0:n0}", teeNum);
                if( label_GoldCount != null )
                    label_GoldCount.text = string.Format("{0:n0}", goldNum);
            }
        }
	}
}
