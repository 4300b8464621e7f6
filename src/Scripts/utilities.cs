/*
 * Declares shared enums for game modes, character, robot and arm states, shapes, zoom, ingredient
 * units, unit types and alerts; each is marked serializable, and only UnitType sets explicit
 * values.
 */
using UnityEngine;

[System.Serializable]
public enum GameState{mainMenu, cutscene, game, unlock}
[System.Serializable]
public enum states{walk, fallBack}
[System.Serializable]
public enum nakedStates{flying, lying}
[System.Serializable]
public enum Shape{Cube, Sphere}
[System.Serializable]
public enum robotState{functional, tilted, destroyed}
[System.Serializable]
public enum zoomStyle{toward, away, pingPong}
[System.Serializable]
public enum armState{idle, seekingTarget, deliveringTarget, disabled}
[System.Serializable]
public enum IngredientUnit{Spoon, Cup, Bowl, Piece}
/// <summary>
/// UnitType values step by 5 from barrier=0 to empty=30, so casting 10 gives shooter, while 7
/// matches no named member.
/// </summary>
[System.Serializable]
public enum UnitType{barrier=0, teleporter=5, shooter=10, laser=15, magic=20, special=25, empty=30}
[System.Serializable]
public enum alertTypes{chicken, blocker, barrierDamage, barrierDestroyed}
