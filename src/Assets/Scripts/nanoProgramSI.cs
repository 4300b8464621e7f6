/*
 * Resetting the item asks this object's components to run RemoveItem.
 */
using UnityEngine;

[System.Serializable]
public class nanoProgramSI : MonoBehaviour
{

    public void ResetItem()
    {
        gameObject.SendMessage("RemoveItem");
    }
}
