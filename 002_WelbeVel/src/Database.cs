using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's fixed data: the characters that speak in dialogues and the missions.
/// </summary>
public class Database : WelbeVel.Singleton<Database>
{
	[Serializable]
	public class DialogueCharacter
	{
		public DialogueCharacterID ID;
		public string Name;
		public Sprite Sprite;
	}

	public List<DialogueCharacter> DialogueCharacters = new List<DialogueCharacter>();

	/// <summary>
	/// Returns null for a character that has no entry.
	/// </summary>
	public DialogueCharacter GetDialogueCharacter(DialogueCharacterID id)
	{
		return DialogueCharacters.Find(c => c.ID == id);
	}
}
