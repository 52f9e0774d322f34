using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A hold button: amount rises to 1 while it is held and falls back to 0 once it is released.
/// </summary>
public class ComponentButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Seconds from released to fully pushed, and back.
	/// </summary>
	private const float PushTime = 0.25f;

	public float amount;
	public bool isPressed;
	public UnityEvent OnStateChange = new UnityEvent();

	public void OnPointerDown(PointerEventData eventData)
	{
		isPressed = true;
		OnStateChange.Invoke();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isPressed = false;
		OnStateChange.Invoke();
	}

	private void Update()
	{
		float change = Time.deltaTime / PushTime;
		amount = Mathf.Clamp01(isPressed ? amount + change : amount - change);
	}
}
