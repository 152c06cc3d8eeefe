using System;
using UnityEngine;

/// <summary>
/// Debug commands (from CMD_Commander) that change the save. One command per string, the name
/// first and its arguments after it, separated by spaces:
///   money N, spins N, resurrections N          set the counter to N
///   home N, wall N, shop N, factory N          set the building's grade
///   level N [S]                                last open level N (and season S)
///   weapon NAME N, spell NAME N                set the grade of an ID_Weapon / ID_Spell
///   spellcount NAME N                          set how many of a spell the player has
///   tutorials                                  mark every tutorial as completed
/// </summary>
public static class GameCMD
{
    public static void Execute(string[] commands)
    {
        for (int i = 0; i < commands.Length; i++)
        {
            Execute(commands[i]);
        }
    }

    static void Execute(string command)
    {
        string[] words = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }

        UserSaves saves = UserSaves.instance;
        switch (words[0].ToLowerInvariant())
        {
            case "money": saves.Money = int.Parse(words[1]); break;
            case "spins": saves.Spins = int.Parse(words[1]); break;
            case "resurrections": saves.CountResurrection = int.Parse(words[1]); break;
            case "home": saves.HomeUpgrade = int.Parse(words[1]); break;
            case "wall": saves.WallUpgrade = int.Parse(words[1]); break;
            case "shop": saves.ShopUpgrade = int.Parse(words[1]); break;
            case "factory": saves.FactoryUpgrade = int.Parse(words[1]); break;
            case "level":
                saves.IndexLastOpenLevel = int.Parse(words[1]);
                if (words.Length > 2)
                {
                    saves.IndexLastOpenSeason = int.Parse(words[2]);
                }
                break;
            case "weapon": saves.SetWeaponUpgrade(ParseId<ID_Weapon>(words[1]), int.Parse(words[2])); break;
            case "spell": saves.SetSpellUpgrade(ParseId<ID_Spell>(words[1]), int.Parse(words[2])); break;
            case "spellcount": saves.SetCountSpells(ParseId<ID_Spell>(words[1]), int.Parse(words[2])); break;
            case "tutorials": saves.SetAbstractStringState(true, "AllTutorialsCompleted"); break;
            default:
                Debug.LogError("Unknown command: " + command);
                return;
        }
        Debug.Log("Command executed: " + command);
    }

    static T ParseId<T>(string name)
    {
        return (T)Enum.Parse(typeof(T), name, true);
    }
}
