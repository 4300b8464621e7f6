/*
 * Serializable recipe data: two unit types, the first with a level, plus the result type, its
 * level and a price.
 */
using UnityEngine;

[System.Serializable]
public class UpgradedUnitRecipe {
    public UnitType type1;
    public int level1;
    public UnitType type2;
    public UnitType result;
    public int resultLevel;
    
    public int price;
}
