/*
 * Holds inspector references to the prefabs for coins, two obstacle kinds, waypoint triggers and
 * doors.
 */
using UnityEngine;

public class TrackEditorPrefab : MonoBehaviour {
    public GameObject CoinPrefab;
    public GameObject Obstacle_A;
    public GameObject Obstacle_B;
    public GameObject WpTrigger;
    public GameObject Door;
}
