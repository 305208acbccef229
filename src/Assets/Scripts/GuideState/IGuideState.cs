/*
 * Base for guide states: holds the behaviour and update task, gives Enter, Exit and Update a
 * one-frame default coroutine, and starts the task.
 */
using System.Collections;

public abstract class IGuideState
{
	protected GuideBehaviour guideBehaviour;
	protected Task update;

	public virtual IEnumerator Exit()
	{
		yield return null;
	}

	public virtual IEnumerator Enter()
	{
		yield return null;
	}

	protected virtual IEnumerator Update()
	{
		yield return null;
	}

    public void StartUpdate() 
    {
        update.Start();
    }
}
