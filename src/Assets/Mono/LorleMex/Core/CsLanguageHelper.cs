using System.Globalization;

namespace LorleMex
{
	/// <summary>
	/// The device's language as a two-letter code (English when unknown).
	/// </summary>
	public static class CsLanguageHelper
	{
		public static string GetSystemLanguageString()
		{
			string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return (language.Length == 2 && language != "iv") ? language : "en";
		}
	}
}
