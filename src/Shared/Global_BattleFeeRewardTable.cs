namespace Shared
{
	/// <summary>
	/// The entry fee of each PVP game kind and hole count; a game with no row costs nothing.
	/// </summary>
	public class Global_BattleFeeRewardTable : DataRowTable<Global_BattleFeeRewardTable, Global_BattleFeeRewardTable.Row>
	{
		public class Row
		{
			public BattleFeeKey key;
			public BattleFeeValue value = new BattleFeeValue();
		}

		protected override string FileName { get { return "Global_BattleFeeReward.txt"; } }

		protected override Row ReadRow(string[] split)
		{
			Row row = new Row();
			row.key = new BattleFeeKey((BattleGameType)int.Parse(split[1]), int.Parse(split[2]));
			row.value.teePegFee = int.Parse(split[3]);
			row.value.goldFee = int.Parse(split[4]);
			return row;
		}

		public BattleFeeValue GetFeeValue(BattleFeeKey key)
		{
			foreach (Row row in rows)
			{
				if (row.key.Equals(key))
					return row.value;
			}
			return new BattleFeeValue();
		}
	}
}
