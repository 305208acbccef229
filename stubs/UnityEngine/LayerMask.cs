// Stand-in for UnityEngine.LayerMask (Unity engine): Unity's built-in layers plus those the host names.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		/// A scene's own layer (the project settings would name it).
		public static void Define(string layerName, int layer)
		{
			// Any number is accepted here, though Unity's layers run from 0 to 31; GetMask shifts
			// by it, and C# uses only the low five bits of an int shift count, so layer 33 would
			// set bit 1.
			layers[layerName] = layer;
		}

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layers.TryGetValue(layerName, out layer) ? layer : -1;
		}

		public static string LayerToName(int layer)
		{
			foreach (KeyValuePair<string, int> p in layers)
			{
				if (p.Value == layer) return p.Key;
			}
			return "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0) m |= 1 << l;
			}
			return m;
		}

		public static implicit operator int(LayerMask m)
		{
			return m.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m = new LayerMask();
			m.mask = intVal;
			return m;
		}
	}
}
