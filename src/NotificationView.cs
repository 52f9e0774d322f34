/*
 * Shows a short notification. On Android it shows a native long toast through the Java bridge.
 * Elsewhere an in-scene box moves from y 0 to its original position, waits two seconds, then rises
 * and hides. The static ShowMessage uses the instance stored in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationView : MonoBehaviour
{
	public Text label;
	public RectTransform box;

	private Vector2 originalPosition;
	private Vector2 position;
	private static NotificationView instance = null;
	private Direction mode = Direction.None;
	private string toastString;
	private AndroidJavaObject currentActivity;
	private AndroidJavaClass UnityPlayer;
	private AndroidJavaObject context;

	private enum Direction
	{
		None,
		Up,
		Down
	}

	private void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
		this.originalPosition = this.box.anchoredPosition;
		this.position = this.box.anchoredPosition;

		// The activity and application context are fetched once here; the toast code needs both.
		if (Application.platform == RuntimePlatform.Android)
		{
			UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
		}

	}

	public void showToastOnUiThread(string toastString)
	{
		this.toastString = toastString;
		AndroidJavaRunnable showtoast = new AndroidJavaRunnable(showToast);
		// The toast is created and shown on the activity's UI thread through runOnUiThread.
		currentActivity.Call("runOnUiThread", showtoast);
	}

	private void showToast()
	{
		Debug.Log(this + ": Running on UI thread");
		AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
		AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString);
		AndroidJavaObject toast = toastClass.CallStatic<AndroidJavaObject>("makeText", context, javaString, toastClass.GetStatic<int>("LENGTH_LONG"));
		// The vertical offset is 22% of the screen height, e.g. 1920 pixels gives 422.
		toast.Call("setGravity", 17, 0, (int)(Screen.height * 0.22f));
		toast.Call("show");
	}

	public static void ShowMessage(string message)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			instance.showToastOnUiThread(message);
		}
		else
		{
			instance.Show(message);
		}
	}

	private void Show(string message)
	{
		label.text = message;
		gameObject.SetActive(true);
		position.y = 0.0f;
		box.anchoredPosition = position;
		mode = Direction.Down;
	}

	private void Update()
	{
		if (mode == Direction.Down)
		{
			// The velocity restarts at zero every frame instead of carrying over between calls.
			float currentVelocity = 0;
			position.y = Mathf.SmoothDamp(position.y, originalPosition.y, ref currentVelocity, 0.04f);
			box.anchoredPosition = position;

			// Closer than 1 unit counts as arrived; MoveUp is scheduled 2 seconds later.
			if (Mathf.Abs(position.y - originalPosition.y) < 1.0f)
			{
				mode = Direction.None;
				Invoke("MoveUp", 2.0f);
			}
		}

		if (mode == Direction.Up)
		{
			// Rises at 800 units per second until y passes -1, then the notification is hidden.
			position.y += 800.0f * Time.deltaTime;
			box.anchoredPosition = position;

			if (position.y > -1.0f)
			{
				mode = Direction.None;
				gameObject.SetActive(false);
			}
		}
	}

	private void MoveUp()
	{
		mode = Direction.Up;
	}
}
