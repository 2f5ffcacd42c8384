/*
 * Singleton that spawns copies of the HitInfo prefab at a given position. Each copy then animates
 * and removes itself.
 */
using UnityEngine;

public class HitShowManager : MonoBehaviour {
    public HitInfo hitInfo;
    public static HitShowManager Instance; // singleton

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    public void Create(Vector3 newPos) {
        Instantiate(hitInfo, newPos, Quaternion.identity);
    }

    void Update() {
    }
}
