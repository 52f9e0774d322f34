/*
 * Invokes onExit on the frame Escape goes down, which Unity also reports for Android's back
 * button.
 */
using UnityEngine;
using UnityEngine.Events;

public class InputHandler : MonoBehaviour {
    public UnityEvent onExit = new UnityEvent();

    private void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            onExit.Invoke();
        }
    }
}
