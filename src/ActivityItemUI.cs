/*
 * Holds the card icon widget for one cloned reward slot in a reward row.
 */
using UnityEngine;

public class ActivityItemUI : MonoBehaviour {
    public UICardICO iconItem;
}
