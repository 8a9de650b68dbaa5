using UnityEngine;

/// <summary>
/// Shows one status-effect badge on a card. The depths captured in Awake let Close undo the
/// layering that SetPanelLayer adds.
/// </summary>
public class UICardBuffer : MonoBehaviour {
	public UISprite bufferBG;
	public UISprite bufferName;

	private int widgetDepthBG;
	private int widgetDepth;

	void Awake(){
		// Saves the starting depths so Close can restore them after SetPanelLayer raises them.
		widgetDepthBG = bufferBG.GetComponent<UIWidget>().depth;
		widgetDepth = bufferName.GetComponent<UIWidget>().depth;
	}

	void Start () {
	}

	public void SetBuffer(BufferType type,GameObject bufferPos)
	{
		// A type with no case here keeps whatever sprite was shown last, but the badge is still
		// activated.
		switch (type) {
		case BufferType.Confusion:
			bufferName.spriteName = "战斗_混乱";
			break;
		case BufferType.Dizziness:
			bufferName.spriteName = "战斗_晕眩";
			break;
		case BufferType.Poisoning:
			bufferName.spriteName = "战斗_中毒";
			break;
		case BufferType.Sleeping:
			bufferName.spriteName = "战斗_睡眠";
			break;
		case BufferType.BreakArmor:
			bufferName.spriteName = "战斗_物防降低";
			break;
		case BufferType.BreakMagic:
			bufferName.spriteName = "战斗_法防降低";
			break;
		case BufferType.Weak:
			bufferName.spriteName = "战斗_攻击降低";
			break;
		case BufferType.Seal:
			bufferName.spriteName = "战斗_封印";
			break;
		case BufferType.AddAtk:
			bufferName.spriteName = "战斗_攻击提升";
			break;
		case BufferType.AddPDef:
			bufferName.spriteName = "战斗_物防提升";
			break;
		case BufferType.AddMDef:
			bufferName.spriteName = "战斗_法防提升";
			break;
		case BufferType.AddCrit:
			bufferName.spriteName = "战斗_暴击提升";
			break;
		case BufferType.AddMiss:
			bufferName.spriteName = "战斗_闪避提升";
			break;
		case BufferType.Medical:
			bufferName.spriteName = "战斗_回血";
			break;
		}

		gameObject.SetActive(true);
	}

	public void Close(){

		gameObject.SetActive(false);

		// The depths are restored only when both saved depths are non-zero.
		if (widgetDepthBG != 0 && widgetDepth != 0) {
			bufferBG.GetComponent<UIWidget>().depth = widgetDepthBG;
			bufferName.GetComponent<UIWidget>().depth = widgetDepth;
		}
	}

	public void SetPanelLayer(int count){
		// The raise adds up across calls and lasts until Close restores the saved depth; only the
		// name sprite moves, not the background.
		bufferName.GetComponent<UIWidget> ().depth += count;
	}
}
