/*
 * A serialized container holding copy reward rows as a plain array, with no lookup.
 */
using System;
using UnityEngine;

[Serializable]
public class CopyRewardData : ScriptableObject
{
    public CopyRewardItem[] data;
}
