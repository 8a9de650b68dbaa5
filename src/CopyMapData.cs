/*
 * A serialized container holding the copy map chapters as a plain array, with no lookup.
 */
using System;
using UnityEngine;

[Serializable]
public class CopyMapData : ScriptableObject
{
	public CopyChapter[] data;
}
