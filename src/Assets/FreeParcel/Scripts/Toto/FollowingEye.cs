/*
 * Subclass of FollowingTarget that adds nothing, giving eyes their own component type.
 */
using UnityEngine;

public class FollowingEye : FollowingTarget {
	
	public FollowingEye ()
	{
	}
}
