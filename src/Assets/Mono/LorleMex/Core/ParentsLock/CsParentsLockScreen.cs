/*
 * Shows a sum with answer buttons and reports the outcome through two events. A tap on the right
 * answer hides the panel and raises OnUnlocked; a wrong answer, the close button or the back
 * button hides it and raises OnLocked. OpenUnlockableOnlyWithLock subscribes the unlockable to
 * both events before the question shows, and the unlockable removes itself when one fires.
 * GetInstance hands out one shared screen, a bare one without panel until a screen with a panel
 * wakes.
 */
using UnityEngine;

namespace LorleMex
{
	/// <summary>
	/// The parents lock: before anything that leaves the child area opens, a sum is shown with three answers.
	/// Only the right answer tapped unlocks (OnUnlocked); a wrong answer, the close button or the back button
	/// locks again (OnLocked). It never unlocks by itself.
	/// </summary>
	public class CsParentsLockScreen : MonoBehaviour, ICsScreenCoverable
	{
		public delegate void CsParentsLockHandler(CsParentsLockScreen parentsLockScreen);
		public event CsParentsLockHandler OnLocked;
		public event CsParentsLockHandler OnUnlocked;

		[SerializeField]
		private GameObject lockPanel;
		[SerializeField]
		private TextMesh question;
		[SerializeField]
		private CsUnityInputDetectorBehaviour[] answers;
		[SerializeField]
		private CsUnityInputDetectorBehaviour closeButton;

		private static CsParentsLockScreen instance;

		private int rightAnswer;
		private bool open;

		/// <summary>
		/// The lock of the loaded overlay; before it loads, an empty one that covers nothing.
		/// </summary>
		public static CsParentsLockScreen GetInstance()
		{
			if (instance == null)
			{
				instance = new GameObject("ParentsLockScreen").AddComponent<CsParentsLockScreen>();
			}
			return instance;
		}

		private void Awake()
		{
			// A bare instance from GetInstance has no lockPanel and is destroyed; the newest
			// awakened screen becomes the instance in any case.
			if (instance != null && instance != this && instance.lockPanel == null)
			{
				Destroy(instance.gameObject);
			}
			instance = this;
		}

		private void Start()
		{
			if (lockPanel == null)
			{
				return;
			}
			for (int i = 0; i < answers.Length; i++)
			{
				// Copies the index so each handler keeps its own button's number instead of the
				// loop's last value.
				int answer = i;
				answers[i].OnTouchRelease += touch => OnAnswer(answer);
			}
			closeButton.OnTouchRelease += touch => Close(CsTrackingEvents.LockCancel);
			closeButton.GetComponent<CsBackButtonListener>().OnBackButtonTouched += listener => Close(CsTrackingEvents.LockCancel);
			lockPanel.SetActive(false);
		}

		public void DontDestroy()
		{
			DontDestroyOnLoad(gameObject);
		}

		public bool IsScreenCovering()
		{
			return open;
		}

		public void OpenUnlockable(ICsParentsLockUnlockable unlockable)
		{
			OpenUnlockableOnlyWithLock(unlockable);
		}

		public void OpenUnlockableOnlyWithLock(ICsParentsLockUnlockable unlockable)
		{
			// While a question is up, or without a panel, the unlockable is not subscribed and
			// hears nothing.
			if (open || lockPanel == null)
			{
				return;
			}
			OnLocked += unlockable.OnParentsLockLocked;
			OnUnlocked += unlockable.OnParentsLockUnlocked;
			ShowChallenge();
		}

		private void ShowChallenge()
		{
			// Random.Range with ints excludes the top value, so a and b run from 2 to 9 and the
			// sum from 4 to 18.
			int a = Random.Range(2, 10);
			int b = Random.Range(2, 10);
			question.text = a + " + " + b + " = ?";
			rightAnswer = Random.Range(0, answers.Length);
			for (int i = 0; i < answers.Length; i++)
			{
				// Buttons before the right one show smaller numbers, buttons after it larger: with
				// sum 8 and the right answer at index 1 of three, index 0 shows 8 minus 1 to 3 and
				// index 2 shows 8 plus 1 to 3.
				int offset = i - rightAnswer;
				answers[i].GetComponent<TextMesh>().text = (a + b + offset * Random.Range(1, 4)).ToString();
			}
			open = true;
			lockPanel.SetActive(true);
			CsTracking.LogEvent(CsTrackingEvents.LockShow.ToString());
		}

		private void OnAnswer(int answer)
		{
			if (!open)
			{
				return;
			}
			if (answer == rightAnswer)
			{
				// Hiding before raising OnUnlocked leaves open false, so a handler can open the
				// lock again.
				Hide();
				CsTracking.LogEvent(CsTrackingEvents.LockSuccess.ToString());
				if (OnUnlocked != null)
				{
					OnUnlocked(this);
				}
			}
			else
			{
				Close(CsTrackingEvents.LockFail);
			}
		}

		private void Close(CsTrackingEvents trackingEvent)
		{
			// Keeps a back-button press with no question up from raising OnLocked.
			if (!open)
			{
				return;
			}
			Hide();
			CsTracking.LogEvent(trackingEvent.ToString());
			if (OnLocked != null)
			{
				OnLocked(this);
			}
		}

		private void Hide()
		{
			open = false;
			lockPanel.SetActive(false);
		}
	}
}
