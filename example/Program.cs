using System;
using UnityEngine;

/// <summary>
/// Loads the kitchen scene ("Envoirnment") for level 2, runs it for a while and prints each line of
/// dialogue as it appears.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Global.Level = 2;
        Kitchen.Build();
        string shown = null;
        for (int i = 0; i < 20 * 60; i++) {
            Engine.Step();
            if (Dialogue.DLG.curDlg != shown) {
                shown = Dialogue.DLG.curDlg;
                Console.WriteLine(shown);
            }
        }
    }
}
