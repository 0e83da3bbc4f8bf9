/*
 * Caches loaded resources of one type in groups keyed by an int, each group mapping a resource
 * path to what Resources.Load returned, so a whole group can be dropped at once with UnLoad. Get2
 * loads on a miss and stores the result; Get and Has only read the cache. LoadUncompressed starts
 * a coroutine that waits one frame, loads every name through Get2 and then runs the callback. The
 * constructor stores each new instance as the static Instance, so the component constructed last
 * is the one Instance returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理基类：按组加载、缓存、卸载一类资源（贴图、声音）
/// </summary>
public class ResourceMgr<TRes, TMgr> : MonoBehaviour where TRes : UnityEngine.Object where TMgr : ResourceMgr<TRes, TMgr>
{
    protected static TMgr _instance;

    /// <summary>
    /// The outer key is the group id; the inner dictionary maps a resource path to the loaded
    /// object, which may be null.
    /// </summary>
    private readonly Dictionary<int, Dictionary<string, TRes>> m_Groups = new Dictionary<int, Dictionary<string, TRes>>();

    public static TMgr Instance
    {
        get
        {
            return _instance;
        }
    }

    protected ResourceMgr()
    {
        _instance = (TMgr)this;
    }

    /// <summary>
    /// Creates and registers an empty group on first use, so even Get and Has add an empty group
    /// for an id never seen before.
    /// </summary>
    private Dictionary<string, TRes> Group(int groupId)
    {
        Dictionary<string, TRes> group;
        if (!m_Groups.TryGetValue(groupId, out group))
        {
            group = new Dictionary<string, TRes>();
            m_Groups[groupId] = group;
        }
        return group;
    }

    /// <summary>
    /// 取资源，没加载过就加载进这一组
    /// </summary>
    public TRes Get2(string name, int groupId)
    {
        Dictionary<string, TRes> group = Group(groupId);
        TRes res;
        if (!group.TryGetValue(name, out res))
        {
            res = Resources.Load<TRes>(name);
            // The result is stored even when it is null, so Has then reports true and later calls
            // do not try the load again.
            group[name] = res;
        }
        return res;
    }

    public TRes Get(string name, int groupId)
    {
        TRes res;
        return Group(groupId).TryGetValue(name, out res) ? res : null;
    }

    public bool Has(string name, int groupId)
    {
        return Group(groupId).ContainsKey(name);
    }

    public void LoadUncompressed(string name, int groupId, Action<TRes> callback)
    {
        // The single-name form wraps the list form and reads its result back with Get once the
        // group has been filled.
        LoadUncompressed(new List<string> { name }, groupId, () =>
        {
            if (callback != null)
            {
                callback(Get(name, groupId));
            }
        });
    }

    public void LoadUncompressed(List<string> names, int groupId, Action callback)
    {
        StartCoroutine(Load(names, groupId, callback));
    }

    /// <summary>
    /// 和资源加载一样，下一帧才加载好回调
    /// </summary>
    private IEnumerator Load(List<string> names, int groupId, Action callback)
    {
        // Waiting one frame means the callback never runs inside the call that started the load.
        yield return null;
        foreach (string name in names)
        {
            Get2(name, groupId);
        }
        if (callback != null)
        {
            callback();
        }
    }

    public void UnLoad(int groupId)
    {
        // Forgets the whole group's cache entries; a later Get2 for the same names loads them
        // again.
        m_Groups.Remove(groupId);
    }
}
