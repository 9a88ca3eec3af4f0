using UnityEngine;

/// <summary>
/// Maps the GUI, laid out for an 800 x 600 screen, onto the real screen, and hands the new matrix
/// to everything that draws GUI when the screen size changes.
/// </summary>
public class ScreenManager : MonoBehaviour {
	private int itsScreenWidth;
	private int itsScreenHeight;

	public void Start () {
		itsScreenWidth = Screen.width;
		itsScreenHeight = Screen.height;
	}

	public void Update () {
		if (Screen.width != itsScreenWidth || Screen.height != itsScreenHeight) {
			itsScreenWidth = Screen.width;
			itsScreenHeight = Screen.height;

			Matrix4x4 guiMatrix = GetGuiMatrix(Vector2.zero, 1, 0);
			// The managers live beside this one; the performance monitor is made by the menu.
			SendMessage("ChangeGuiMatrix", guiMatrix, SendMessageOptions.DontRequireReceiver);
			GameObject gameMonitor = GameObject.Find("GameMonitor(Clone)");
			if (gameMonitor) gameMonitor.SendMessage("ChangeGuiMatrix", guiMatrix, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// thePosition is a fraction of the screen; the GUI is turned by theAngle degrees about it and
	/// scaled by theScale.
	/// </summary>
	public static Matrix4x4 GetGuiMatrix (Vector2 thePosition, float theScale, float theAngle) {
		Vector3 screenPosition = new Vector3(thePosition.x * Screen.width, thePosition.y * Screen.height, 0);
		Vector3 screenScale = new Vector3(Screen.width / 800.0f, Screen.height / 600.0f, 1);
		
		return Matrix4x4.TRS(screenPosition, Quaternion.identity, screenScale) * Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, theAngle), Vector3.one * theScale);
	}
}
