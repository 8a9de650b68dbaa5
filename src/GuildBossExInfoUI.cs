/*
 * Declares a panel that adds nothing to UIBase and behaves as the base panel.
 */
using UnityEngine;

public class GuildBossExInfoUI : UIBase
{
}
