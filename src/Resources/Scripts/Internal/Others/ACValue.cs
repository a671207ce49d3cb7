/*
 * Keeps one int, float, long or string as encrypted text. Create and SetValue encrypt the value's
 * text with TEA and record its type. GetSecureValue decrypts and parses by that type, while
 * GetUnsecureValue reuses the last decrypted result until a setter marks it stale.
 */
using System;
using UnityEngine;

[Serializable]
public class ACValue {
    public string encryptedValue;
    public ACValueType_Ordered valueType;
    object cachedValue;
    private float markTime;
    bool valueChanged = true;
    private ACValue() { }
    /// <summary>
    /// The type tag comes from the static type argument, not the runtime value, so Create(5) tags
    /// Int while Create&lt;object&gt;(5) tags String.
    /// </summary>
    public static ACValue Create<T>(T value) {
        ACValue aCValue = new ACValue();
        aCValue.encryptedValue = TEA.Encrypt(value + string.Empty);
        aCValue.valueType = aCValue.GetACValueType(value);
        return aCValue;
    }
    public T GetUnsecureValue<T>() {
        if (valueChanged) { //sort of lazy initialization
            // Passing -1 skips the interval check in GetSecureValue, which would otherwise call
            // back into this method.
            cachedValue = GetSecureValue<T>(-1);
            valueChanged = false;
        }
        // Unboxing needs the exact stored type, so reading an Int value as long throws
        // InvalidCastException.
        return (T)cachedValue;
    }
    public T GetSecureValue<T>(float intervalSec = -1) {
        // With an interval, a read within intervalSec seconds of markTime returns the cached value
        // instead of decrypting.
        if (intervalSec != -1) {
            if (Time.realtimeSinceStartup - markTime < intervalSec) {
                return GetUnsecureValue<T>();
            }
        }
        string decryptedStr = TEA.Decrypt(encryptedValue);
        object intermediateObject = GetIntermediateObject(decryptedStr);
        return (T)intermediateObject;
    }
    public void SetValue_Fast(ACValue newValue) {
        // Copies the other value's ciphertext without decrypting, so both type tags must match; on
        // a mismatch it logs and keeps the old value.
        if (valueType != newValue.valueType) {
            Debug.LogError("ac value tyupe not match");
            return;
        }
        encryptedValue = newValue.encryptedValue;
        valueChanged = true;
    }
    public void SetValue<T>(T newValue) {
        if (valueType != GetACValueType(newValue)) {
            Debug.LogError("ac value tyupe not match");
            return;
        }
        encryptedValue = TEA.Encrypt(newValue + string.Empty);
        valueChanged = true;
    }
    private object GetIntermediateObject(string decryptedStr) {
        if (valueType == ACValueType_Ordered.Int) {
            return int.Parse(decryptedStr);
        }
        if (valueType == ACValueType_Ordered.Float) {
            return float.Parse(decryptedStr);
        }
        if (valueType == ACValueType_Ordered.Long) {
            return long.Parse(decryptedStr);
        }
        return decryptedStr;
    }
    private ACValueType_Ordered GetACValueType<T>(T value) {
        Type t = typeof(T);
        if (t == typeof(int)) {
            return ACValueType_Ordered.Int;
        }
        if (t == typeof(float)) {
            return ACValueType_Ordered.Float;
        }
        if (t == typeof(long)) {
            return ACValueType_Ordered.Long;
        }
        return ACValueType_Ordered.String;
    }

    //this order is IMPORTANT with the GetIntermediateObject()
    public enum ACValueType_Ordered {
        Int,
        Float,
        String,
        Long,
    }
}
