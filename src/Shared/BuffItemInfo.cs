namespace Shared
{
	/// <summary>
	/// One buff item row of Global_BuffItem.txt.
	/// </summary>
	public class BuffItemInfo
	{
		public int index;
		public string name;
		public string name_key;
		public byte optionCD;
		public float optionValue;
		public string imgName;
		public string desc_key;
		public bool isExposed;
	}
}
