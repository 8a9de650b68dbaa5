/*
 * Fills and animates the level-up summary. It shows the previous level's caps from the level
 * table, the gain to the new level and any item reward. It also shows the story map unlocked at
 * the new level. The back button only becomes clickable after a delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILvUpAccout : UIBase
{
    public GameObject btnBack;
    public UILabel labLV;
    public UILabel labFriend;
    public UILabel labBag;
    public UILabel labStam;
    public UILabel labBStam;
    public UILabel labBAddStam;
    public UILabel labAddFriend;
    public UILabel labAddBag;
    public UILabel labAddReward;
    public UILabel labAddStam;
    public UIWidget[] uiGOs;
    public UIWidget[] addLabss;
    public UILabel labStoryMap;
    public GameObject goStoryMap;
    private UIOneTween uiOneTweeen;
    private List<UIListTween> uiListTween;
    private bool hasReset;

    private int nullX = 98;
    private int hasX = 154;
    public void Load(int Level, OnBack onBack)
    {
    
        var items = Global.GetInstance().levelExpData.GetExpItem(Level);
        // Caps come from the previous level and the "+" labels show the difference. Example:
        // MaxFriend 20 before and 25 now gives "20" and "+ 5". A zero difference shows an empty
        // label.
        var itemsContast = Global.GetInstance().levelExpData.GetExpItem(Level- 1);
        labLV.text = Level.ToString();
        
        labFriend.text = itemsContast.MaxFriend.ToString();
        labBag.text = itemsContast.MaxBag.ToString();
        labStam.text = itemsContast.MaxStam.ToString();

        // Shows stamina before the refund, e.g. sp 50 with BackStam 10 gives "40" and "+ 10".
        labBStam.text = (Global.GetInstance().user.sp - items.BackStam).ToString();
        labBAddStam.text = items.BackStam == 0 ? string.Empty : "+ " + items.BackStam.ToString();
        var contst = items.MaxFriend - itemsContast.MaxFriend;
        labAddFriend.text = contst == 0 ? string.Empty : "+ " + contst.ToString();
        contst = items.MaxBag - itemsContast.MaxBag;
        labAddBag.text = contst == 0 ? string.Empty : "+ " + contst.ToString();
        contst = items.MaxStam - itemsContast.MaxStam;
        labAddStam.text = contst == 0 ? string.Empty : "+ " + contst.ToString();

        if (items.bag != null && items.bag.Count>0)
        {
            // The reward label moves to hasX when it shows an item and to nullX for the short
            // "none" text.
            labAddReward.transform.localPosition = new Vector3(hasX,0,0);
            labAddReward.text = "[00ffff]"+items.bag.Name+"[-]  ×"+items.bag.Count;
        }
        else
        {
            labAddReward.transform.localPosition = new Vector3(nullX, 0, 0);
            
            labAddReward.text = "无" ;
        }

        TaskMapItem taskMapData = Global.GetInstance().worldInfoData.GetOpenTaskMap(Level);

        if (taskMapData != null)
        {
            goStoryMap.SetActive(true);
            labStoryMap.text = taskMapData.Name;
        }
        else
        {
            goStoryMap.SetActive(false);
        }

        gameObject.SetActive(true);
        if (uiOneTweeen == null)
            uiOneTweeen = UIOneTween.Load(gameObject);

        uiOneTweeen.Show(true, true);
        ShowInfo();

        // The back button is only wired after a timer of 2000, so early taps do nothing. The
        // handler clears itself on first use, so onBack runs once per Load.
        GTimer.AddTimer(MonoMainScene.mono, 2000, obj =>
        {
            UIEventListener.Get(btnBack).onClick = delegate(GameObject go)
            {
                UIEventListener.Get(btnBack).onClick = null;
                if (onBack != null)
                {
                    onBack();
                }
            };
        }
            );
    }

    private void ShowInfo()
    {
        // List tweens replay only after Close has set hasReset. On the first Load, hasReset is
        // still false and nothing runs here.
        if (hasReset)
        {
            hasReset = false;
            Debug.Log("LvUpShowInfo");
            if (uiListTween == null)
            {
                uiListTween = new List<UIListTween>();


                for (int i = 0; i < uiGOs.Length; i++)
                {
                    var listTween = UIListTween.Load(uiGOs[i].gameObject);
                    listTween.Show(true, true);
                    uiListTween.Add(listTween); 
                }
            }
            else
            {
                uiListTween.ForEach(listTween => listTween.Show(true, true));
            }
        }
    }


    public void Close()
    {
        hasReset = true;
        gameObject.SetActive(false);
    }
}
