/*
 * Serializable link between a unit type, its icon sprite and a UI slot.
 */
using UnityEngine;
using System;

[Serializable]
public class UnitSelectObject  {
	public UnitType type;
	public tk2dSprite iconSprite;
	public int UISlot;
}
