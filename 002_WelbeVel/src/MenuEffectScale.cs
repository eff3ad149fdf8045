/*
 * Declares a component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class MenuEffectScale : MonoBehaviour {
    void Start() {}

    void Update() {}
}
