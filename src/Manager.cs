/*
 * Base class for a tree of managers. AddUnit links a child both ways: it stores the parent in
 * m_boss, appends the child to m_listManagers and parents its transform. RemoveUnit undoes all
 * three. The virtual hooks do nothing by default, HasInitialized reports false, and DisposeManager
 * destroys the whole GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager : MonoBehaviour
{
    protected Manager m_boss;
    protected List<Manager> m_listManagers;

    public virtual void Initialize(params object[] param) { }

    public virtual void UpdateManager(float dt) { }

    public virtual void PauseManager() { }

    public virtual void UnpauseManager() { }

    public virtual void DisposeManager()
    {
        ResourceLib.SafeDestroy(this.gameObject);
    }

    public virtual bool HasInitialized()
    {
        return false;
    }

    public Manager Boss
    {
        get
        {
            return m_boss;
        }
    }

    public void SetBoss(Manager boss)
    {
        if (boss == null)
        {
            return;
        }

        boss.AddUnit(this);
    }

    public bool RemoveBoss()
    {
        if (m_boss == null)
        {
            return false;
        }

        return m_boss.RemoveUnit(this);
    }

    public void AddUnit(Manager unit)
    {
        if (unit == null)
        {
            return;
        }

        if (m_listManagers == null)
        {
            m_listManagers = new List<Manager>();
        }

        unit.m_boss = this;
        m_listManagers.Add(unit);

        unit.transform.parent = transform;
    }

    public bool RemoveUnit(Manager unit)
    {
        if (unit == null)
        {
            return false;
        }

        if (m_listManagers == null)
        {
            return false;
        }

        if (!m_listManagers.Contains(unit))
        {
            return false;
        }

        unit.m_boss = null;
        m_listManagers.Remove(unit);
        unit.transform.parent = null;

        // The list is dropped when it empties, so code reading m_listManagers must handle null
        // both before the first unit is added and after the last one is removed.
        if (m_listManagers.Count == 0)
        {
            m_listManagers = null;
        }

        return true;
    }
};
