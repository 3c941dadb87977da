/*
 * One party member's combat stats, with static registries of players by name and of the order used
 * for random targeting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player 
{
    public static List<string> playerOrder;
    public static Dictionary<string, Player> players = new Dictionary<string, Player>();

    public string playerName;
    public int attack;
    public int defense;
    public int hp;
    public int precision = 100;
    
    public void takeDamages(int damages)
    {
        hp -= damages / defense;
    }
}
