/*
 * The static constructor runs Load on first use of any member. Load parses levels and tracks from
 * Resources text assets with LitJson, and parses models from a saved models.json under
 * persistentDataPath when one exists, otherwise from the bundled models asset. The lookup methods
 * filter these shared lists. Unlock changes made to models in memory last past a restart only once
 * SaveModels writes them back. The inventory is stored in its own file as [itemID, num] pairs
 * taken from GameControl's slots.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Loads levels, tracks and models from the data files, and saves models and the inventory to
/// persistentDataPath.
/// </summary>
public static class JsonWorker {
    /// <summary>
    /// Exposes the base TrackData's tracks and difficulty through read-only properties; GetTracks
    /// filters on that same difficulty.
    /// </summary>
    public class TrackData : global::TrackData {
        public int[] Tracks { get { return tracks; } }
        public int Difficulty { get { return difficulty; } }
    }

    public class LevelData {
        public int ID;
        public int Lenth;
        public int[] LvData;
    }

    public class ModelData {
        public int Id;
        public int Sets;
        public ModState State;
        public UlCondition Condition;
        public int ConCtrl;
    }

    public enum ModState { _Not_unlocked, _Unlocked }

    // _Sign models come from the sign-in rewards only.
    public enum UlCondition { _Coin, _Level, _Video, _Sign }

    public static List<LevelData> levels;
    public static List<ModelData> models;
    static List<TrackData> tracks;

    static JsonWorker() {
        Load ( );
    }

    static void Load() {
        // Both assets must sit in a Resources folder and each must hold a JSON array, since they
        // are read into lists.
        levels = JsonMapper.ToObject<List<LevelData>> ( Resources.Load<TextAsset> ( "levels" ).text );
        tracks = JsonMapper.ToObject<List<TrackData>> ( Resources.Load<TextAsset> ( "tracks" ).text );
        string path = Path.Combine ( Application.persistentDataPath , "models.json" );
        // A saved file wins over the bundled asset, so after the first SaveModels the bundled
        // models data is no longer read.
        if (File.Exists ( path ))
            models = JsonMapper.ToObject<List<ModelData>> ( File.ReadAllText ( path ) );
        else
            models = JsonMapper.ToObject<List<ModelData>> ( Resources.Load<TextAsset> ( "models" ).text );
    }

    public static LevelData GetLevelByID(int id) {
        // Matches on the ID field, not the list position, and gives null when no level has that
        // ID.
        return levels.Find ( l => l.ID == id );
    }

    public static List<TrackData> GetTracks(int difficulty) {
        // Gives an empty list, not null, when no track has that difficulty.
        return tracks.FindAll ( t => t.difficulty == difficulty );
    }

    public static List<ModelData> GetModelsUnlocked() {
        return models.FindAll ( m => m.State == ModState._Unlocked );
    }

    public static ModelData GetModelBySetId(int set, int id) {
        // A model is found by the pair of set and id together; null if no model has both.
        return models.Find ( m => m.Sets == set && m.Id == id );
    }

    public static void SaveModels() {
        File.WriteAllText ( Path.Combine ( Application.persistentDataPath , "models.json" ) , JsonMapper.ToJson ( models ) );
    }

    /// <summary>
    /// Saves [itemID, num] of every inventory slot, in slot order.
    /// </summary>
    public static void SaveInventroy() {
        List<Slot> slots = GameControl.instance.inventroy.slots;
        // One pair per slot, kept in slot order, so pair i always belongs to slot i; an empty
        // inventory saves an empty array.
        int[][] items = new int[slots.Count][];
        for (int i = 0; i < slots.Count; i++)
            items[i] = new int[] { slots[i].itemID , slots[i].num };
        File.WriteAllText ( Path.Combine ( Application.persistentDataPath , "inventroy.json" ) , JsonMapper.ToJson ( items ) );
    }

    /// <summary>
    /// The saved [itemID, num] pairs, or an empty array before the first save.
    /// </summary>
    public static int[][] LoadInventroy() {
        string path = Path.Combine ( Application.persistentDataPath , "inventroy.json" );
        if (!File.Exists ( path ))
            return new int[0][];
        return JsonMapper.ToObject<int[][]> ( File.ReadAllText ( path ) );
    }
}
