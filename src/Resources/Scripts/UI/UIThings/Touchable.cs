/*
 * An empty MonoBehaviour: attaching it adds no behaviour, only a component that can be found by
 * type.
 */
using UnityEngine;

public class Touchable : MonoBehaviour {
}
