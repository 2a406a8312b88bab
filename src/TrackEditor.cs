/*
 * TrackData holds 100 track values and a difficulty; its copy is shallow, so a copy shares the
 * same tracks array as the original.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TrackData {
    public int[] tracks = new int[100];
    public int difficulty;

    public TrackData GetCopy() {
        return (TrackData)MemberwiseClone ( );
    }
}

public class TrackEditor : MonoBehaviour {
    public JsonWorker.TrackData data;
}
