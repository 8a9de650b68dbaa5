/*
 * Serializable record of one entry's plain fields, with an empty constructor and no logic.
 */
using UnityEngine;
using System;

[Serializable]
public class OpenFunItem
{
    public int ID;
    public string Name;
    public int Level;
    public int PowerID;
    public int TaskID;
    public int IsBackMain;
    public int OpenType;
    public string Intro;

    public OpenFunItem()
    {

    }
}
