/*
 * Runs one AnimalState at a time, forwarding Unity's Update, FixedUpdate and LateUpdate to it.
 * When the state raises OnStateFinish, the machine unsubscribes and moves to that state's
 * nextState. StartAtRandomState begins the chain and InterruptStateMachine clears it. A wave
 * request is kept in waitingOpportunityToWaveAtPanda, so each newly started state also gets it
 * until HasWaved or StopWaveAtPanda clears it.
 */
using System.Collections.Generic;
using UnityEngine;

// The state machine runs the current state and moves on to the state it names next
public class AnimalStateMachine : MonoBehaviour
{
    [SerializeField]
    private AnimalType animalType;
    [SerializeField]
    private List<AnimalState> animalStatesForStart;

    /// <summary>
    /// Null means idle, and every forwarding method checks it, so calls made before starting or
    /// after an interrupt do nothing.
    /// </summary>
    private AnimalState currentState;
    [HideInInspector]
    public bool waitingOpportunityToWaveAtPanda;

    public void StartAtRandomState()
    {
        // Starts only when idle, so a second call never replaces a running state; an empty start
        // list leaves the machine idle.
        if(currentState == null && animalStatesForStart.Count > 0) {
            int randomStateIndex = Mathf2.BetterRandomInt(0, animalStatesForStart.Count - 1);
            GoToState(animalStatesForStart[randomStateIndex]);
        }
    }

    public void InterruptStateMachine()
    {
        if(currentState != null) {
            // Unsubscribing first means a finish event raised during the interrupt cannot start a
            // next state.
            currentState.OnStateFinish -= HandleOnStateFinish;
            currentState.InterruptState();
            currentState = null;
        }
    }

    public void WaveAtPanda()
    {
        if(currentState != null) {
            waitingOpportunityToWaveAtPanda = true;
            currentState.WaveAtPanda();
        }
    }

    public void StopWaveAtPanda()
    {
        if(currentState != null) {
            waitingOpportunityToWaveAtPanda = false;
            currentState.StopWaveAtPanda();
        }
    }

    public void HasWaved()
    {
        PlayWaveVoiceSound();
        // Clearing the flag stops GoToState from asking later states to wave again.
        waitingOpportunityToWaveAtPanda = false;
    }

    public void PauseAnimations()
    {
        if(currentState != null) {
            currentState.PauseAnimations();
        }
    }

    public void PlayAnimations()
    {
        if(currentState != null) {
            currentState.PlayAnimations();
        }
    }


    private void GoToState(AnimalState nextAnimalState)
    {
        if(nextAnimalState != null) {
            currentState = nextAnimalState;
            currentState.OnStateFinish += HandleOnStateFinish;   // Receive feedback
            currentState.StartState();

            if(waitingOpportunityToWaveAtPanda){
                currentState.WaveAtPanda();
            }
        }
        else {
            // When nextState is null, currentState stays on the finished state and keeps being
            // ticked, with no finish handler attached.
            Debug.LogWarning("Animal FSM Failed go to state. Ensure your state is not null.");
        }
    }

    private void HandleOnStateFinish(AnimalState aState)
    {
        // Without this, reusing the state later would subscribe it twice and run the transition
        // twice.
        currentState.OnStateFinish -= HandleOnStateFinish;
        AnimalState nextStateFinished = currentState.nextState; // Get the next state from the calling state.
        GoToState(nextStateFinished);   // Atribute a new state to the state machine
    }

    private void Update()
    {
        if(currentState != null) {
            currentState.DoUpdate();
        }
    }

    private void FixedUpdate()
    {
        if(currentState != null) {
            currentState.DoFixedUpdate();
        }
    }

    private void LateUpdate()
    {
        if(currentState != null) {
            currentState.DoLateUpdate();
        }
    }

    public void PlayWaveVoiceSound()
    {
        // If animalType were Cat, this would play "CatVoiceHello" from "CatInMapSounds".
        SoundManager.PlayWithInspectorVolume(animalType + "VoiceHello", animalType + "InMapSounds");
    }
}
