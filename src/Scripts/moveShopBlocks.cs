/*
 * GameStarted and MoveShoppeBlocks do the same thing: deactivate each ForceFields object and
 * disable this object's collider.
 */
using UnityEngine;

public class moveShopBlocks : MonoBehaviour 
{
	public GameObject[] ForceFields;
	
	public void GameStarted ()
	{
		foreach (GameObject ui in ForceFields)
		{
			ui.SetActive(false);
		}
		collider.enabled = false;
	}
	
	public void MoveShoppeBlocks ()
	{
		foreach (GameObject ui in ForceFields)
		{
			ui.SetActive(false);
		}
		collider.enabled = false;
	}
}
