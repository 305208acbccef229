/*
 * Animates one bird that idles by moving between random walk points. When startled, it flies to a
 * path and follows it, then either lands back at its starting pose or keeps circling. Steps are
 * chained through LeanTween completion callbacks named by string on this object, plus Invoke and a
 * coroutine started by name so the same strings can cancel them. state gates the chain, and
 * Initialize caches the start pose and child components once, running from every public entry
 * point.
 */
using UnityEngine;
using System.Collections;


public class FleeBird : MonoBehaviour {

public GameObject bird;

[System.Serializable]
public class BirdFlyPath{
public LeanTweenPath path;
public float fleeTime;
public float returnTime;
public float flySpeed;

}


[System.Serializable]
public class BirdWalkPath{
public float time;
public float rotationTime;
}


[System.Serializable]
public class BirdIdle{
public float minIdleTime;
public float maxIdleTime;
}




public BirdFlyPath flyPath;
public BirdWalkPath walkPath;
public BirdIdle idle;
public Shadow shadow; // optionnal shadow object

private bool canLanding = true;
private FleeingBirdStates state;
private BirdWalkPointsManager walkPointsManager;
public float startRotationTime = 0.2f;
public float endRotationDelay = 0.2f;
public float endRotationTime = 0.2f;
private float alignWithPathNormal = 0.5f;

private Transform targetWalkPoint;
private Vector3 initPosition;
private Quaternion initRotation;
private Animator animator;
private ParticleSystem[] particles;
private bool initialized = false;
private float distanceToTargetPoint;
private LTBezierPath bezierPath;

// ========================================
// METHODS
// ========================================




// Use this for initialization
public void Activate(){
Initialize();

// Cancelling first keeps repeated activations from queuing several StartIdle calls, and the random
// delay of up to 0.6 seconds keeps birds in a group out of step.
CancelInvoke("StartIdle");
animator.enabled = true;

Invoke("StartIdle", Random.Range(0f, .6f));
animator.CrossFade("idle",0.01f ,0, Random.Range(0,1));

}


public void Deactivate(){
Initialize();
// Restores the start pose, then parks the animator in EmptyState and disables it.
Reset();
EmptyState();
animator.enabled = false;

}


private void PlayRandomAnimation(){

// The integer overload excludes 2, so each branch has an even chance.
int randomValue = Random.Range(0,2);

if (randomValue != 1){
	PlayIdleStandbyAnimation();
}else{
	WalkToRandomPoint();
}


}



void Initialize(){
	if(!initialized){
		initPosition = bird.transform.position;
		initRotation = bird.transform.rotation;
		particles = gameObject.GetComponentsInChildren<ParticleSystem>();
		animator = gameObject.GetComponentInChildren<Animator>();
		walkPointsManager = gameObject.GetComponentInChildren<BirdWalkPointsManager>();
		initialized = true;
	}
}




void Reset(){


// Stops tweens on this object, the idle coroutine and pending AlignWithTangent calls before
// snapping the bird back to its recorded pose.
LeanTween.cancel(gameObject);
StopCoroutine("PlayIdleStandbyAnimation");
CancelInvoke("AlignWithTangent");

bird.transform.position = initPosition;
bird.transform.rotation = initRotation;
canLanding = true;


animator.Play("EmptyState");
StopFlyParticles();
state = FleeingBirdStates.Idle;
}

// PUBLIC METHODS
public void StartFly(){


// A bird already flying ignores the call, so repeated trigger entries don't restart the flight.
if (state != FleeingBirdStates.Fly){

Initialize();

// shadow
if (shadow != null)
shadow.Dissappear();



LeanTween.cancel(bird);
StopCoroutine("PlayIdleStandbyAnimation");
CancelInvoke("StartIdle");

state = FleeingBirdStates.Fly;


  animator.ResetTrigger("idle");

animator.SetTrigger("fly");
FleeToFlyPath();
}


}




public void SetCanLand(bool toggle){
canLanding = toggle;
}




// =========================

// METHODS
void EmptyState(){
state = FleeingBirdStates.Empty;
animator.Play("EmptyState");
LeanTween.cancel(bird);
StopCoroutine("PlayIdleStandbyAnimation");
}




void StartIdle(){
state = FleeingBirdStates.Idle;
animator.SetTrigger("idle");
	WalkToRandomPoint();
}


void PlayFlyParticles(){
	foreach (ParticleSystem p in particles){
		p.Play();
	}
}

float GetPathLenght(LeanTweenPath path){
	bezierPath = new LTBezierPath(path.vec3);	
	return bezierPath.length;
	}

void StopFlyParticles(){
	foreach (ParticleSystem p in particles){
		p.Stop();
	}
}


/// FLEE START

void FleeToFlyPath(){

LeanTweenParams tweenParams = new LeanTweenParams();
tweenParams.onComplete = "OnMoveToFlyPathFinished"; 
tweenParams.onCompleteTarget = gameObject;

// The first leg goes from wherever the bird stands to the path's first point in fleeTime seconds;
// its completion hands over to StartFlyFollowPath.
LeanTween.move(bird, flyPath.path.vec3[0], flyPath.fleeTime, tweenParams.ToHash());

AlignWithPath();
}


void AlignWithPath(){
	
Vector3 pathNormal = flyPath.path.vec3[2];
Vector3 birdPosition = bird.transform.position;

Vector3 dir =  pathNormal - birdPosition;

LeanTween.rotate(bird, dir, flyPath.fleeTime * 1.5f);
}


void OnMoveToFlyPathFinished(){
StartFlyFollowPath();
}



/// FLEE END


// FOLLOW PATH
void StartFlyFollowPath(){


LeanTweenParams tweenParams = new LeanTweenParams();
tweenParams.onComplete = "OnArrivePathEnd"; 
tweenParams.onCompleteTarget = gameObject;

float pathLenght = GetPathLenght(flyPath.path);
// Speed stays constant across paths: a 30-unit path at flySpeed 10 takes 3 seconds.
float duration = pathLenght / flyPath.flySpeed;
LeanTween.move(bird, flyPath.path.vec3, duration, tweenParams.ToHash());
}


void OnArrivePathEnd(){
	// canLanding is read only at the path end. FleeBirdGroup clears it while something is in its
	// trigger, so the bird keeps looping until the flag is set again.
	if (canLanding){
	FlyToInitPosition();
	}else{
	ContinueFollowFlyPath();
	}
}


// BACK TO INIT POSITION
void FlyToInitPosition(){

LeanTweenParams tweenParams = new LeanTweenParams();
tweenParams.easeType = LeanTweenType.easeOutQuad;
tweenParams.onComplete = "OnFlyToInitPositionFinished"; 
tweenParams.onCompleteTarget = gameObject;

LeanTween.move(bird, initPosition, flyPath.returnTime, tweenParams.ToHash());

// rotation start
Vector3 initDir = initPosition - bird.transform.position;
Quaternion birdRotation = bird.transform.rotation;
// Only yaw is turned toward home, keeping pitch and roll, and the turn finishes in half the return
// time.
birdRotation = Quaternion.Euler(birdRotation.eulerAngles.x, Quaternion.LookRotation(initDir).eulerAngles.y, birdRotation.eulerAngles.z);

LeanTween.rotate(bird, birdRotation.eulerAngles, flyPath.returnTime * 0.5f);

state = FleeingBirdStates.Return;
}

void OnFlyToInitPositionFinished(){

// RESTORE SHADOW
if (shadow != null)
shadow.Appear();

// Landing restores the recorded rotation within 0.25 seconds and hands control back to the idle
// walk cycle.
LeanTween.rotate(bird, initRotation.eulerAngles, 0.25f);

StopFlyParticles();
StartIdle();
}

void ContinueFollowFlyPath(){

// Rejoins the path by flying straight to its first point at flySpeed; then StartFlyFollowPath runs
// the path again.
distanceToTargetPoint = Vector3.Distance(bird.transform.position, flyPath.path.vec3[0]);


float pathLenght = distanceToTargetPoint;
float duration = pathLenght / flyPath.flySpeed;

LeanTweenParams tweenParams = new LeanTweenParams();
tweenParams.onComplete = "StartFlyFollowPath"; 
tweenParams.onCompleteTarget = gameObject;


LeanTween.move(bird, flyPath.path.vec3[0], duration, tweenParams.ToHash());
		
		
// rotation start
Vector3 dir = flyPath.path.vec3[0] - bird.transform.position;
Quaternion birdRotation = bird.transform.rotation;
birdRotation = Quaternion.Euler(birdRotation.eulerAngles.x, Quaternion.LookRotation(dir).eulerAngles.y, birdRotation.eulerAngles.z);

LeanTween.rotate(bird, birdRotation.eulerAngles, duration * 0.5f);

}



/// WALK


void WalkToRandomPoint(){

// Outside Idle nothing happens, so a walk callback or coroutine that outlives a takeoff ends
// quietly.
if (state == FleeingBirdStates.Idle){

targetWalkPoint = GetNewRandomWalkPoint();
	

distanceToTargetPoint = Vector3.Distance(bird.transform.position, targetWalkPoint.position);

	MoveToTargetPoint();
	RotateToTargetPoint();
	animator.SetTrigger("jump");
}

}



Transform GetNewRandomWalkPoint(){

// set not empty temp points
Transform tempPoint = targetWalkPoint;
	

// Keeps drawing until the manager returns a point other than the current target, so each walk
// leads somewhere new.
while(tempPoint == targetWalkPoint ){
tempPoint = walkPointsManager.GetRandomWalkPoint();

	}

return tempPoint;
}






void MoveToTargetPoint(){


LeanTweenParams tweenParams = new LeanTweenParams();
tweenParams.onComplete = "OnMoveToTargetPointFinished"; 
tweenParams.onCompleteTarget = gameObject;


LeanTween.move(bird, targetWalkPoint.position, walkPath.time, tweenParams.ToHash());
}



void RotateToTargetPoint(){


float rotationTime = walkPath.rotationTime;
Vector3 relativePosition = targetWalkPoint.position - bird.transform.position;

Vector3 angl = bird.transform.rotation.eulerAngles;
angl.y = Quaternion.LookRotation(relativePosition.normalized).eulerAngles.y;
LeanTween.rotate(bird, angl, walkPath.rotationTime);

}





void OnMoveToTargetPointFinished(){

if (state == FleeingBirdStates.Idle){
// Started by name so that StopCoroutine with the same string in StartFly, Reset and EmptyState can
// halt it.
StartCoroutine("PlayIdleStandbyAnimation");
}

}



IEnumerator PlayIdleStandbyAnimation(){

	if (state != FleeingBirdStates.Fly){
bool doPecking = Mathf2.BetterRandomInt(0,1) == 1;

	if (doPecking)
		animator.SetTrigger("peck");
	else
		animator.SetTrigger("idle");
	
	// After a random pause between the idle bounds, the bird walks again, which keeps the idle
	// loop going until state leaves Idle.
	float randomDuration = Random.Range(idle.minIdleTime, idle.maxIdleTime);
	yield return new WaitForSeconds(randomDuration);
	
	WalkToRandomPoint();
	}
	
yield return null;

}
}
