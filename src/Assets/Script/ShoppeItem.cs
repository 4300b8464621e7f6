/*
 * Shop entry with a name, an egg cost, a robot cost and a description that can be set after
 * construction.
 */
using UnityEngine;


[System.Serializable]
public class ShoppeItem {
    public string name;
    public int eggCost;
    public int robotCost;
    public string description;
    
    /// <summary>
    /// Chains to the parameterless constructor first, so the description stays "Nothing Here" until
    /// SetDescription replaces it.
    /// </summary>
    public ShoppeItem(string nm, int ecost, int rcost) : this() {
    name = nm;
    eggCost = ecost;
    robotCost = rcost;
    }
    
    private bool initialized = false;
    
    public ShoppeItem() {
        if(initialized) return;
        name = "nothing";
        description = "Nothing Here";
        initialized = true;
    }
    
    public virtual void SetDescription(string desc) {
        description = desc;
    }
}
