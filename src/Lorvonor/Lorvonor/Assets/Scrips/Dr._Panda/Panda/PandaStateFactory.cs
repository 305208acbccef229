/*
 * Builds a state object by reflection, using the enum member's name as the class name, so
 * PandaStateEnum.DrivingState creates a DrivingState; a name with no matching type returns null.
 */
using UnityEngine;
using System.Reflection;

public class PandaStateFactory 
{


	public PandaStateFactory()
	{
	}

    public static PandaState CreatePandaState(PandaStateEnum pandaStateName)
    {
        Assembly a = Assembly.GetExecutingAssembly();
        
        System.Type t = a.GetType(pandaStateName.ToString());
        if (t == null)
        {
            return null;
        }
        else
        {
            PandaState thePandaState = (PandaState)System.Activator.CreateInstance(t);

            thePandaState.pandaStateName = pandaStateName;
            return thePandaState;
        }
    }
}
