/*
 * Shared store of world, task-map and NPC configuration. Init copies the arrays and indexes NPCs
 * by ID. The lists of maps per world and NPCs per map are built on first request and then cached.
 * Init does not clear those caches, so lists cached before a second Init are still returned
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapMgr
{
    public List<WorldMapItem> worldMapList;
    public List<TaskMapItem> taskMapList;
    public List<NPCItem> npcList;
    public Dictionary<int, NPCItem> npcDictionary;

    /// <summary>
    /// Caches filled by GetMapsByWorldID and GetNpcsByMapID. Empty results are cached too.
    /// </summary>
    private Dictionary<int, List<TaskMapItem>> _worldList = new Dictionary<int, List<TaskMapItem>>();
    private Dictionary<int, List<NPCItem>> _mapList = new Dictionary<int, List<NPCItem>>();

    public WorldMapMgr() { }

    private static WorldMapMgr _instance = null;
    public static WorldMapMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new WorldMapMgr();
        }
        return _instance;
    }

    public void Init(WorldMapData worldmap, TaskMapData taskmap, NPCData npc)
    {
        worldMapList = new List<WorldMapItem>(worldmap.data);
        taskMapList = new List<TaskMapItem>(taskmap.data);
        npcList = new List<NPCItem>(npc.data);
        npcDictionary = new Dictionary<int, NPCItem>();
        foreach (NPCItem item in npcList)
        {
            npcDictionary[item.ID] = item;
        }
    }

    public bool initok
    {
        get
        {
            return worldMapList != null && taskMapList != null && npcList != null;
        }
    }

    public List<TaskMapItem> GetMapsByWorldID(int worldid)
    {
        // Repeated calls return the same list instance, so a caller that modifies it changes the
        // cache.
        if (_worldList.ContainsKey(worldid))
        {
            return _worldList[worldid];
        }

        List<TaskMapItem> list = new List<TaskMapItem>();
        foreach (TaskMapItem map in taskMapList)
        {
            if (map.WorldID == worldid)
            {
                list.Add(map);
            }
        }
        _worldList[worldid] = list;
        return list;
    }

    public List<NPCItem> GetNpcsByMapID(int mapid)
    {
        if (_mapList.ContainsKey(mapid))
        {
            return _mapList[mapid];
        }

        List<NPCItem> list = new List<NPCItem>();
        foreach (NPCItem npc in npcList)
        {
            // Dynamic NPCs are left out of the per-map list but can still be found through
            // FindNpc.
            if (!npc.IsDynamicNpc && npc.MapID == mapid)
            {
                list.Add(npc);
            }
        }
        _mapList[mapid] = list;
        return list;
    }

    public NPCItem FindNpc(int npcid)
    {
        if (!npcDictionary.ContainsKey(npcid))
        {
            return null;
        }
        return npcDictionary[npcid];
    }

    public WorldMapItem FindWorld(int worldid)
    {
        foreach (WorldMapItem world in worldMapList)
        {
            if (world.ID == worldid)
            {
                return world;
            }
        }
        return null;
    }

    public TaskMapItem FindMap(int mapid)
    {
        foreach (TaskMapItem map in taskMapList)
        {
            if (map.ID == mapid)
            {
                return map;
            }
        }
        return null;
    }

    public WorldMapItem FirstWorld()
    {
        // Throws ArgumentOutOfRangeException when the world list is empty.
        return worldMapList[0];
    }

    /// <summary>
    /// Returns the open map from the first world in list order that has one for this level, or
    /// null.
    /// </summary>
    public TaskMapItem GetOpenTaskMap(int lv)
    {
        foreach (WorldMapItem item in this.worldMapList)
        {
            TaskMapItem task = item.GetOpenTaskMap(lv);
            if (task != null)
            {
                return task;
            }
        }

        return null;
    }
}
