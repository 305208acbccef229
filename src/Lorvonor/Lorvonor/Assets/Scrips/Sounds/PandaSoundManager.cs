/*
 * Plays the panda's riding sounds through SoundManager in the PandaOnBikeSounds group. Update
 * starts or stops the looping riding sound, and the field loop once activated, depending on speed
 * and ground contact. Skid events from the inspector-assigned trigger start and stop a brake loop,
 * and a change to water ground plays enterWater once. Looping sounds are stopped under the same
 * name they were started with, so the current ground type name and the brake id are remembered.
 */
using UnityEngine;
using System.Collections.Generic;

public class PandaSoundManager : MonoBehaviour {
    public SkidmarkTrigger skiddmarkTrigger;

    private string currentGroundTypeString = "stone";
    private bool ridingSoundPlaying;
    private bool skiddingSoundPlaying;
    private bool inFieldPlaying;
    private int skiddingSoundId=1;
    
    public PandaSoundManager(){
        // Twelve entries alternate 1 and 2, so the trick sound name ends in 01 or 02.
        List<int> poolList = new List<int>();
        poolList.Add(1);
        poolList.Add(2);
        poolList.Add(1);
        poolList.Add(2);
        poolList.Add(1);
        poolList.Add(2);
        poolList.Add(1);
        poolList.Add(2);
        poolList.Add(1);
        poolList.Add(2);
        poolList.Add(1);
        poolList.Add(2);
        
        randomPool = new RandomList<int>(poolList);
    }

    RandomList<int> randomPool;


    private void Start() {
        skiddmarkTrigger.OnStartSkidding += PlaySkiddingSound;
        skiddmarkTrigger.OnStopSkidding += StopSkiddingSound;

        ScooterGroundReader.scooterGroundReader.OnGroundTypeChanged += HandleOnGroundTypeChanged;
    }

    public void PlayRingBell(){
        SoundManager.PlayWithInspectorVolume("ringing", "PandaOnBikeSounds");
    }

    public void PlayHitObstableSound(ObstacleInteraction.ObstacleType obstacleType){
        // The clip name is hit_ followed by the obstacle type's enum name in lower case.
        SoundManager.PlayWithInspectorVolume("hit_"+obstacleType.ToString().ToLower(), "PandaOnBikeSounds");

    }

    public void ActivatePlayInFieldSound(){
        PlayInFieldSound();
        inFieldPlaying = true;
    }

    public void DeactivateInFieldSound(){
        StopInFieldSound();
        inFieldPlaying = false;
    }

    public void PlayJumpSound(){
        SoundManager.PlayWithInspectorVolume("jump", "PandaOnBikeSounds");
    }
    public void PlayRandomTrickSound(){
        SoundManager.PlayWithInspectorVolume("pandaTrick0"+randomPool.GetAny(), "PandaOnBikeSounds");
    }

    public void PlayBushSound(){
        // Stopping first restarts the bush sound on repeated calls; each call also schedules a
        // stop after 0.4 seconds.
        SoundManager.Stop("riding_in_bush", "PandaOnBikeSounds");
        SoundManager.PlayWithInspectorVolume("riding_in_bush", "PandaOnBikeSounds");
        Invoke("StopBushSound", 0.4f);
    }

    private void StopBushSound(){
        SoundManager.Stop("riding_in_bush", "PandaOnBikeSounds",0.3f);
    }



    public void PlayLandSound(){
        SoundManager.Play("landing", "PandaOnBikeSounds");
    }

    private void Update() {
        // This is the same 0.1 speed threshold DrivingState uses to drop to idle.
        if (PandaPhysicManager.pandaPhysicManager.GetScooterSpeed() > 0.1 && PandaPhysicManager.pandaPhysicManager.IsBikeOnGround()) {
            PlayRidingSound();
            if (inFieldPlaying)
                PlayInFieldSound();
        } else {
            StopRidingSound();
            if (inFieldPlaying)
                StopInFieldSound();
        }
    }

    private void PlayInFieldSound(){
        SoundManager.PlayWithInspectorVolume("riding_in_field", "PandaOnBikeSounds",true);
    }

    private void StopInFieldSound(){
        SoundManager.Stop("riding_in_field", "PandaOnBikeSounds");
    }

    private void PlaySkiddingSound() {
        // The previous brake loop is stopped under its old id before a new id is drawn.
        StopSkiddingSound();
        skiddingSoundId = Mathf2.BetterRandomInt(1, 2);
        SoundManager.PlayWithInspectorVolume("bike_brake" + skiddingSoundId.ToString(), "PandaOnBikeSounds",true);
        skiddingSoundPlaying = true;
    }

    private void StopSkiddingSound() {
        skiddingSoundPlaying = false;
        SoundManager.Stop("bike_brake" + skiddingSoundId.ToString(), "PandaOnBikeSounds");
    }

    private void PlayRidingSound() {
        // The loop restarts only when the ground type changed or the loop is off. Moving from the
        // initial stone to a type X stops riding_stone and starts riding_x.
        if (ScooterGroundReader.groundRayHitData.groundType.ToString().ToLower() != currentGroundTypeString || ridingSoundPlaying == false) {
            SoundManager.Stop("riding_" + currentGroundTypeString, "PandaOnBikeSounds");
            currentGroundTypeString = ScooterGroundReader.groundRayHitData.groundType.ToString().ToLower();
            SoundManager.PlayWithInspectorVolume("riding_" + currentGroundTypeString, "PandaOnBikeSounds", true);
            ridingSoundPlaying = true;
        }
    }

    private void HandleOnGroundTypeChanged(GroundTypeEnum newGroundType) {
        if (newGroundType == GroundTypeEnum.Water)
            SoundManager.PlayWithInspectorVolume("enterWater", "PandaOnBikeSounds");

    }

    private void StopRidingSound() {
        // The flag keeps the stop from being issued every frame while standing still.
        if (ridingSoundPlaying == true) {
            ridingSoundPlaying = false;
            SoundManager.Stop("riding_" + currentGroundTypeString, "PandaOnBikeSounds");
        }
    }
}
