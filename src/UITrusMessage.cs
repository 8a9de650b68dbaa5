using UnityEngine;

/// <summary>
/// Asks whether to pay silver or contribution for another challenge, with three callbacks for
/// silver, contribution and cancel.
/// </summary>
public class UITrusMessage : UIMessage {
    public GameObject btnPrestige;
    public string message = "[00ffff]本次伤害[-] {0} [00ffff]总共伤害[-] {1}\r\n是否消耗 [00ffff]{2} 银两[-] / [00ffff]{3} 贡献[-] 挑战？\r\n[00ffff]剩余挑战次数[-] {4}";
    public void Load(int Hurt, int TotalHurt, int Silver, int Prestige, int Count, OnBack onSilver, OnBack onPrestige, OnBack onBack, bool isShow = true) {
        // The five values fill {0} to {4} in order. Example: 120, 900, 50, 10, 3 reads damage 120,
        // total 900, cost 50 silver or 10 contribution, 3 tries left. The base confirm button runs
        // onSilver.
        Load(string.Format(message, Hurt, TotalHurt, Silver, Prestige, Count), onSilver, isShow);
        labMessage.pivot = UIWidget.Pivot.Center;
        
        UIEventListener.Get(btnPrestige).onClick = delegate(GameObject go)
                                              {
                                                  if (onPrestige != null) onPrestige();
                                              };
        // Both handlers are replaced on every Load, so only the latest callbacks fire.
        UIEventListener.Get(btnCencel).onClick = delegate(GameObject go)
                                                  {
                                                      if (onBack != null) onBack();
                                                  };
    }

}
