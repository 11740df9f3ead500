using UnityEngine;

// A mission's reward: its sprite and, in x2, the "x<count>" label.
public class MissionRewardLoader : MonoBehaviour
{
	public UISprite itemSprite;
	public GameObject x2;

	public void LoadFromContent(SpinnerItem.SpinnerItemData reward)
	{
		FunSingleton<NGUIManager>.Instance.LoadUISpriteProportionally(itemSprite, reward.SpriteName, reward.getScale());
		itemSprite.color = reward.spriteColor;
		x2.SetActive(true);
		x2.GetComponent<UILabel>().text = "x" + reward.count;
	}
}
