/*
 * An empty generic ScriptableObject base whose type argument must implement IBaseData.
 */
using UnityEngine;

public class BaseData<T> : ScriptableObject  where T : IBaseData
{
	
}
