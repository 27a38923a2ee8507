/*
 * Pools GameObject copies by prefab name. Idle copies sit inactive under this manager in m_Cache,
 * and copies handed out are tracked in m_Using. InstantiateObject moves a copy from the idle pool
 * to m_Using and creates a copy first if the pool is empty. DestroyObject moves it back after an
 * optional delay. PreLoad fills a pool ahead of time, and Clear destroys idle copies only. The
 * manager is a singleton kept across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SSCacheManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by prefab.name, so two different prefabs with the same name share one pool.
    /// </summary>
    private Dictionary<string, List<GameObject>> m_Cache = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// An object leaves this list only through DestroyObject.
    /// </summary>
    private Dictionary<string, List<GameObject>> m_Using = new Dictionary<string, List<GameObject>>();
    private static SSCacheManager m_Instance;

    public static SSCacheManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Finds a manager already in the scene or creates one on a new persistent
                // GameObject, so this getter never returns null.
                m_Instance = FindObjectOfType(typeof(SSCacheManager)) as SSCacheManager;
                if (m_Instance == null)
                {
                    GameObject go = new GameObject("CacheManager");
                    DontDestroyOnLoad(go);
                    m_Instance = go.AddComponent<SSCacheManager>();                   

                }
            }
            return m_Instance;
        }
    }
    
    void Awake()
    {
        // Keeps the first instance and destroys the whole GameObject of any later copy, so the
        // pools are never split between managers.
        if (m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    void OnEnable()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    void OnDestroy()
    {
        // Clearing the static reference makes the next Instance call find or create a manager
        // instead of returning a destroyed one.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
    
    // Preload
    public void PreLoad(GameObject prefab, int quantity)
    {
        string k = prefab.name;
        if (!m_Cache.ContainsKey(k))
        {
            m_Cache.Add(k, new List<GameObject>());
        }

        // A quantity of zero or less only makes sure the empty pool exists. For example,
        // PreLoad(prefab, 3) adds three inactive copies.
        for (int i = 0; i < quantity; i++)
        {
            GameObject go = CreateObject(k, prefab);
            go.SetActive(false);
        }
    }
    
    // Instantiate object have been cached before
    public GameObject InstantiateObject(GameObject prefab)
    {
        string k = prefab.name;

        if (!m_Cache.ContainsKey(k))
        {
            m_Cache.Add(k, new List<GameObject>());
        }
        // CreateObject puts the new copy straight into the pool, so the next line always finds an
        // element.
        if (m_Cache[k].Count == 0)
        {
            CreateObject(k, prefab);
        }
        // Takes the oldest idle copy. It keeps the parent and transform it had while cached.
        GameObject go = m_Cache[k][0];
        m_Cache[k].RemoveAt(0);

        if (!m_Using.ContainsKey(k))
        {
            m_Using.Add(k, new List<GameObject>());
        }
        m_Using[k].Add(go);
        go.SetActive(true);

        return go;
    }
    
    /// <summary>
    /// Destroys the object coroutine. The game object will be inactive and cached to reuse later
    /// </summary>
    /// <param name="go">Game object.</param>
    /// <param name="time">Action time.</param>
    public void DestroyObject(GameObject go, float time = 0f)
    {
        // The coroutine runs on this manager, so it keeps running even if go itself is disabled.
        StartCoroutine(IEDestroyObject(go, time));
    }
    
    /// <summary>
    /// Destroys the object coroutine.
    /// Private function, don't call this function
    /// </summary>
    /// <returns>The destroy object.</returns>
    /// <param name="go">Go.</param>
    /// <param name="time">Time.</param>
    private IEnumerator IEDestroyObject(GameObject go, float time)
    {
        if (time > 0)
        {
            yield return new WaitForSeconds(time);
        }
        // Searches every in-use list for go and stops at the first match. An object that was never
        // handed out, or that was already returned, matches nothing and is left as it is.
        foreach (var item in m_Using)
        {
            if (m_Using[item.Key].Contains(go))
            {
                if (!m_Cache.ContainsKey(item.Key))
                {
                    m_Cache.Add(item.Key, new List<GameObject>());
                }
                go.SetActive(false);
                // Reparenting under the persistent manager keeps idle copies alive when the scene
                // changes.
                go.transform.parent = this.transform;
                m_Using[item.Key].Remove(go);
                m_Cache[item.Key].Add(go);
                break;
            }
        }
    }
    
    // Clear cache
    public void Clear()
    {
        // Only idle copies are destroyed. Objects in m_Using stay alive and stay tracked, which is
        // why the warning is logged.
        foreach (KeyValuePair<string, List<GameObject>> ca in m_Cache)
        {
            foreach (GameObject go in ca.Value)
            {
                Destroy(go);
            }
        }
        m_Cache.Clear();
        if (m_Using.Count > 0)
        {
            Debug.LogWarning("Some of gameobjects which have been using will not be destroyed");
        }
    }
    
    private GameObject CreateObject(string key, GameObject prefab)
    {
        // Each new copy is added to the idle pool and reset to the manager's local origin with
        // unit scale and no rotation.
        GameObject go = Instantiate(prefab) as GameObject;
        m_Cache[key].Add(go);
        go.transform.parent = this.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        
        return go;
    }
}
