/*
 * Runs one animation per instance on a sprite renderer or a game object, advanced by repeated
 * Update calls with the elapsed time of the frame. Each renderer constructor records the
 * renderer's starting sprite and color as the reference state and fixes one Behavior, and Update
 * dispatches on that Behavior to a private step method. Timed behaviors count m_duration and
 * m_intervalCounter down by dt. Most of them restore the reference state when finished and ask the
 * current scene's AnimManager to remove this instance. Motion behaviors move m_body toward targets
 * at m_speed units per second, and FinishAnimation jumps some of them straight to their end state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Animate class, used by AnimationManager
/// </summary>
public class AnimateClass
{
    /// <summary>
    /// Each value selects a step method in Update, and FadeOut and FadeIn share one.
    /// </summary>
    public enum Behavior
    {
        ChangeSprite,
        CycleSprite,
        CycleSpriteSpecial,
        Toggle,
        Blink,
        FadeOut,
        FadeIn,
        ChangeTint,
        FadeTint,
        ToggleTint,
        Move,
        Bounce,
        MoveMiniShip,
        MoveMiniShipRev,
        Size,
    }

    private SpriteRenderer m_renderer;
    private Sprite m_sprite;
    private Sprite[] m_sprites;
    private float m_duration;
    private float m_interval;

    /// <summary>
    /// These three arrays are matched by position: the sprite indices where cycling pauses, how
    /// many extra intervals each one holds, and how many holds are still left in the current pass.
    /// </summary>
    private int[] m_specialIndex;
    private int[] m_specialIndexCount;
    private int[] m_specialIndexCounter;

    /// <summary>
    /// This is the time left before the next toggle or frame change. It starts at zero, so the
    /// first step fires on the first Update.
    /// </summary>
    private float m_intervalCounter;

    private Color m_altColor = new Color();
    private Color m_colorReference = new Color();
    private Sprite m_spriteReference;

    private GameObject m_body;
    private List<Vector3> m_targets;
    private Vector3 m_target = Vector3.zero;
    private float m_speed;
    private float m_bounce;

    /// <summary>
    /// Size has no case in Update, so an instance left at this default does nothing.
    /// </summary>
    private Behavior m_behavior = Behavior.Size;

    private Vector3 m_origLocalPos = Vector3.zero;

    #region Constants

    /// <summary>
    /// This is the lowered local y of the Person child, measured below the ship; the code uses it
    /// as -SHIP_HEIGHT.
    /// </summary>
    public const float SHIP_HEIGHT = 200f;
    private const string PERSON = "Person";

    #endregion

    /// <summary>
    /// Index of the frame currently shown by the cycling behaviors.
    /// </summary>
    private int spriteIndex = 0;
    /// <summary>
    /// Total fade time, used as the denominator of the fade ratio while m_duration counts down.
    /// </summary>
    private float m_durationReference = 0.0f;
    /// <summary>
    /// Becomes true once the Person child has been raised to local y 0 in the MoveMiniShip journey.
    /// </summary>
    private bool m_isUp = false;
    /// <summary>
    /// Index of the next waypoint in m_targets.
    /// </summary>
    private int m_targetIndex = 0;

    /// <summary>
    /// Always cycles, whatever behavior is passed. Sprites are resolved once here, so Update only
    /// swaps references.
    /// </summary>
    public AnimateClass(SpriteRenderer renderer, SpriteID[] spriteIDs, Behavior behaviorIsCycleSprite, float interval)
    {
        m_spriteReference = renderer.sprite;
        m_colorReference = renderer.color;
        m_renderer = renderer;
        m_sprites = new Sprite[spriteIDs.Length];

        for (int i = 0; i < spriteIDs.Length; i++)
        {
            m_sprites[i] = ResourceLoader.GetResource(spriteIDs[i]);
        }

        m_behavior = Behavior.CycleSprite;
        m_interval = interval;
    }

    /// <summary>
    /// Cycles like the plain constructor but can hold chosen frames longer: specialIndex[i] names a
    /// frame, and specialIndexCount[i] is how many extra intervals it holds.
    /// </summary>
    public AnimateClass(SpriteRenderer renderer, SpriteID[] spriteIDs, Behavior behaviorIsCycleSprite, float interval,
        int[] specialIndex, int[] specialIndexCount)
    {
        // Mismatched arrays return before any field is set, so m_behavior stays Size and Update
        // does nothing for this instance.
        if (specialIndex.Length != specialIndexCount.Length)
        {
            Debug.Log("LENGTH ERROR");
            return;
        }
        
        m_spriteReference = renderer.sprite;
        m_colorReference = renderer.color;
        m_renderer = renderer;
        m_sprites = new Sprite[spriteIDs.Length];

        for (int i = 0; i < spriteIDs.Length; i++)
        {
            m_sprites[i] = ResourceLoader.GetResource(spriteIDs[i]);
        }

        m_behavior = Behavior.CycleSpriteSpecial;
        m_interval = interval;
        m_specialIndex = new int[specialIndex.Length];
        m_specialIndexCount = new int[specialIndexCount.Length];
        m_specialIndexCounter = new int[specialIndexCount.Length];

        // The index and count arrays are kept by reference. The counters are copied element by
        // element, so decrementing them leaves the caller's counts intact.
        m_specialIndex = specialIndex;
        m_specialIndexCount = specialIndexCount;
        for (int i = 0; i < specialIndex.Length; i++)
            m_specialIndexCounter[i] = specialIndexCount[i];
    }


    /// <summary>
    /// Alternates between the renderer's current sprite and spriteID every interval for duration
    /// seconds.
    /// </summary>
    public AnimateClass(SpriteRenderer renderer, SpriteID spriteID, Behavior behaviorIsToggle, float interval, float duration)
    {
        m_spriteReference = renderer.sprite;
        m_colorReference = renderer.color;
        m_renderer = renderer;
        m_sprite = ResourceLoader.GetResource(spriteID);

        m_behavior = Behavior.Toggle;
        m_interval = interval;
        m_duration = duration;
    }
    
    /// <summary>
    /// Blinks by switching alpha every interval for duration seconds.
    /// </summary>
    public AnimateClass(SpriteRenderer renderer, Behavior behaviorIsBlink, float interval, float duration)
    {
        m_spriteReference = renderer.sprite;
        m_colorReference = renderer.color;
        m_renderer = renderer;

        m_behavior = Behavior.Blink;
        m_interval = interval;
        m_duration = duration;
    }

    /// <summary>
    /// Serves both FadeOut and FadeIn, taking the behavior from the argument. The duration is
    /// stored twice because one copy counts down while the other is the denominator of the alpha
    /// ratio.
    /// </summary>
    public AnimateClass(SpriteRenderer renderer, Behavior behaviorFade, float duration)
    {
        m_spriteReference = renderer.sprite;
        m_colorReference = renderer.color;
        m_renderer = renderer;

        m_behavior = behaviorFade;
        m_duration = duration;
        m_durationReference = duration;
        m_altColor = renderer.color;                // get 'full color' value
    }

    /// <summary>
    /// Alternates between the renderer's current color and colorTint every interval for duration
    /// seconds.
    /// </summary>
    public AnimateClass(SpriteRenderer renderer, Color colorTint, Behavior ToggleTint, float interval, float duration)
    {
        m_spriteReference = renderer.sprite;
        m_colorReference = renderer.color;
        m_renderer = renderer;

        m_altColor = colorTint;
        m_behavior = Behavior.ToggleTint;
        m_interval = interval;
        m_duration = duration;
    }

    public AnimateClass(SpriteRenderer renderer, Color colorTint, Behavior ChangeTint)
    {
        m_spriteReference = renderer.sprite;
        m_colorReference = renderer.color;
        m_renderer = renderer;

        m_altColor = colorTint;
        m_behavior = Behavior.ChangeTint;
    }

    /// <summary>
    /// duration is kept twice, one copy counting down and one as the total for the tint ratio.
    /// </summary>
    public AnimateClass(SpriteRenderer renderer, Color colorTint, Behavior FadeTint, float duration)
    {
        m_spriteReference = renderer.sprite;
        m_colorReference = renderer.color;
        m_renderer = renderer;

        m_altColor = colorTint;
        m_behavior = FadeTint;
        m_duration = duration;
        m_durationReference = duration;
    }

    /// <summary>
    /// Motion toward a single target, with the behavior taken from the argument.
    /// </summary>
    public AnimateClass(Behavior behavior, GameObject obj, Vector3 target, float speed)
    {
        m_behavior = behavior;
        m_body = obj;
        m_target = target;
        m_speed = speed;
    }

    /// <summary>
    /// The starting local position becomes the center of the oscillation, and bounce is its
    /// half-height.
    /// </summary>
    public AnimateClass(Behavior behavior, GameObject obj, float speed, float bounce)
    {
        m_behavior = behavior;
        m_body = obj;
        m_speed = speed;
        m_bounce = bounce;

        m_origLocalPos = obj.transform.localPosition;
    }

    public SpriteRenderer SRenderer
    {
        get { return m_renderer; }
    }

    /// <summary>
    /// Advances the animation by dt seconds. AnimationManager calls it each frame for every
    /// non-null stored instance.
    /// </summary>
    public void Update(float dt)
    {
        switch (m_behavior)
        {
            case Behavior.ChangeSprite:
                _ChangeSprites();
                break;
            case Behavior.Toggle:
                _ToggleSprite(dt);
                break;
            case Behavior.CycleSprite:
                _CycleSprites(dt);
                break;
            case Behavior.CycleSpriteSpecial:
                _CycleSpritesSpecial(dt);
                break;
            case Behavior.Blink:
                _BlinkSprite(dt);
                break;
            case Behavior.FadeOut:
            case Behavior.FadeIn:
                _FadeSprite(dt);
                break;
            case Behavior.FadeTint:
                _FadeTint(dt);
                break;
            case Behavior.ChangeTint:
                _ChangeTint();
                break;
            case Behavior.ToggleTint:
                _ToggleTint(dt);
                break;
            case Behavior.Move:
                _MoveObject(dt);
                break;
            case Behavior.MoveMiniShip:
                _MoveShipJourneyFinish(dt);
                break;
            case Behavior.MoveMiniShipRev:
                _MoveShipJourney(dt);
                break;
            case Behavior.Bounce:
                _BounceObject(dt);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies m_sprite in one step and removes itself. Without both a renderer and a sprite it
    /// does nothing and is tried again on the next Update.
    /// </summary>
    private void _ChangeSprites()
    {
        if (m_renderer != null && m_sprite != null)
        {
            m_renderer.sprite = m_sprite;
            if (SceneManager.Instance.CurrentScene.AnimManager != null)
            {
                SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
            }
        }
    }

    /// <summary>
    /// With interval 0.25 and duration 1, the sprite flips on the first call and then roughly every
    /// 0.25 seconds until the duration runs out. After that the original sprite is restored, so the
    /// toggle never ends on the alternate sprite, and the animation is removed.
    /// </summary>
    private void _ToggleSprite(float dt)
    {
        if (m_sprite != null)
        {
            if (m_duration > 0.0f)
            {
                m_duration -= dt;
                if (m_intervalCounter > 0.0f)
                {
                    m_intervalCounter -= dt;
                }
                else
                {
                    // The next sprite is chosen from the renderer's current sprite, so any other
                    // change to the renderer between calls alters the sequence.
                    if (m_renderer.sprite == m_spriteReference)
                    {
                        m_renderer.sprite = m_sprite;
                    }
                    else
                    {
                        m_renderer.sprite = m_spriteReference;
                    }
                    m_intervalCounter = m_interval;
                }
            }
            else
            {
                m_renderer.sprite = m_spriteReference;
                if (SceneManager.Instance.CurrentScene.AnimManager != null)
                {
                    SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
                }
            }
        }
    }

    /// <summary>
    /// Steps to the next frame each time the interval runs out and wraps to 0 after the last frame.
    /// The first call already advances, so with three sprites the sequence shown is 1, 2, 0, 1;
    /// frame 0 appears only on the wrap.
    /// </summary>
    private void _CycleSprites(float dt)
    {
        if (m_sprites != null)
        {
            if (m_intervalCounter > 0.0f)
            {
                m_intervalCounter -= dt;
            }
            else
            {
                if (spriteIndex < m_sprites.Length - 1)
                {
                    spriteIndex++;
                }
                else
                {
                    spriteIndex = 0;
                }
                // A null entry is not applied, so the previous frame stays on screen for that
                // interval.
                if (m_sprites[spriteIndex] != null)
                {
                    m_renderer.sprite = m_sprites[spriteIndex];
                }
                m_intervalCounter = m_interval;
            }
        }        
    }

    /// <summary>
    /// Cycles like _CycleSprites, but a frame listed in m_specialIndex is held for extra intervals
    /// before the index moves on.
    /// </summary>
    private void _CycleSpritesSpecial(float dt)
    {
        if (m_sprites != null)
        {
            if (m_intervalCounter > 0.0f)
            {
                m_intervalCounter -= dt;
            }
            else
            {
                // Holds are checked only below the last index, so a hold listed for the last frame
                // never takes effect.
                if (spriteIndex < m_sprites.Length - 1)
                {
                    for (int i = 0; i < m_specialIndex.Length; i++)
                    {
                        // Holding resets the interval and returns, so the frame stays one more
                        // full interval per remaining hold. With specialIndex {2} and count {3},
                        // frame 2 is shown for four intervals.
                        if (spriteIndex == m_specialIndex[i] && m_specialIndexCounter[i] > 0)
                        {
                            m_specialIndexCounter[i]--;
                            m_intervalCounter = m_interval;
                            return;
                        }
                    }
                    
                    spriteIndex++;
                }
                else
                {
                    // Wrapping restores every hold counter, so the next pass holds the same frames
                    // again.
                    spriteIndex = 0;
                    for (int i = 0; i < m_specialIndex.Length; i++)
                    {
                        m_specialIndexCounter[i] = m_specialIndexCount[i];
                    }
                }
                if (m_sprites[spriteIndex] != null)
                {
                    m_renderer.sprite = m_sprites[spriteIndex];
                }
                m_intervalCounter = m_interval;
            }
        }   
    }

    /// <summary>
    /// Switches alpha between 0 and 1 using the reference color's RGB, so a tint applied after
    /// construction is replaced. When it finishes, alpha is set back to 1 before removal.
    /// </summary>
    private void _BlinkSprite(float dt)
    {
        Color tempColor = m_colorReference;
        if (m_duration > 0.0f)
        {
            m_duration -= dt;
            if (m_intervalCounter > 0.0f)
            {
                m_intervalCounter -= dt;
            }
            else
            {
                m_intervalCounter = 0.0f;
                // The next state is chosen from the renderer's current alpha, so any alpha above
                // zero counts as visible.
                if (m_renderer.color.a > 0.0f)
                {
                    tempColor.a = 0.0f;
                    m_renderer.color = tempColor;
                }
                else
                {
                    tempColor.a = 1.0f;
                    m_renderer.color = tempColor;
                }
                m_intervalCounter = m_interval;
            }
        }
        else
        {
            tempColor.a = 1.0f;
            m_renderer.color = tempColor;
            if (SceneManager.Instance.CurrentScene.AnimManager != null)
            {
                SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
            }
        }
    }

    /// <summary>
    /// Alpha follows the remaining fraction of the duration. With a 2 second duration, after 0.5
    /// seconds FadeOut gives 0.75 and FadeIn gives 0.25.
    /// </summary>
    private void _FadeSprite(float dt)
    {
        Color tempColor = m_renderer.color;
        if (m_duration > 0.0f)
        {
            // The last step can push m_duration slightly below zero. The next call then takes the
            // finishing branch and pins alpha to exactly 0 or 1.
            m_duration -= dt;
            if (m_behavior == Behavior.FadeIn)
            {
                tempColor.a = 1.0f - (m_duration / m_durationReference);
            }
            else if (m_behavior == Behavior.FadeOut)
            {
                tempColor.a = m_duration / m_durationReference;
            }
        }
        else
        {
            if (m_behavior == Behavior.FadeIn)
            {
                tempColor.a = 1.0f;
                m_renderer.color = tempColor;
                if (SceneManager.Instance.CurrentScene.AnimManager != null)
                {
                    SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
                }
                return;
            }
            else if (m_behavior == Behavior.FadeOut)
            {
                tempColor.a = 0.0f;
                m_renderer.color = tempColor;
                // Fading out ends by deactivating the renderer's GameObject, so it must be
                // reactivated before it can be seen again.
                m_renderer.transform.gameObject.SetActive(false);
                if (SceneManager.Instance.CurrentScene.AnimManager != null)
                {
                    SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
                }
                return;
            }
    
        }

        m_renderer.color = tempColor;
    }

    /// <summary>
    /// Reapplied on every Update and never removes itself, so the tint holds until the animation is
    /// removed from outside.
    /// </summary>
    private void _ChangeTint()
    {
        m_renderer.color = m_altColor;
    }

    /// <summary>
    /// Ramps RGB from black to white over the duration with alpha 1. With a duration of 2, after
    /// 0.5 seconds value is 0.25 and the color is (0.25, 0.25, 0.25).
    /// </summary>
    private void _FadeTint(float dt)
    {
        float value = 0.0f;

        if (m_duration > 0.0f)
        {
            m_duration -= dt;
            value = (1.0f - (m_duration / m_durationReference));
            m_renderer.color = new Color(value, value, value);
        }
        else
        {
            if (m_behavior == Behavior.FadeIn)
            {
                m_renderer.color = new Color(1.0f, 1.0f, 1.0f);
                if (SceneManager.Instance.CurrentScene.AnimManager != null)
                {
                    SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Swaps between the starting color and the tint each interval, choosing from the renderer's
    /// current color. It restores the starting color before removing itself.
    /// </summary>
    private void _ToggleTint(float dt)
    {
        if (m_duration > 0.0f)
        {
            m_duration -= dt;
            if (m_intervalCounter > 0.0f)
            {
                m_intervalCounter -= dt;
            }
            else
            {
                if (m_renderer.color == m_colorReference)
                {
                    m_renderer.color = m_altColor;
                }
                else
                {
                    m_renderer.color = m_colorReference;
                }
                m_intervalCounter = m_interval;
            }
        }
        else
        {
            m_renderer.color = m_colorReference;
            if (SceneManager.Instance.CurrentScene.AnimManager != null)
            {
                SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
            }
        }
    }

    /// <summary>
    /// Steps x and y separately by speed*dt toward the target, so the path runs diagonally until
    /// one axis lines up, and z is not changed. Arrival is a box of half-width speed*dt: with speed
    /// 100 and dt 0.02 the step is 2, so x moving from 101 toward 100 becomes 99, which counts as
    /// arrived.
    /// </summary>
    private void _MoveObject(float dt)
    {
        Vector3 position = m_body.transform.position;

            if (position.x > m_target.x)
            {
                position.x -= (m_speed*dt);
            }
            else if (position.x < m_target.x)
            {
                position.x += (m_speed*dt);
            }

            if (position.y > m_target.y)
            {
                position.y -= (m_speed*dt);
            }
            else if (position.y < m_target.y)
            {
                position.y += (m_speed*dt);
            }

            if (position.x >= m_target.x - (m_speed * dt) && position.x <= m_target.x + (m_speed * dt) && 
                position.y >= m_target.y - (m_speed * dt) && position.y <= m_target.y + (m_speed * dt))
            {
                if (SceneManager.Instance.CurrentScene.AnimManager != null)
                {
                    SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
                }
            }

            // The position is still written on the arrival tick, so the object ends within one
            // step of the target rather than exactly on it.
            m_body.transform.position = position;
    }

    /// <summary>
    /// Reverses direction once local y passes the origin plus or minus bounce. The sign of m_speed
    /// is checked so the reversal happens only once per excursion. It overshoots the limit by up to
    /// one step and never removes itself.
    /// </summary>
    private void _BounceObject(float dt)
    {
        Vector3 location = m_body.transform.localPosition;

        if ((location.y > (m_origLocalPos.y + m_bounce) && m_speed > 0.0f) ||
            (location.y < (m_origLocalPos.y - m_bounce) && m_speed < 0.0f))
        {
            m_speed *= -1.0f;
        }

        location.y += m_speed * dt;

        m_body.transform.localPosition = location;
    }

    /// <summary>
    /// Walks m_body's local position through m_targets in order using MoveTowards. Within speed*dt
    /// of the current waypoint on both x and y, the index advances and that tick makes no move.
    /// Passing the last waypoint removes the animation.
    /// </summary>
    private void _MoveShipJourney(float dt)
    {
        if (m_body == null)
        {
            return;
        }

        Vector3 pos = m_body.transform.localPosition;
        Vector3 localPos = Vector3.zero;

        if (localPos.y < 0.0f)
        {
            localPos.y += m_speed * dt;
        }
        else
        {
            localPos.y = 0.0f;

            // Once the index is past the end of the list, m_target keeps the last waypoint.
            if (m_targetIndex < m_targets.Count)
            {
                m_target = m_targets[m_targetIndex];
            }
            
            if (pos.x >= m_target.x - (m_speed * dt) && pos.x <= m_target.x + (m_speed * dt) &&
                pos.y >= m_target.y - (m_speed * dt) && pos.y <= m_target.y + (m_speed * dt))
            {
                m_targetIndex++;
                if (m_targetIndex >= m_targets.Count)
                {
                    if (SceneManager.Instance.CurrentScene.AnimManager != null)
                    {
                        SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
                    }
                }
                return;
            }

            m_body.transform.localPosition = Vector3.MoveTowards(m_body.transform.localPosition, m_target, m_speed * dt);
        }
    }

    /// <summary>
    /// Runs in two phases. First it raises the Person child's local y toward 0 at m_speed. Then it
    /// moves m_body in world space through m_targets, and after the last waypoint it lowers the
    /// child toward -SHIP_HEIGHT one step per call before removing itself.
    /// </summary>
    private void _MoveShipJourneyFinish(float dt)
    {

        Vector3 pos = m_body.transform.position;

        if (!m_isUp)
        {
            Transform person = m_body.transform.FindChild(PERSON);
            pos = person.transform.localPosition;
            if (pos.y < 0.0f)
            {
                pos.y += m_speed * dt;
            }
            else
            {
                // Clamped to exactly 0, so the second phase starts from a fixed child height.
                pos.y = 0.0f;
                person.transform.localPosition = pos;
                m_isUp = true;
            }
            person.transform.localPosition = pos;
        }
        else
        {
            if (m_targetIndex < m_targets.Count)
            {
                m_target = m_targets[m_targetIndex];
            }

            // The arrival test uses the world position read at the top, matching the world-space
            // MoveTowards below. Reaching a waypoint spends the tick without moving.
            if (pos.x >= m_target.x - (m_speed * dt) && pos.x <= m_target.x + (m_speed * dt) &&
                pos.y >= m_target.y - (m_speed * dt) && pos.y <= m_target.y + (m_speed * dt))
            {
                m_targetIndex++;
                if (m_targetIndex >= m_targets.Count)
                {
                    Transform person = m_body.transform.FindChild(PERSON);
                    if (person != null)
                    {
                        Vector3 localPos = person.transform.localPosition;
                        if (m_isUp)
                        {
                            // The body stays on the last target, so every later call lands here
                            // again and lowers the child by one more step.
                            if (localPos.y > -SHIP_HEIGHT)
                            {
                                localPos.y -= m_speed * dt;
                            }
                            else
                            {
                                localPos.y = -SHIP_HEIGHT;
                                person.transform.localPosition = localPos;
                                if (SceneManager.Instance.CurrentScene.AnimManager != null)
                                {
                                    SceneManager.Instance.CurrentScene.AnimManager.RemoveAnimation(this);
                                }
                                return;
                            }
                        }
                        person.transform.localPosition = localPos;
                    }
                }
                return;
            }

            m_body.transform.position = Vector3.MoveTowards(m_body.transform.position, m_target, m_speed * dt);
        }
    }

    /// <summary>
    /// Forces a ship journey to its end state so that its next Update finishes it. For
    /// MoveMiniShip, the child is set to -SHIP_HEIGHT and the body to the last waypoint, with the
    /// index on it. The next call then passes the arrival check, finds the child not above
    /// -SHIP_HEIGHT, and removes the animation.
    /// </summary>
    public void FinishAnimation()
    {
        if (m_body == null)
        {
            return;
        }

        Vector3 pos = Vector3.zero;
        m_targetIndex = m_targets.Count - 1;
        if (m_behavior == Behavior.MoveMiniShip)
        {
            pos = m_body.transform.FindChild(PERSON).transform.localPosition;
            pos.y = -SHIP_HEIGHT;
            m_body.transform.FindChild(PERSON).transform.localPosition = pos;
            m_body.transform.position = m_targets[m_targets.Count - 1];
            m_isUp = true;
        }
        else if (m_behavior == Behavior.MoveMiniShipRev)
        {
            pos = m_body.transform.position;
            pos.y = 0.0f;
            m_body.transform.position = pos;
            m_body.transform.localPosition = m_targets[m_targets.Count - 1];
        }
        else if (m_behavior == Behavior.FadeTint)
        {
            m_duration = 0.0f;
            m_renderer.color = new Color(1.0f, 1.0f, 1.0f);
        }
    }
}
