/*
 * Parses the promotion server's XML and hands the splash, trailer, custom strings and rate-me
 * settings to CsDataManager in one call, then raises OnXmlParsed. A missing splash, trailer or
 * rateme element leaves that part null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;

namespace LorleMex.Data
{
	/// <summary>
	/// Reads the promotion server's answer and stores it in CsDataManager:
	/// &lt;xpromotion&gt; with &lt;splash image/&gt;, an optional &lt;trailer splashimage splashtext/&gt;,
	/// &lt;customstring key value/&gt;s and &lt;rateme playtime reviewurl/&gt;.
	/// </summary>
	public static class CsDataXmlParser
	{
		public static event Action OnXmlParsed;

		private static bool parsing;

		public static bool IsXmlParsing()
		{
			return parsing;
		}

		public static void ParseXmlAndStoreAsData(string xml)
		{
			parsing = true;
			try
			{
				XElement root = XDocument.Parse(xml).Root;
				CsDataSplash splash = null;
				CsDataTrailer trailer = null;
				CsDataRateMeSettings rateMe = null;
				List<CsDataCustomString> customStrings = new List<CsDataCustomString>();

				XElement element = root.Element("splash");
				if (element != null)
				{
					// Casting a missing attribute to string gives null rather than throwing.
					splash = new CsDataSplash { image = (string)element.Attribute("image") };
				}
				element = root.Element("trailer");
				if (element != null)
				{
					trailer = new CsDataTrailer { splashimage = (string)element.Attribute("splashimage"), splashtext = (string)element.Attribute("splashtext") };
				}
				foreach (XElement customString in root.Elements("customstring"))
				{
					customStrings.Add(new CsDataCustomString { key = (string)customString.Attribute("key"), value = (string)customString.Attribute("value") });
				}
				element = root.Element("rateme");
				if (element != null)
				{
					// float.Parse throws FormatException on a bad playtime and
					// ArgumentNullException on a missing one; the catch below takes both, and
					// nothing is stored.
					rateMe = new CsDataRateMeSettings {
						playtime = float.Parse((string)element.Attribute("playtime"), CultureInfo.InvariantCulture),
						reviewurl = (string)element.Attribute("reviewurl")
					};
				}

				// A customstring with no key makes SetPromotionData throw ArgumentNullException,
				// which the catch below handles like a parse error.
				CsDataManager.GetDataManager().SetPromotionData(splash, trailer, customStrings, rateMe);
			}
			catch (Exception e)
			{
				// Malformed XML, a bad number or a missing value is logged and dropped without
				// raising OnXmlParsed; other exceptions are rethrown.
				if (!(e is XmlException || e is FormatException || e is ArgumentNullException))
				{
					throw;
				}
				parsing = false;
				CsLogger.Log("CrossPromotion -> The promotion data could not be read: " + e.Message);
				return;
			}
			parsing = false;

			if (OnXmlParsed != null)
			{
				OnXmlParsed();
			}
		}
	}
}
