/*
 * Tap-driven dialogue event with two modes. Built from messages, it shows them one at a time and
 * advances on each tap release, first finishing the text animation and then closing the pane.
 * Built from a task list, it opens an unlocked-results pane and ignores taps, ending only when the
 * pane calls back. The state field and the finish flag decide whether the event can be skipped or
 * is finished.
 */
using UnityEngine;

public class EventTDialogue : EventTap
{
    protected enum TapState
    {
        ANIMATING,
        READY_TO_CLOSE,
        CLOSE,
        NONE,
    }
    /// <summary>
    /// Starts as NONE, so if _Commence returns early for lack of a DialogBuilder, _Finish reports
    /// the event done.
    /// </summary>
    private TapState m_currentState = TapState.NONE;

    protected Message[] m_messages;
	/// <summary>
	/// In task-list mode this message carries the sector number and is what GetMessages returns,
	/// since m_messages stays null.
	/// </summary>
	protected Message m_message = new Message ();

    protected System.Collections.Generic.List<NewTask> m_tL;

    private int m_messageIndex;

    private bool m_finishEvent;

    public EventTDialogue(Message message)
    {
        m_messages = new Message[] { message };
    }

    public EventTDialogue(Message[] messages)
    {
        m_messages = messages;
    }

    public EventTDialogue(System.Collections.Generic.List<NewTask> tL)
    {
        if (DatabaseManager.Instance != null)
        {
            m_message.sector = DatabaseManager.Instance.SectorNumber;
        }
        m_tL = tL;
    }

    /// <summary>
    /// True only for an event built with the task-list constructor.
    /// </summary>
    public bool IsResult()
    {
        if(m_tL != null)
        {
            return true;
        }
        return false;
    }

    public Message[] GetMessages
    {
        get
        {
            if(m_messages == null)
            {
                return new Message[] {m_message};
            }
            else
            {
                return m_messages;
            }
        }
    }

    protected override void _Commence()
    {
        if (DialogBuilder.Instance == null)
            return;

        if (HUDManager.Instance != null)
            HUDManager.Instance.HideHUD();

        if(m_messages != null)
        {
            _ReadMessages();
        }
        if (m_tL != null)
        {
            _EndTaskMessage();
        }
        m_currentState = TapState.ANIMATING;
    }

    protected override bool _Update(float dt)
    {
        _DetectInput();

        return false;
    }

    protected override bool _Skip ()
    {
        // Skipping is allowed once the text is fully shown, between messages, or after the results
        // pane has called back, but not while text is still animating.
        return m_currentState == TapState.READY_TO_CLOSE || m_currentState == TapState.NONE || m_finishEvent;
    }

    protected override bool _Finish ()
    {
        _DetectInput();

        return m_currentState == TapState.NONE || m_finishEvent;
    }

    private void _ReadMessages()
    {
        // An index at or past the end shows nothing and leaves the state as the caller set it.
        if(m_messageIndex < m_messages.Length)
        {
            DialogBuilder.Instance.CreateDialogPane(m_messages[m_messageIndex].speaker, m_messages[m_messageIndex].text);
            m_currentState = TapState.ANIMATING;
        }
    }

    private void _NextMessage()
    {
        // With two messages, closing the first moves the index to 1 and shows it. Closing the
        // second moves it to 2, nothing is shown and the state stays NONE, so _Finish returns
        // true.
        if(m_messages != null)
        {
            if(m_messageIndex < m_messages.Length)
            {
                ++m_messageIndex;
                _ReadMessages();
            }
            else
            {
                m_currentState = TapState.NONE;
            }
        }
    }

    private void _EndTaskMessage()
    {
        if(m_tL != null)
        {
            // _FinishEvent is the pane's callback and the only way this mode finishes, since
            // _DetectInput ignores taps when a task list is set.
            DialogBuilder.Instance.CreateUnlockedPane(m_tL, _FinishEvent, SceneManager.Instance.CurrentScene.transform);
        }
    }

    private void _FinishEvent()
    {
        m_finishEvent = true;
    }

    private void _DetectInput()
    {
        if(InputManager.Instance.OnUp())
        {
            switch (m_currentState)
            {
                case TapState.ANIMATING:
                    if(DialogBuilder.Instance.IsAnimationFinished)
                    {
                        if(m_tL == null)
                        {
                            DialogBuilder.Instance.ClosePane();
                            // The state is set to NONE before advancing so it stays NONE when no
                            // message remains; _ReadMessages sets ANIMATING otherwise.
                            m_currentState = TapState.NONE;
                            _NextMessage();
                        }
                    }
                    else
                    {
                        if(m_tL == null)
                        {
                            // The first tap during animation only completes the text; a second tap
                            // in READY_TO_CLOSE closes the pane.
                            DialogBuilder.Instance.FinishAnimation();
                            m_currentState = TapState.READY_TO_CLOSE;
                        }
                    }
                    break;
                        
                case TapState.READY_TO_CLOSE:
                case TapState.CLOSE:
                        if(m_tL == null)
                        {
                            DialogBuilder.Instance.ClosePane();
                            m_currentState = TapState.NONE;
                            _NextMessage();
                        }
                    break;
            }
        }
    }
}
