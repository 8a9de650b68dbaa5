/*
 * Number stepper whose minus and plus buttons and typed input keep an integer clamped to 1–99.
 * onBack is notified after each change.
 */
using UnityEngine;using System.Collections.Generic;public class UIMinuPlus : UIBase {public UIInput number;public GameObject btnMinus;public GameObject btnPlus;public OnBack onBack;
/// <summary>
/// onChange is cleared first so this handler is the only one. Empty text is ignored instead of
/// being parsed.
/// </summary>
protected override void Awake(){base.Awake();UIEventListener.Get(btnMinus).onClick=delegate(GameObject go){SetNumber(true);};UIEventListener.Get(btnPlus).onClick=delegate(GameObject go){SetNumber(false);};number.onChange.Clear();EventDelegate.Add(number.onChange,delegate(){if(number.value!=string.Empty){vNumber(int.Parse(number.value));if(onBack!=null)onBack();}});}
public int Number{get{return int.Parse(number.value);}set{number.value=value.ToString();}}
void SetNumber(bool isMinus){int num=0;if(isMinus)num=int.Parse(number.value)-1;else num=int.Parse(number.value)+1;vNumber(num);if(onBack!=null)onBack();}
/// <summary>
/// Example: 99 plus one gives 100, which is clamped back to 99. 1 minus one stays 1.
/// </summary>
void vNumber(int i){if(i<1)i=1;if(i>99)i=99;number.value=i.ToString();}}
