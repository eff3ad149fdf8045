/*
 * Each frame advances a timer by Speed, wraps it into 0 to Max, and writes Min plus that value to
 * the material's "_time" float.
 */
using UnityEngine;

public class BlingShaderAnim : MonoBehaviour {
    public Material Mat;
    public float Speed = 1f;
    public float Min = 0f;
    public float Max = 1f;

    protected float _time;

    void Update() {
        if (Mat != null) {
            _time += Time.deltaTime * Speed;
            _time = Mathf.Repeat(_time, Max);
            Mat.SetFloat("_time", Min + _time);
        }
    }
}
