namespace Shared
{
	/// <summary>
	/// The club in hand: its base club row, model, launch angle and the landing-area penalties of rough and bunker.
	/// </summary>
	public class Club
	{
		public int item_index;
		public eClubModelType model_type;
		public eClubDetailType detail_type;
		public float shot_vangle;
		public float distance;
		public Penalty rough_panelty = new Penalty { landing_area = 0.3f };
		public Penalty bunker_panelty = new Penalty { landing_area = 0.5f };

		public class Penalty
		{
			public float landing_area;
		}
	}
}
