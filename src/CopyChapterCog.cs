/*
 * Component type with no fields or behaviour beyond a parameterless constructor.
 */
using UnityEngine;

public class CopyChapterCog : MonoBehaviour 
{
    public CopyChapterCog()
    {
    
    }
}
