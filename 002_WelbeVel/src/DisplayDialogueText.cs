/*
 * Plays a dialogue asset after a delay and pauses the game while it is shown. Start waits
 * StartDelay seconds, saves and zeroes Time.timeScale, hands the sequence to DialogueText and
 * subscribes to its completion. On completion it raises OnDialogueCompleteEvent and restores the
 * saved time scale.
 */
using UnityEngine;
using System.Collections;
using WelbeVel.UI;
using UnityEngine.Events;

public class DisplayDialogueText : MonoBehaviour
{
    public enum DialogueType
    {
        OnStart,
    }

    [SerializeField]
    private DialogueType dialogueType;
 

    public DialogueData Dialogue;
    public float StartDelay = 1f;

    private float currentTimeScale;

    public UnityEvent OnDialogueCompleteEvent;

    IEnumerator Start()
    {
        if( dialogueType == DialogueType.OnStart )
        {
            // WaitForSeconds counts scaled time, so a time scale already at 0 here would stall the
            // wait.
            yield return new WaitForSeconds(StartDelay);

            currentTimeScale = Time.timeScale;
            Time.timeScale = 0;
            DialogueText.Instance.ShowDialogue(Dialogue.ToDialogueSequence());
            DialogueText.Instance.OnDialogueComplete += OnDialogueComplete;
        }
    }

    /// <summary>
    /// Raises the completion event only; it neither unsubscribes from DialogueText nor restores
    /// Time.timeScale.
    /// </summary>
    public void ForceComplete()
    {
        if( OnDialogueCompleteEvent != null )
        {
            OnDialogueCompleteEvent.Invoke();
        }
    }

    void OnDialogueComplete( )
    {
        if( OnDialogueCompleteEvent != null )
        {
            OnDialogueCompleteEvent.Invoke();
        }

        // Unsubscribing keeps a later dialogue's completion from calling this component again.
        DialogueText.Instance.OnDialogueComplete -= OnDialogueComplete;

        Time.timeScale = currentTimeScale;
    }
}
