/*
 * Holds a dialogue as an editable asset and converts it into the runtime DialogueSequence that
 * DialogueText plays.
 */
using System;
using UnityEngine;

namespace WelbeVel.UI.Examples {
    [Serializable]
    public class DialogueData : ScriptableObject {
        [Serializable]
        public class DialogueInfo {
            public string Name;
            [Multiline(3)] public string Text;
            public Sprite Sprite;
        }
        

        [Serializable]
        public class DialogueSequenceData {
            public DialogueInfo[] Dialogues;
        }

        public DialogueSequenceData Dialogue;

        /// <summary>
        /// Builds new Dialogue objects with the same name, text and sprite per entry, in order; a
        /// null Dialogues array throws.
        /// </summary>
        public DialogueSequence ToDialogueSequence() {
            var s = new DialogueSequence();
            s.Dialogues = new Dialogue[Dialogue.Dialogues.Length];
            for (int i = 0; i < s.Dialogues.Length; i++) {
                s.Dialogues[i] = new Dialogue();
                s.Dialogues[i].Name = Dialogue.Dialogues[i].Name;
                s.Dialogues[i].Sprite = Dialogue.Dialogues[i].Sprite;
                s.Dialogues[i].Text = Dialogue.Dialogues[i].Text;
            }

            return s;
        }
    }
}
