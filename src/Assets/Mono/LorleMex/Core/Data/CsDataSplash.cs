namespace LorleMex.Data
{
	/// <summary>The "more apps" splash: its image.</summary>
	public class CsDataSplash
	{
		public string image;
	}
}
