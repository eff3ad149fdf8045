/*
 * Designer-authored dialogue asset in which each entry pairs a character ID with text.
 * ToDialogueSequence turns the entries into a runtime DialogueSequence by looking up each
 * character's name and sprite in the Database singleton.
 */
using UnityEngine;
using System;
using WelbeVel;
using WelbeVel.UI;
 
[CreateAssetMenu( fileName = "DialogueText", menuName = "Warships/DialogueText", order = 1)]
[Serializable]
public class DialogueData : ScriptableObject
{
    #region Items

    [Serializable]
    public class DialogueInfo
    {
        public DialogueCharacterID Character;

        [Multiline(3)]
        public string Text;
    }

    [Serializable]
    public class DialogueSequenceData
    {
        public DialogueInfo[] Dialogues;
    }

    #endregion
    public DialogueSequenceData Dialogue;

    public DialogueSequence ToDialogueSequence()
    {
        var result = new DialogueSequence();
        // The result holds one Dialogue per authored entry, in the same order; an empty Dialogues
        // array gives an empty sequence.
        result.Dialogues = new Dialogue[Dialogue.Dialogues.Length];
        for( int i =0; i < result.Dialogues.Length; i++ )
        {
            var data = Singleton<Database>.Instance.GetDialogueCharacter(Dialogue.Dialogues[i].Character);
            result.Dialogues[i] = new Dialogue();
            result.Dialogues[i].Name = data.Name;
            result.Dialogues[i].Sprite = data.Sprite;

            // Text comes from the asset while Name and Sprite come from the database record, so
            // changing a character's record affects every asset that uses its ID.
            result.Dialogues[i].Text = Dialogue.Dialogues[i].Text;
        }

        return result;
    }
}
