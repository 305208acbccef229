using System;

//!  A collection of various easing functions

abstract class Ease {
	/// <summary>
	/// Shared angle constants for easing curves: a full turn and a quarter turn.
	/// </summary>
	protected const double TWO_PI = Math.PI * 2;
    protected const double HALF_PI = Math.PI/2;
}
