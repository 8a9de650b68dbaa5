/*
 * Declares a UIBase panel type with no members of its own.
 */
using UnityEngine;

public class NpcTalkUI : UIBase
{
}
