/*
 * Shows a sequence of speaker lines in a text box with a typewriter reveal. ShowDialogue stops
 * running coroutines and starts the sequence: the panel fades in, then each line is revealed one
 * character per TextRate real-time seconds. Clicks either skip to the end of the line, advance to
 * the next one, or, after the last, fade the panel out and raise OnDialogueComplete. The flags
 * dialogueActive, newDialogueAvailable and textComplete, set by the coroutines and read by
 * OnClick, decide which click action applies.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.UI {
    [Serializable]
    public class Dialogue {
        public string Name;
        [Space(5)] [Multiline(3)] public string Text;
        public Sprite Sprite;
    }
    
    [Serializable]
    public class DialogueSequence {
        public Dialogue[] Dialogues;
    }

    public class DialogueText : MonoBehaviour {
        /// <summary>
        /// First-awake singleton; a duplicate destroys itself and leaves Instance as it is.
        /// </summary>
        public static DialogueText Instance;
        [SerializeField] private float TextRate = .04f;
        [SerializeField] private Text Name;
        [SerializeField] private Text Text;
        [SerializeField] private Image characterImage;
        [SerializeField] private GameObject TextboxPanel;
        [SerializeField] private GameObject textCompleteIcon;
        [SerializeField] private DG.Tweening.DOTweenAnimation fadeTween;
        private DialogueSequence currentDialogue;
        /// <summary>
        /// Number of characters of the current line already shown.
        /// </summary>
        private int currentIndex = 0;
        private int currentDialogueIndex = 0;
        private bool newDialogueAvailable = false;
        private bool textComplete = false;
        private bool dialogueActive = false;
        public Action OnDialogueComplete;

        void Awake() {
            if (Instance != null) {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            TextboxPanel.SetActive(false);
        }

        public void ShowDialogue(DialogueSequence newDialogue) {
            StopAllCoroutines();
            currentDialogue = newDialogue;
            currentDialogueIndex = 0;
            currentIndex = 0;
            TextboxPanel.SetActive(true);
            StartCoroutine(StartDialogueSequence());
        }

        /// <summary>
        /// Clicks are ignored until the fade-in tween has played; Dialogues must hold at least one
        /// entry because index 0 is read.
        /// </summary>
        IEnumerator StartDialogueSequence() {
            dialogueActive = false;
            currentDialogueIndex = 0;
            textComplete = false;
            textCompleteIcon.SetActive(false);
            characterImage.enabled = true;
            characterImage.sprite = currentDialogue.Dialogues[0].Sprite;
            Text.text = string.Empty;
            Name.text = currentDialogue.Dialogues[0].Name;

            fadeTween.DORewind();
            fadeTween.DOPlayForward();
            yield return new WaitForSecondsRealtime(fadeTween.tween.Duration(true));

            dialogueActive = true;
            SetDialogue();
        }

        void SetDialogue() {
            textCompleteIcon.SetActive(false);
            currentIndex = 0;
            newDialogueAvailable = false;
            characterImage.enabled = true;
            characterImage.sprite = currentDialogue.Dialogues[currentDialogueIndex].Sprite;

            Name.text = currentDialogue.Dialogues[currentDialogueIndex].Name;
            UpdateText();
            StartCoroutine(AnimateTextCoroutine());
        }

        void UpdateText() {
            // Splitting at currentIndex keeps the rest of the line laid out but invisible, so
            // wrapping does not shift as letters appear; e.g. "Hi!" at index 1 becomes
            // "H<color=#0000>i!</color>".
            Text.text = currentDialogue.Dialogues[currentDialogueIndex].Text.Substring(0, currentIndex)
                        + "<color=#0000>" + currentDialogue.Dialogues[currentDialogueIndex].Text.Substring(currentIndex) +
                        "</color>"; //Unity secretdly supports clear color keyword (visible tag invisible text).
        }

        void TextComplete() {
            textCompleteIcon.SetActive(true);
            // Only the last line sets textComplete; earlier lines let the next click advance
            // instead.
            if (currentDialogueIndex < currentDialogue.Dialogues.Length - 1) {
                newDialogueAvailable = true;
            }
            else {
                textComplete = true;
            }
        }

        IEnumerator AnimateTextCoroutine() {
            yield return new WaitForSecondsRealtime(TextRate);
            currentIndex += 1;
            UpdateText();
            if (currentIndex < currentDialogue.Dialogues[currentDialogueIndex].Text.Length) {
                // Each step restarts itself as a new coroutine until the whole line shows, then
                // TextComplete runs.
                StartCoroutine(AnimateTextCoroutine());
            }
            else {
                TextComplete();
            }
        }

        public void OnClick() {
            if (dialogueActive == false)
                return;

            if (newDialogueAvailable) {
                currentDialogueIndex += 1;
                SetDialogue();
            }
            else if (textComplete) {
                textComplete = false;
                dialogueActive = false;
                StartCoroutine(FadeOutText());
            }
            else {
                // Skipping jumps to one before the end, so the running coroutine's next step shows
                // the full line and calls TextComplete; e.g. a 10-character line jumps to 9, then
                // 10.
                currentIndex = currentDialogue.Dialogues[currentDialogueIndex].Text.Length - 1;
            }
        }

        private IEnumerator FadeOutText() {
            fadeTween.DOPlayBackwards();
            // The panel is hidden only after the reverse fade has had its full duration.
            yield return new WaitForSecondsRealtime(fadeTween.tween.Duration(true));
            TextboxPanel.SetActive(false);


            if (OnDialogueComplete != null)
                OnDialogueComplete();
        }
    }
}
