namespace LorleMex.Data
{
	/// <summary>A trailer promoted on the splash: its image and text.</summary>
	public class CsDataTrailer
	{
		public string splashimage;
		public string splashtext;
	}
}
