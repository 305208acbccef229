/*
 * Forwards ModifyY to Vector3Helper, giving framework code one call for it.
 */
using UnityEngine;

namespace LorleMex
{
	public static class CsVectorHelper
	{
		public static Vector3 ModifyY(Vector3 vector, float y)
		{
			return Vector3Helper.ModifyY(vector, y);
		}
	}
}
