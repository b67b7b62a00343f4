/*
 * Holds the running AnimateClass instances and advances each of them every frame from the
 * manager's update hook. Renderer-bound animations added through AddAnimation are grouped per
 * SpriteRenderer in a dictionary that Initialize creates. Motions added through AddMotion sit in a
 * separate list, which SkipAnimation and HasEntries work on. Animations remove themselves by
 * calling RemoveAnimation from inside their own Update, so both collections are iterated over
 * copies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Animation Manager
/// </summary>
public class AnimationManager : Manager
{
    private bool m_hasInitialized;
    /// <summary>
    /// Renderer-bound animations grouped by renderer. This is null until Initialize and again after
    /// dispose, and while it is null nothing is added or updated.
    /// </summary>
    private Dictionary<SpriteRenderer, List<AnimateClass>> m_dictionary;
    /// <summary>
    /// Motion animations added by AddMotion. They are updated only while the dictionary exists.
    /// </summary>
    private List<AnimateClass> m_list = new List<AnimateClass>();

    public AnimationManager()
    {
        
    }

	#region Public Basic Methods

    /// <summary>
    /// Initialize
    /// </summary>
    override public void Initialize(params object[] param)
    {
        _Initialize();
    }

    /// <summary>
    /// UpdateManager update hook
    /// </summary>
    public override void UpdateManager(float dt)
    {
        _UpdateManager(dt);
    }

    /// <summary>
    /// Pause
    /// </summary>
    public override void PauseManager()
    {
    }

    /// <summary>
    /// Unpause
    /// </summary>
    public override void UnpauseManager()
    {
        _UnpauseManager();
    }

    /// <summary>
    /// Clean up memory
    /// </summary>
	public override void DisposeManager()
	{
        _DisposeManager();
	}

    /// <summary>
    /// Returns whether the instance is initialized or not
    /// </summary>
	public override bool HasInitialized()
	{
		return _HasInitialized();
	}

	#endregion

	#region Private implementation

    /// <summary>
    /// Initialize
    /// </summary>
    private void _Initialize()
    {
        // The dictionary is created only if it is absent, so calling Initialize again keeps the
        // animations already stored.
        _NewInitialize();
        m_hasInitialized = true;

        if (GameManager.Instance == null)
        {
            return;
        }

        if (SceneManager.Instance.CurrentScene != GameScene.Instance)
        {
            return;
        }
    }

    private void _UpdateManager(float dt)
    {
        if (GameManager.Instance == null)
        {
            return;
        }

        if (GameManager.Instance.IsIdle && m_list.Count > 0)
        {

        }

        _UpdateAnimations(dt);
    }

    private void _UnpauseManager()
    {
    }

    /// <summary>
    /// Clean up memory
    /// </summary>
    private void _DisposeManager()
    {
        // Dropping the dictionary stops all updates, including those for the motion list, because
        // _UpdateAnimations returns early while the dictionary is null.
        m_dictionary = null;
        base.DisposeManager();
    }

    private bool _HasInitialized()
    {
        return m_hasInitialized;
    }

    private void _NewInitialize()
    {
        if (m_dictionary == null)
        {
            m_dictionary = new Dictionary<SpriteRenderer, List<AnimateClass>>();
        }
    }

    private void _UpdateAnimations(float dt)
    {
        if (m_dictionary == null)
        {
            return;
        }

        // Destroyed renderers compare equal to null in Unity, so their animations are skipped but
        // stay in the dictionary.
        foreach (SpriteRenderer renderer in m_dictionary.Keys)
        {
            if (renderer != null)
            {
                // A copy of the list is iterated, so an animation that removes itself during
                // Update does not disturb the enumeration.
                List<AnimateClass> list = m_dictionary[renderer].ToList();

                foreach (AnimateClass anim in list)
                {
                    if (anim != null)
                    {
                        anim.Update(dt);
                    }
                }
            }
        }

        foreach (AnimateClass anim in m_list.ToList())
        {
            if (anim != null)
            {
                anim.Update(dt);
            }
        }
    }

	private void _AddInstance(AnimateClass anim)
	{
        if (m_dictionary == null || anim == null || anim.SRenderer == null)
        {
            return; 
        }

        List<AnimateClass> list = null;

        // Several animations can share one renderer. Each is appended to that renderer's list, and
        // all of them run every frame.
        if (m_dictionary.ContainsKey(anim.SRenderer))
        {
            m_dictionary[anim.SRenderer].Add(anim);
        }
        else
        {
            list = new List<AnimateClass>();
            list.Add(anim);
            m_dictionary.Add(anim.SRenderer, list);
        }
	}

    private void _RemoveInstance(AnimateClass anim)
    {
        if (anim == null)
        {
            return;
        }

        if (m_dictionary != null && anim.SRenderer != null && m_dictionary.ContainsKey(anim.SRenderer))
        {
            // The animation is removed from whichever collection holds it, so RemoveAnimation
            // works for entries from both AddAnimation and AddMotion.
            m_dictionary[anim.SRenderer].Remove(anim);
        }

        if (m_list.Contains(anim))
        {
            m_list.Remove(anim);
        }

        anim = null;
    }

    #endregion

    #region PUBLIC

    public void AssignUnitSpritesNew(SpriteRenderer renderer, RaceID race)
    {
        // Cycles the race's sprites, changing frame every 0.1 seconds.
        _AddInstance(new AnimateClass(renderer, ResourceLoader.GetSpriteIDs(race), AnimateClass.Behavior.CycleSprite, 0.1f));
    }

    public void AddAnimation(AnimateClass anim)
    {
        _AddInstance(anim);
    }

    public List<AnimateClass> AnimList
    {
        get { return m_list; }
    }

    public void AddMotion(AnimateClass anim)
    {
        m_list.Add(anim);
    }

    public bool HasEntries()
    {
        return m_list.Count > 0;
    }

    public void RemoveAnimation(AnimateClass anim)
    {
        _RemoveInstance(anim);
    }

    /// <summary>
    /// Drops every animation on the renderer at once, and none of them gets the chance to restore
    /// its sprite or color.
    /// </summary>
    public void RemoveAnimation(SpriteRenderer rend)
    {
        if (rend == null)
        {
            return;
        }
        if (m_dictionary.ContainsKey(rend))
        {
            m_dictionary.Remove(rend);
        }
    }

    /// <summary>
    /// FinishAnimation only jumps each motion to its end state. The removal happens during its next
    /// Update.
    /// </summary>
    public void SkipAnimation()
    {
        foreach (AnimateClass anim in m_list.ToList())
        {
            anim.FinishAnimation();
        }
    }

    #endregion
}
