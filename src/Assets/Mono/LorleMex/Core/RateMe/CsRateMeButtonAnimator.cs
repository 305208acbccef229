namespace LorleMex
{
	/// <summary>
	/// Slides the rate-me button in and out, and tells when it is in (the rate-me popup may then show).
	/// </summary>
	public class CsRateMeButtonAnimator : CsButtonAnimator
	{
		public delegate void CsRateMeButtonAnimatorHandler(CsRateMeButtonAnimator rateMeButtonAnimator);
		public event CsRateMeButtonAnimatorHandler OnRateMeButtonAnimatedIn;

		protected override void OnAnimatedIn()
		{
			if (OnRateMeButtonAnimatedIn != null)
			{
				OnRateMeButtonAnimatedIn(this);
			}
		}
	}
}
