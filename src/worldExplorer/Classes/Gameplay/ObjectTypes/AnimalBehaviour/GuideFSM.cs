using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one state object per GuideStates value. A change runs the old state's Exit coroutine, then
/// the new state's Enter, then StartUpdate, chained by Task.Finished.
/// </summary>
public class GuideFSM : MonoBehaviour {

    GuideBehaviour guideBehaviour;
    Dictionary<GuideStates, IGuideState> statesCache;

    GuideStates state;          // current state
    IGuideState currentState;   // current state object
    IGuideState nextState;      // next state object

    #region Unity callbacks

    void Start ()
    {
        guideBehaviour = GetComponent<GuideBehaviour>();
        // Must follow GetComponent so every state receives a non-null GuideBehaviour.
        FillStatesCache();
        // The initial state is set without running its Enter.
        currentState = statesCache[GuideStates.inactive];
    }

    #endregion

    #region properties

    public GuideStates State {
        get { return state; }
    }

    #endregion

    #region public methods

    /*! \brief Change to a new state.
     *
     *      This function performs a state change when called. It will find 
     * corresponding state in cached states. After it found the state in the 
     * cache, it will start changing state: acquire the new state for the
     * FSM, exit the current state, then enter the next state.
     *
     * 		Noted that this function take states cached as parameter instead
     * the real states. 
     */
    public void ChangeState (GuideStates newState)
    {
        nextState = statesCache[newState];
        // State is updated before Exit runs, so code inside Exit and Enter already sees the new
        // value. SetInactive depends on this.
        state = newState;                       // acquire new state for FSM
        // Created unstarted so the Finished handler is attached before the coroutine can complete.
        Task task = new Task(currentState.Exit(), false);
        task.Finished += EnterNextState;
        task.Start();
    }

    #endregion

    #region private methods

	/*! \brief Use factory pattern to generate all the states.
	 *
	 * 		This function will iter over all keys in the cache. Next, it will 
	 * instantiate states and fill cache.
	 */
	void FillStatesCache ()
	{
        statesCache = new Dictionary<GuideStates, IGuideState>();
		// Every enum value gets an entry. Values without a case in CreateState get a
		// GuideInactiveState.
		foreach (GuideStates state in System.Enum.GetValues(typeof(GuideStates))) {
			statesCache.Add(state, CreateState(state));
		}
	}

    /*! \brief Create state at a request.
     *
     *      This function will create the state object for the given
     * enumeration.
     *
     *      Common requests include spawning, following and etc.
     */
    IGuideState CreateState (GuideStates newState)
    {
        switch (newState) {
        case GuideStates.spawning: return new GuideSpawningState(guideBehaviour);
        case GuideStates.following: return new GuideFollowingState(guideBehaviour);
        case GuideStates.waiting: return new GuideWaitingState(guideBehaviour);
        case GuideStates.guiding: return new GuideGuidingState(guideBehaviour);
        case GuideStates.leaving: return new GuideLeavingState(guideBehaviour);
        default: return new GuideInactiveState(guideBehaviour);
        }
    }

    void EnterNextState (bool manual)
    {
        // nextState is read when Exit finishes. If ChangeState was called again meanwhile, the
        // latest request is entered.
        currentState = nextState;   // change state again. This time into the state we intended
        Task task = new Task(currentState.Enter(), false);
        task.Finished += StartUpdateWrapper;
        task.Start();
    }

    void StartUpdateWrapper (bool manual)
    {
        currentState.StartUpdate();             // let thing work! Go Go Go!
    }
    
    #endregion
}
