/*
 * Hands its own game object to MainMenu as the back-key target.
 */
using UnityEngine;

public class BackObjectSetuper : MonoBehaviour 
{
	
	public MainMenu mainMenuReciver;
	
	private void SetupBackElement()
	{
       mainMenuReciver.SetBackObject(this.gameObject);
    }
}
