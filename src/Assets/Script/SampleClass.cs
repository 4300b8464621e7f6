/*
 * Serializable holder for three floats and a flag, built with defaults.
 */
using UnityEngine;

[System.Serializable]
public class SampleClass {
    public float first;
    public float second;
    public float third;
    public bool up;
    
    public SampleClass() {
    }
}
