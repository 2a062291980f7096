/*
 * A per-level settings asset. Ball reads ballSpeed; MainController reads the prefab, id, length,
 * percent range and diamond total.
 */
using UnityEngine;

[System.Serializable]
public class MyLevel : ScriptableObject {
    public int id;
    public GameObject levelPrefab;
    public int levelLength;
    public float minPercent;
    public float maxPercent;
    public int totalDiamond = 20;
    public float ballSpeed = 14;
}
