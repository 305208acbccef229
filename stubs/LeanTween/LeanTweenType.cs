// Stand-in for LeanTweenType (LeanTween third-party tweening asset): the ease and loop types the game uses.
public enum LeanTweenType
{
	notUsed,
	linear,
	easeOutQuad,
	easeInQuad,
	easeInOutQuad,
	easeInCubic,
	easeInOutCubic,
	easeInBounce,
	easeOutBounce,
	easeInBack,
	easeOutBack,
	easeInOutBack,
	once,
	clamp
}
