/*
 * Info button of the parents page: a touch release raises Open, and when CsParentsPage lets it
 * through, OnOpen shows the serialized info pop-up. It doesn't listen to the back button.
 */
using UnityEngine;

namespace LorleMex.ParentsPage
{

	public class CsParentsPageInfoButton : MonoBehaviour, ICsOpenable
	{
		[SerializeField]
		private CsInfoPopUpScreen infoPopUpScreen;

		public event ICsOpenableHandler Open;
		

		private void Start()
		{
			GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
		}

		
		private void OnTouchRelease(CsUnityInputDetectorTouch touch)
		{
			InfoButtonPressed();
		}

		
		private void InfoButtonPressed()
		{
			if(Open != null)
			{
				Open(this);
			}
		}

		
		/* interface logic */
		
		public void OnOpen()
		{
			infoPopUpScreen.ShowInfoPopUp();
		}
	}

}
