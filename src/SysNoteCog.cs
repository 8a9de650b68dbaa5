/*
 * Scrolls system notices across a label. Play pulls a notice from ChatDataMessage and fades the
 * panel in, and FixedUpdate moves the text left by Spend each step. Once the text leaves the view
 * the next notice is popped, and an empty notice fades the panel out and stops the scrolling.
 */
using UnityEngine;

public class SysNoteCog : MonoBehaviour
{
    public UILabel label;
    public int Spend = 2;
    private GameWindowState _state;
    private bool isFirst = true;

    private void Start()
    {
    }

    private void FixedUpdate()
    {
        if (label.text.Length == 0)
            return;
        MoveLabel();
    }

    private void OnDestroy()
    {
    }

    private void Init()
    {
    }

    public void Play()
    {
        // The first call only schedules a second Play through GTimer with a 2500 delay; later
        // calls start playback only when nothing is showing.
        if (isFirst)
        {
            isFirst = false;
            GTimer.AddTimer(MonoMainScene.mono, 2500, obj => Play());
        }
        else
        {
            if (label.text.Length != 0)
                return;
            PlayNextMessage();
            if (label.text.Length == 0)
                return;
            OpenSysNote();
        }
    }

    private void ResetPos()
    {
        Vector3 pos = label.transform.localPosition;
        pos.x = 320f;
        label.transform.localPosition = pos;
    }

    private void MoveLabel()
    {
        Vector3 pos = label.transform.localPosition;
        pos.x -= Spend;
        // The next message comes once the position drops below minus (right edge + 320). For
        // example, a right edge of 200 gives a limit of -520, passed from 320 after 421 steps at
        // Spend 2.
        if (pos.x < -(label.drawingDimensions.z + 320.0))
            PlayNextMessage();
        else
            label.transform.localPosition = pos;
    }

    private void PlayNextMessage()
    {
        label.text = ChatDataMessage.PopSysNote();
        // An empty pop fades the panel out, and the empty text also halts MoveLabel through the
        // check in FixedUpdate.
        if (label.text.Length == 0)
            CloseSysNote();
        ResetPos();
    }

    private void OpenSysNote()
    {
        TweenAlpha.Begin(gameObject, 1f, 1f);
    }

    private void CloseSysNote()
    {
        TweenAlpha.Begin(gameObject, 0.5f, 0f);
    }
}
