/*
 * Accumulator clamped between 0 and maxValue: Heat adds, Cool subtracts, and IsCool is true only
 * at exactly 0.
 */
using UnityEngine;

public class CoolDown {
    float accum;
    float maxValue;
    public CoolDown(float maxValue) {
        this.maxValue = maxValue;
    }
    public float GetMaxValue() {
        return maxValue;
    }
    public float GetValue() {
        return accum;
    }
    public bool IsCool() {
        return accum == 0;
    }
    public void Cool(float value) {
        accum -= value;
        // Clamping to exactly 0 is what lets IsCool's equality test succeed after cooling.
        if (accum <= 0) {
            accum = 0;
        }
    }
    public void Heat(float value) {
        accum += value;
        if (accum >= maxValue) {
            accum = maxValue;
        }
    }
    public void Reset() {
        accum = 0;
    }
}
