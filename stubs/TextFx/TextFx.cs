// Stand-in for TextFx (Asset Store text animation library): TextFxUGUI is a plain UI Text; its animation manager only records the calls.
using UnityEngine.UI;

namespace TextFx
{
    public class TextFxAnimationManager
    {
        // Stand-in only: how often PlayAnimation ran, and whether SetEndState came after the last play.
        public int PlayCount { get; private set; }
        public bool AtEndState { get; private set; }

        public void PlayAnimation(float delay = 0, int starting_action_index = 0) { PlayCount++; AtEndState = false; }
        public void SetEndState() => AtEndState = true;
    }

    public class TextFxUGUI : Text
    {
        readonly TextFxAnimationManager m_AnimationManager = new TextFxAnimationManager();
        public TextFxAnimationManager AnimationManager => m_AnimationManager;
        public void SetText(string new_text) => text = new_text;
    }
}
