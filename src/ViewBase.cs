/*
 * Base for views: it finds the GameLogic and subscribes OnExit to the InputHandler's exit event
 * only while enabled, so only active views react to exit input.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewBase : MonoBehaviour
{
	protected GameLogic logic;
	public GameLogic Logic
	{
		get
		{
			// Lazy lookup, because OnEnable runs before Start sets logic.
			if (logic == null)
			{
				logic = FindObjectOfType<GameLogic>();
			}
			return logic;
		}
	}

	protected virtual void Start()
	{
		logic = FindObjectOfType<GameLogic>();
	}

	protected virtual void OnEnable()
	{
		if (Logic)
		{
			Logic.GetComponent<InputHandler>().onExit.AddListener(OnExit);
		}
	}

	protected virtual void OnDisable()
	{
		if (Logic)
		{
			Logic.GetComponent<InputHandler>().onExit.RemoveListener(OnExit);
		}
	}

	protected virtual void OnExit() { }
}
