/*
 * Lists notifications in a grid and lets the player delete one or race against its stored score.
 * Activate rebuilds the list from NotificationController, then marks every notification as read.
 * Fight hides the grid and shows progress text, then loads the shadow score from the server. In
 * the callback it attaches that score to the level as the opponent and loads the level.
 */
using UnityEngine;
using Facebook;

public class UINotifications : MonoBehaviour
{
	public UINotificationView ViewSource;
	public UIGrid Grid;
	public UILabel ProgressLabel;
	public GameObject Back;

	void Start()
	{
		useGUILayout = false;
	}

	void Activate()
	{
		Initialize();

		NotificationController.SetAllReaded();
	}

	void Initialize()
	{
		Grid.gameObject.SetActive(true);
		ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingNotifications);

		// Old rows are destroyed immediately, not at frame end, so only the new rows are children
		// when the grid repositions.
		foreach (var i in Grid.GetComponentsInChildren<UINotificationView>())
			DestroyImmediate(i.gameObject);

		foreach (var info in NotificationController.Notifications)
		{
			var nv = ViewSource.Clone();
			nv.notification = info;
			nv.transform.parent = Grid.transform;
			nv.transform.localPosition = Vector3.zero;
			nv.transform.localScale = Vector3.one;
			nv.transform.localRotation = Quaternion.identity;

			nv.UpdateItem();
		}

		Grid.Reposition();
		ProgressLabel.text = string.Empty;
	}

	public void RemoveItem(UINotificationView view)
	{
		GALocal.FlurryEvent("Delete message notification");
		// The notification is deleted from the controller before its row is removed, and the grid
		// then closes the gap.
		NotificationController.Delete(view.notification.id);
		DestroyImmediate(view.gameObject);
		Grid.Reposition();
	}

	public void Fight(UINotificationView view)
	{
		Grid.gameObject.SetActive(false);
		ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingShadow);
		ProgressLabel.gameObject.SetActive(true);

		// The score ID is sent as a string; the lambda captures view, so the level lookup happens
		// only after the shadow has loaded.
		Server.LoadShadow(view.notification.scoreId.ToString(), (scoreInfo) =>
		{
			var levelInfo = ProductInfo.Instance.GetLevel(view.notification.levelId);

			GALocal.FlurryEvent("Start race from notification", levelInfo.Title);

			// load shadow
			levelInfo.OpponentScore = scoreInfo;

			ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingLevel);

			UI.instance.LoadLevel(levelInfo, true);
			ProgressLabel.gameObject.SetActive(false);
		});
	}
}
