namespace LorleMex.Data
{
	/// <summary>The "more apps" splash: its image.</summary>
	public class CsDataSplash
	{
		public string image;
	}

	/// <summary>A trailer promoted on the splash: its image and text.</summary>
	public class CsDataTrailer
	{
		public string splashimage;
		public string splashtext;
	}

	/// <summary>A text of the promotion by its key (e.g. "moreapps").</summary>
	public class CsDataCustomString
	{
		public string key;
		public string value;
	}

	/// <summary>What the server says of the rate-me popup: the play time before it shows, the review page.</summary>
	public class CsDataRateMeSettings
	{
		public float playtime;
		public string reviewurl;
	}
}
