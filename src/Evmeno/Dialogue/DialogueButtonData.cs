using System;

namespace Evmeno.Dialogue
{
    /// <summary>
    /// One button of a dialogue row; the project's class carries the values.
    /// </summary>
    [Serializable]
    public abstract class DialogueButtonData
    {
        public abstract string GetLczKey { get; }
        public abstract BtnType GetBtnType { get; }

        /// <summary>
        /// The row the button leads to; empty means the next row of the group.
        /// </summary>
        public abstract string GetNextDialogueDataKey { get; }
        public abstract string GetCallbackKey { get; }
    }
}
