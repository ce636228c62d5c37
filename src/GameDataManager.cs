/*
 * Saves and loads gameData as JSON, one file per archive in a Save folder under the persistent
 * data path. The file is picked from GameMainData.curReadedArchiveName on each call, so that name
 * must be set before Save or Load. GetAllFiles lists that folder.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 存档管理：每个存档一个文件，放在 persistentDataPath 下的 Save 文件夹
/// </summary>
public class GameDataManager : BaseManager<GameDataManager>
{
    //没有选过存档时使用的存档名
    const string defaultArchiveName = "shaodata";
    const string extension = ".json";

    public GameData gameData = new GameData();

    string SaveFolder
    {
        get { return Path.Combine(Application.persistentDataPath, "Save"); }
    }

    //当前存档文件：已读取的存档名，没有时用默认名
    string ArchivePath
    {
        get
        {
            // A name of "slot1" gives Save/slot1.json, while a null or empty name falls back to
            // shaodata.json.
            string archiveName = string.IsNullOrEmpty(GameMainData.curReadedArchiveName) ? defaultArchiveName : GameMainData.curReadedArchiveName;
            return Path.Combine(SaveFolder, archiveName + extension);
        }
    }

    public void Save()
    {
        // Creates the folder on the first save and does nothing when it already exists, so the
        // write never hits a missing folder.
        Directory.CreateDirectory(SaveFolder);
        File.WriteAllText(ArchivePath, JsonUtility.ToJson(gameData));
    }

    /// <summary>
    /// 存档不存在时得到新的玩家数据
    /// </summary>
    public void Load()
    {
        if (File.Exists(ArchivePath))
        {
            gameData = JsonUtility.FromJson<GameData>(File.ReadAllText(ArchivePath));
        }
        else
        {
            gameData = new GameData();
        }
    }

    /// <summary>
    /// 所有存档的文件名（带扩展名），按名字排序
    /// </summary>
    public string[] GetAllFiles()
    {
        if (!Directory.Exists(SaveFolder))
        {
            return new string[0];
        }
        string[] files = Directory.GetFiles(SaveFolder);
        for (int i = 0; i < files.Length; i++)
        {
            files[i] = Path.GetFileName(files[i]);
        }
        Array.Sort(files);
        return files;
    }
}
