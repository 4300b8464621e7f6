/*
 * Serializable recipe entry: a named item, its amount and its unit.
 */
using UnityEngine;

[System.Serializable]
public class Ingredient {

	public string name;
	public int amount = 1;
	public IngredientUnit unit;
}
