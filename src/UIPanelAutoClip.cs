/*
 * On Awake, sets its panel's clip region to width 640 divided by Config.NowScale and height 1136.
 */
using UnityEngine;[RequireComponent(typeof(UIPanel))]public class UIPanelAutoClip : MonoBehaviour{public UIPanel mainPanel;UIPanel panel{get{if(mainPanel==null){mainPanel=GetComponent<UIPanel>();}return mainPanel;}}
void Awake(){
panel.baseClipRegion=new Vector4(0,0,640.0f/Config.NowScale,1136);}}
