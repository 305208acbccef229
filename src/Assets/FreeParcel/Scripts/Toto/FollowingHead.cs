/*
 * Subclass of FollowingTarget that adds nothing, giving heads their own component type.
 */
using UnityEngine;

public class FollowingHead : FollowingTarget 
{
	public FollowingHead ()
	{
	}
}
