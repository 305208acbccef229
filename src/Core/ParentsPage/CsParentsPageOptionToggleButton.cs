using UnityEngine;

namespace LorleMex.ParentsPage
{

	/// <summary>
	/// An on/off option of the parents page. A touch flips it and tells OnButtonToggled; Toggle sets it
	/// without telling (the page sets the saved state this way). Its mark shows while it is on.
	/// </summary>
	public class CsParentsPageOptionToggleButton : MonoBehaviour
	{
		public delegate void CsOptionToggleButtonHandler(CsParentsPageOptionToggleButton optionToggleButton);
		public event CsOptionToggleButtonHandler OnButtonToggled;

		[SerializeField]
		private GameObject onMark;

		private bool isOn;


		private void Start()
		{
			GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
		}


		private void OnTouchRelease(CsUnityInputDetectorTouch touch)
		{
			Toggle(!isOn);

			if(OnButtonToggled != null)
			{
				OnButtonToggled(this);
			}
		}


		public void Toggle(bool on)
		{
			isOn = on;
			onMark.SetActive(on);
		}

		public bool IsOn()
		{
			return (isOn);
		}
	}

}
