/*
 * Pressing Space plays the assigned dialogue asset through the DialogueText singleton, restarting
 * any dialogue already showing.
 */
using UnityEngine;

namespace WelbeVel.UI.Examples {
    public class DisplayDialogueTest : MonoBehaviour {
        public DialogueData Dialogue;

        void Update() {
            if (Input.GetKeyDown(KeyCode.Space)) {
                DialogueText.Instance.ShowDialogue(Dialogue.ToDialogueSequence());
            }
        }
    }
}
