/*
 * Static tuning constants and formulas that link speed and inclination to steering limits and
 * rates, used by the handlebar and inclination controls, the lean rotater and the physics manager.
 * The property setters discard any value, so the constants can only be read.
 */
using UnityEngine;

public  class ScooterPhysicProperties  
{
	private static float _maxHandbarRotation=	60f;
	private static float _maxHandbarRotationSpeed=	10f;			//when inclination is minimum
	private static float _minHandbarRotationSpeed=	5f;			//when inclination is maximum
	private static float _maxInclination=50f;
	private static float _maxInclinationSpeed=7f;
	private static float _maxLean						    = 2f;
	private static float _maxSpeed						    = 10f;
	
	//Property
	public static float maxHandbarRotation					{ get {return _maxHandbarRotation;} private set{} }
	public static float maxHandbarRotationSpeed				{ get {return _maxHandbarRotationSpeed;} private set{} }
	public static float minHandbarRotationSpeed				{ get {return _minHandbarRotationSpeed;} private set{} }
	public static float maxInclination						{ get {return _maxInclination;} private set{} }
	public static float maxInclinationSpeed					{ get {return _maxInclinationSpeed;} private set{} }
	public static float maxLean							{ get {return _maxLean;} private set{} }
	public static float maxSpeed							{ get {return _maxSpeed;} private set{} }
	
	
	//Computed Values
	public static float HandbarRotationLimit(float currentSpeed)
	{
		// The limit falls linearly from 60 at rest to 0 at maxSpeed 10; 5 m/s gives 30, and above
		// 10 m/s the result turns negative.
		float handbarLimit 													     =  (	_maxSpeed - currentSpeed)/_maxSpeed*_maxHandbarRotation;
		handbarLimit 															 =	Mathf.Clamp(handbarLimit,-_maxHandbarRotation,_maxHandbarRotation);
		return handbarLimit;
	}
	public static float InclinationLimit(float currentSpeed)
	{
		// Grows linearly from 0 at rest to 50 at 10 m/s; 4 m/s gives 20, and the clamp caps higher
		// speeds at 50.
		float inclinationLimit													 =	currentSpeed/_maxSpeed*_maxInclination;
		inclinationLimit														 =	Mathf.Clamp(inclinationLimit,-_maxInclination,_maxInclination);
		return inclinationLimit;
	}
	
	public static float HandbarRotationSpeed(float currentInclination)
	{
		// Maps inclination 0 to a rate of 10 and ±50 to a rate of 5 linearly; an inclination of 25
		// gives 7.5.
		return (_maxInclination-Mathf.Abs(currentInclination))/_maxInclination*(_maxHandbarRotationSpeed-_minHandbarRotationSpeed)
		+_minHandbarRotationSpeed;
	}
	
	public static float InclinationSpeed(float currentSpeed)
	{
		// Gives 7 at rest, 3.5 at 5 m/s and 0 at 10 m/s.
		return (_maxSpeed-currentSpeed)/_maxSpeed*_maxInclinationSpeed;
	}
}
