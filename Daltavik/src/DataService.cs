/*
 * Owns the single SQLite connection to gamedata.db in the Android app files directory. When no
 * copy exists yet, the constructor copies the packed database out of the APK assets, records the
 * running app version in PlayerPrefs, and then opens the file read-write. The first read of
 * instance builds the service. If the recorded version differs from the current one, it snapshots
 * user decks, units, stages and quests so MigrateDatabase can replace the file with the new packed
 * copy and put the player's data back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SQLite4Unity3d;
using System;
using System.Linq;
using Daltavik.Database.Schema;

public class DataService
{
    private static readonly string APP_VERSION_KEY = "APP_VERSION";
    private static DataService _instance = null;

    private string filePath = null;

    public Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();

    private SQLiteConnection _connection;

    public DataService(string databaseName)
    {
        var dbPath = Path.Combine(GetAndroidFileDir(), databaseName);

        // マスターDB更新チェック
        if (!File.Exists(dbPath))
        {
            // アプリケーションのバージョンを保存
            PlayerPrefs.SetString(APP_VERSION_KEY, ApplicatioVersion.version);
            // master db作成
            WWW wwwMasterDataDB = new WWW("jar:file://" + Application.dataPath + "!/assets/" + databaseName);
            // Spins until the read finishes; taking the bytes earlier would write a partial
            // database.
            while (!wwwMasterDataDB.isDone) { }
            File.WriteAllBytes(dbPath, wwwMasterDataDB.bytes);
        }

        _connection = new SQLiteConnection(dbPath, 
            SQLiteOpenFlags.Create |
            SQLiteOpenFlags.ReadWrite, false);
        filePath = dbPath;
    }

    public static DataService instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataService("gamedata.db");

                // A missing file has just been copied and stamped with the current version, so
                // migration runs only when an existing file predates this app version.
                if (IsNeedMigrate())
                {
                    var localDecks = _instance.connection.Table<TblUserDeck>().ToList();
                    var localUnits = _instance.connection.Table<TblUserUnit>().ToList();
                    var localStages = _instance.connection.Table<MstStage>().ToList();
                    var localQuests = _instance.connection.Table<MstQuest>().ToList();
                    MigrateDatabase(localDecks, localUnits, localStages, localQuests);
                }
            }
            return _instance;
        }
    }

    public SQLiteConnection connection
    {
        get
        {
            return _connection;
        }
    }

    public void Delete()
    {
        if (_instance != null)
        {
            _instance.connection.Close();
            // Clearing the static field makes the next read of instance build a fresh service.
            _instance = null;
        }
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }

    /// <summary>
    /// Removes only the file; an open connection to it is left as it is.
    /// </summary>
    public static void Delete(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public static void Init()
    {
        if (_instance != null)
        {
            _instance = new DataService("gamedata.db");
        }
    }

    public static void MigrateDatabase(List<TblUserDeck> decks, List<TblUserUnit> units, List<MstStage> stages, List<MstQuest> quests)
    {
        try
        {
            if (IsNeedMigrate())
            {
                // DBを削除して未移行のDBを再構築
                _instance.Delete();
                // Delete has already set _instance to null, so this does nothing, and the next
                // read of instance below builds the new service. That constructor finds no file,
                // so it copies the packed database and saves the current version, and the getter
                // does not migrate again.
                Init();

                // migrate
                instance.connection.DeleteAll<TblUserDeck>();
                instance.connection.DeleteAll<TblUserUnit>();

                // データを挿入
                instance.connection.InsertAll(decks);
                instance.connection.InsertAll(units);

                // マスターの新規情報を復帰
                var localStages = _instance.connection.Table<MstStage>().ToList();
                localStages.ForEach(v =>
                {
                    // A stage missing from the old snapshot keeps the flags from the new packed
                    // data.
                    var d = stages.Find(x => x.stage_id == v.stage_id);
                    if (d == null)
                    {
                        return;
                    }
                    v.is_new = d.is_new;
                    v.is_show = d.is_show;
                    _instance.connection.InsertOrReplace(v);
                });

                var localQuests = _instance.connection.Table<MstQuest>().ToList();
                localQuests.ForEach(v =>
                {
                    // Old quest progress is matched on both key columns; unmatched quests keep
                    // their packed values.
                    var d = quests.Find(x => x.stage_id == v.stage_id && x.quest_id == v.quest_id);
                    if (d == null)
                    {
                        return;
                    }
                    v.is_new = d.is_new;
                    v.clear_status = d.clear_status;
                    v.best_time = d.best_time;
                    _instance.connection.InsertOrReplace(v);
                });
            }
        }
        catch (Exception e)
        {
            // The project's Debug class takes precedence over UnityEngine's here. Its calls are
            // compiled out unless UNITY_EDITOR or DEVELOPMENT_BUILD is defined, so in other builds
            // a failed migration leaves no log.
            Debug.LogException(e);
        }
        
    }

    public static bool IsNeedMigrate()
    {
        var version = PlayerPrefs.GetString(APP_VERSION_KEY, string.Empty);
        // True when no version was ever saved or the saved one differs from the running app's
        // version.
        return string.IsNullOrEmpty(version) || version != ApplicatioVersion.version;
    }

    string GetAndroidFileDir()
    {
        // Asks the current Android activity for getFilesDir().getCanonicalPath() through JNI; each
        // using releases its Java reference.
        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (var filesDir = currentActivity.Call<AndroidJavaObject>("getFilesDir"))
                {
                    return filesDir.Call<string>("getCanonicalPath");
                }
            }
        }
    }

    public static string GetInnerPersistentDataPath()
    {
        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (var filesDir = currentActivity.Call<AndroidJavaObject>("getFilesDir"))
                {
                    return filesDir.Call<string>("getCanonicalPath");
                }
            }
        }
    }
}
