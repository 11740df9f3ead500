/*
 * Opens the spin machine on click when the tutorial allows it; otherwise shows a one-button locked
 * dialog.
 */
using UnityEngine;

public class SlotMachineIco : MonoBehaviour
{
    void Awake()
    {
        UIEventListener.Get(this.gameObject).onClick += delegate(GameObject go)
        {
            if (InGameSerializedSingleton<TutorialProgressManager>.Instance.isSlotmachineAllowed)
                InGameSerializedSingleton<spinnMachine>.Instance.Show();
            else
                DialogGui.Instance.showTextAndOneButtons(Language.Get("tutorial_locked"), false, Language.Get("tutorial_locked_content"), Language.Get("OK"), false, null, null);
        };
    }
}
