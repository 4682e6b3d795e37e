using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One loaded bundle of ResourceMng. Its main asset is shared; for a Component type every
/// GetInstance hands out an instance of its own, and Restore parks it for the next request.
/// </summary>
public class BundleContainer
{
    private Type m_type;
    private string m_name;
    private AssetBundle m_bundle;
    private UnityEngine.Object m_mainAsset;

    /// <summary>
    /// Instances given back by Restore, ready to be handed out again.
    /// </summary>
    private Stack<Component> m_pool = new Stack<Component>();

    /// <summary>
    /// Instances handed out and not yet restored.
    /// </summary>
    private int m_usedCount = 0;

    public BundleContainer(Type type, string name, AssetBundle bundle)
    {
        m_type = type;
        m_name = name;
        m_bundle = bundle;
    }

    /// <summary>
    /// True while any instance is out.
    /// </summary>
    public bool IsUsed
    {
        get { return m_usedCount > 0; }
    }

    /// <summary>
    /// The bundle's main asset, shared by every request.
    /// </summary>
    public UnityEngine.Object GetMainAsset()
    {
        if (m_mainAsset == null && m_bundle != null)
        {
            m_mainAsset = m_bundle.mainAsset;
        }

        return m_mainAsset;
    }

    /// <summary>
    /// An instance of a Component-type main asset: a parked one when there is one, else a new
    /// copy. Null for other types.
    /// </summary>
    public Component GetInstance()
    {
        if (!m_type.IsSubclassOf(typeof(Component)))
        {
            return null;
        }

        Component instance = null;

        while (m_pool.Count > 0 && instance == null)
        {
            instance = m_pool.Pop();
        }

        if (instance == null)
        {
            // A loaded prefab comes as its GameObject; the component asked for is on it.
            GameObject prefab = GetMainAsset() as GameObject;
            Component original = (prefab != null) ? prefab.GetComponent(m_type) : null;
            if (original == null)
            {
                Debug.LogError("BundleContainer: no " + m_type.Name + " in bundle " + m_name);
                return null;
            }

            GameObject go = UnityEngine.Object.Instantiate(original.gameObject) as GameObject;
            go.name = original.gameObject.name;
            instance = go.GetComponent(m_type);
        }
        else
        {
            NGUITools.SetActive(instance.gameObject, true);
        }

        m_usedCount++;

        return instance;
    }

    /// <summary>
    /// Takes an instance back; the caller has already parked it.
    /// </summary>
    public void Restore(Component obj)
    {
        if (obj == null)
        {
            return;
        }

        if (m_usedCount > 0)
        {
            m_usedCount--;
        }

        m_pool.Push(obj);
    }

    /// <summary>
    /// Destroys the parked instances and unloads the bundle; the assets still referenced stay
    /// until Resources.UnloadUnusedAssets finds them unused.
    /// </summary>
    public void Clear()
    {
        foreach (Component obj in m_pool)
        {
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj.gameObject);
            }
        }

        m_pool.Clear();
        m_usedCount = 0;
        m_mainAsset = null;

        if (m_bundle != null)
        {
            m_bundle.Unload(false);
            m_bundle = null;
        }
    }
}
