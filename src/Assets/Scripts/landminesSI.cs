/*
 * Shows the next landmine purchase in the shop, one tier above gameManager.landmines, and sends
 * RemoveItem once three are owned; on enable it also turns each "LB" in item descriptions into a
 * line break.
 */
using UnityEngine;

[System.Serializable]
public class landminesSI : MonoBehaviour
{

    public tk2dSprite chalkWriting2;

    public ShoppeItem[] landminesItemRef;

    public void OnEnable()
    {
        foreach (var i in landminesItemRef)
        {
            i.description = i.description.Replace("LB", "\n");
        }

        if (gameManager.landmines < 3)
            SetLandmineNum(gameManager.landmines + 1);
        else
            gameObject.SendMessage("RemoveItem");

    }

    public void SetLandmineNum(int num)
    {
        if (num > 3)
            num = 3;
        chalkWriting2.SetSprite("x" + num + "Chalk");
        // num - 1 indexes landminesItemRef, so num must be 1 or more.
        gameObject.GetComponent<shoppeItemSprites>().item = landminesItemRef[num - 1];
    }

    public void ResetItem()
    {
        if (gameManager.landmines + 1 <= 3)
            SetLandmineNum(gameManager.landmines + 1);
        else
            gameObject.SendMessage("RemoveItem");
    }
}
