/*
 * Keeps three static in-memory lists of collected ids (StoryList, PictureList, JewelList) and
 * mirrors each new id into the save data as a dash-terminated string. SetThing adds an id to both
 * the list and the matching gameData string, once only. InitLoaded rebuilds one list from such a
 * string after a load, and ClearAllList empties all three for a new game. GetSpecifyNumberGem
 * reads JewelList to check whether a run of consecutive gem ids has been collected. The lists are
 * static, so they keep their contents across scenes until they are cleared or reloaded.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 负责管理存档
/// </summary>
public static class ArchiveManager
{
    /// <summary>
    /// 已获取的重要物品列表
    /// </summary>
    public static List<ThingManager.重要物品> JewelList = new List<ThingManager.重要物品>();

    /// <summary>
    /// 已获取剧情列表
    /// </summary>
    public static List<ThingManager.剧情> StoryList = new List<ThingManager.剧情>();

    /// <summary>
    /// 已获取壁画列表
    /// </summary>
    public static List<ThingManager.壁画> PictureList = new List<ThingManager.壁画>();

    /// <summary>
    /// 储存物品
    /// </summary>
    public static void SetThing(ThingManager.MySaveType saveType, int id)
    {
        // The Contains check runs before anything is written, so a repeated id returns early and
        // reaches the save string only once. For example, calling SetThing(壁画, 3) twice leaves a
        // single "3-" in PictureData.
        switch (saveType)
        {
            case ThingManager.MySaveType.剧情:
                if (StoryList.Contains((ThingManager.剧情)id))
                {
                    return;
                }
                else
                {
                    StoryList.Add((ThingManager.剧情)id);
                    // Each id is followed by "-", so ids 2 then 5 give "2-5-". InitLoaded splits
                    // on that separator and drops the empty piece after the final dash.
                    BaseManager<GameDataManager>.Instance.gameData.ThingsStoryData += id + "-";
                }
                break;
            case ThingManager.MySaveType.壁画:
                if (PictureList.Contains((ThingManager.壁画)id))
                {
                    return;
                }
                else
                {
                    PictureList.Add((ThingManager.壁画)id);
                    BaseManager<GameDataManager>.Instance.gameData.PictureData += id + "-";
                }
                break;
            case ThingManager.MySaveType.重要物品:
                if (JewelList.Contains((ThingManager.重要物品)id))
                {
                    return;
                }
                else
                {
                    JewelList.Add((ThingManager.重要物品)id);
                    BaseManager<GameDataManager>.Instance.gameData.JewelData += id + "-";
                }
                break;
            // Any other save type is ignored and nothing is stored.
            default:
                break;
        }
    }

    /// <summary>
    /// 获取特定类型，指定数量的宝石碎片
    /// </summary>
    public static bool GetSpecifyNumberGem(ThingManager.宝石类型 type, int count)
    {
        // Each colour starts from a fixed base id and checks the first count ids from there,
        // returning false at the first one missing from JewelList. For example, 绿宝石 with count 3
        // checks 宝石4, 宝石4 + 1 and 宝石4 + 2.
        switch (type)
        {
            case ThingManager.宝石类型.黄宝石:
                for (int i = 0; i < count; i++)
                {
                    ThingManager.重要物品 temp = ThingManager.重要物品.宝石1 + i;
                    if (!JewelList.Contains(temp))
                    {
                        return false;
                    }
                }
                break;
            case ThingManager.宝石类型.绿宝石:
                for (int i = 0; i < count; i++)
                {
                    ThingManager.重要物品 temp = ThingManager.重要物品.宝石4 + i;
                    if (!JewelList.Contains(temp))
                    {
                        return false;
                    }
                }
                break;
            case ThingManager.宝石类型.红宝石:
                for (int i = 0; i < count; i++)
                {
                    ThingManager.重要物品 temp = ThingManager.重要物品.宝石7 + i;
                    if (!JewelList.Contains(temp))
                    {
                        return false;
                    }
                }
                break;
            case ThingManager.宝石类型.蓝宝石:
                for (int i = 0; i < count; i++)
                {
                    ThingManager.重要物品 temp = ThingManager.重要物品.宝石10 + i;
                    if (!JewelList.Contains(temp))
                    {
                        return false;
                    }
                }
                break;
            case ThingManager.宝石类型.橙宝石:
                for (int i = 0; i < count; i++)
                {
                    ThingManager.重要物品 temp = ThingManager.重要物品.宝石13 + i;
                    if (!JewelList.Contains(temp))
                    {
                        return false;
                    }
                }
                break;
            default:
                break;
        }

        // Reached when every checked id is present. It is also reached when nothing was checked: a
        // count of zero or less, or a colour not listed above.
        return true;
    }

    /// <summary>
    /// Only the in-memory lists are emptied; the gameData strings are not touched here.
    /// </summary>
    public static void ClearAllList()
    {
        StoryList.Clear();
        PictureList.Clear();
        JewelList.Clear();
    }

    /// <summary>
    /// Rebuilds the list for one save type, clearing it first so that an empty string leaves it
    /// empty. Pieces that fail int.TryParse, such as the empty piece after the trailing "-", become
    /// -1 and are skipped, and so are repeats. For example, "1-4-4-" yields [1, 4].
    /// </summary>
    public static void InitLoaded(string myLoaded, ThingManager.MySaveType saveType)
    {
        switch (saveType)
        {
            case ThingManager.MySaveType.剧情:
                StoryList.Clear();
                if (myLoaded == string.Empty)
                    return;
                string[] stories = myLoaded.Split('-');
                for (int i = 0; i < stories.Length; i++)
                {
                    int temp;
                    if (!int.TryParse(stories[i], out temp))
                        temp = -1;
                    if (temp != -1 && !StoryList.Contains((ThingManager.剧情)temp))
                    {
                        StoryList.Add((ThingManager.剧情)temp);
                    }
                }
                break;
            case ThingManager.MySaveType.壁画:
                PictureList.Clear();
                if (myLoaded == string.Empty)
                    return;
                string[] pics = myLoaded.Split('-');
                for (int i = 0; i < pics.Length; i++)
                {
                    int temp;
                    if (!int.TryParse(pics[i], out temp))
                        temp = -1;
                    if (temp != -1 && !PictureList.Contains((ThingManager.壁画)temp))
                    {
                        PictureList.Add((ThingManager.壁画)temp);
                    }
                }
                break;
            case ThingManager.MySaveType.重要物品:
                JewelList.Clear();
                if (myLoaded == string.Empty)
                    return;
                string[] jewels = myLoaded.Split('-');
                for (int i = 0; i < jewels.Length; i++)
                {
                    int temp;
                    if (!int.TryParse(jewels[i], out temp))
                        temp = -1;
                    if (temp != -1 && !JewelList.Contains((ThingManager.重要物品)temp))
                    {
                        JewelList.Add((ThingManager.重要物品)temp);
                        // Loading key item id 0 also sets GameMainData.isGetNecklace. GameMain
                        // resets that flag to false before calling this, so the flag follows the
                        // save.
                        if (temp == 0)
                        {
                            GameMainData.isGetNecklace = true;
                        }
                    }
                }
                break;
            default:
                break;
        }
    }
}
