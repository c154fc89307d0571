/*
 * One notification row: UpdateItem fills the text with the opponent's name and the level title and
 * requests the avatar, while Fight and Remove pass this row to the parent UINotifications.
 */
using UnityEngine;
using Facebook;

public class UINotificationView : MonoBehaviour
{
	public Notification notification;

	public UITexture Avatar;
	public UILabel Text;
	public UIButton PlayButton;
	public UIButton RemoveButton;

	public void UpdateItem()
	{
		Text.text = string.Format(Localizator.Get(LocalizatorStrings.BeatYou), notification.opponentName, ProductInfo.Instance.GetLevel(notification.levelId).Title);

		Social.GetAvatar(notification.opponentId, Avatar);
	}

	void Fight()
	{
		var controller = this.GetParentComponent<UINotifications>();
		controller.Fight(this);
	}

	void Remove()
	{
		var controller = this.GetParentComponent<UINotifications>();
		controller.RemoveItem(this);
	}
}
