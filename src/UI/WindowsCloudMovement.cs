using UnityEngine;

public class WindowsCloudMovement : MonoBehaviour {

	public float speed;

	public Vector3 targetPos;
	public Vector3 positionToMoveIntoScreen;
	private Transform myTranform;

	// Use this for initialization
	void Start () {

		myTranform = transform;
	}
	
	// Update is called once per frame
	void Update () {

		myTranform.position = Vector3.MoveTowards(myTranform.position, targetPos, speed * Time.deltaTime);

		// MoveTowards lands exactly on the target, so this equality does hold. The object then
		// jumps back to loop the movement.
		if(myTranform.position == targetPos)
		{
			myTranform.position = positionToMoveIntoScreen;
		}

	}
}
