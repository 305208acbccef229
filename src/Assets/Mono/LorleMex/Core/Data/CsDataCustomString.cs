namespace LorleMex.Data
{
	/// <summary>A text of the promotion by its key (e.g. "moreapps").</summary>
	public class CsDataCustomString
	{
		public string key;
		public string value;
	}
}
