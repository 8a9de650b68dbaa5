/*
 * Lets the arena UI handle a main-button click first; the base handler runs when OnOpenUI returns
 * false, which it does in every case.
 */
using UnityEngine;

public class ArenaMainBtnCog :MainBtnCog {
    public ArenaMainUI arenaUI;
    public GameObject btnBack;
    public override void OnClickBtn(MainBtnType type) {
        if (!arenaUI.OnOpenUI(type))
        {
            base.OnClickBtn(type);
        }        
    }
}
