using UnityEngine; 
 
public class MapStartPoints: MonoBehaviour 
{
	public Transform backPostofficePoint;
	
	public Transform fromPostofficePoint;
	
	public Transform resetPoint;
	
	 
	
	//The script must be created and move to it's own GameObject!
	//if you have a test or tw in your map to share information, you can create a GameObject called _GLOBAL
	// and put all your global script GameObjects as childs of _GLOBAL.
	
	void Awake()
	{
		// Copied into MapManager's static fields in Awake so they are set before any Start. A
		// later instance overwrites them.
		MapManager.backPostofficePoint = backPostofficePoint;
		MapManager.fromPostofficePoint = fromPostofficePoint;
		MapManager.resetPoint = resetPoint;
	}
    
} 
