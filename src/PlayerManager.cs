/*
 * Seeds the static Player registry with Mushi and Kabuto, and sets their order, the first time it
 * wakes; later wakes keep the existing players and their hp.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    void Awake()
    {
        Dictionary<string, Player> players = Player.players;
        if(players.Count == 0)
        {
            Player mushi = new Player();
            mushi.playerName = "Mushi";
            mushi.hp = 100;
            mushi.attack = 4;
            mushi.defense = 6;
            players["Mushi"] = mushi;

            Player kabuto = new Player();
            kabuto.hp = 100;
            kabuto.attack = 6;
            kabuto.defense = 4;
            kabuto.playerName = "Kabuto";
            players["Kabuto"] = kabuto;

            // Skills picks a random target by index into this order, so it must list every key in
            // players.
            List<string> playerOrder = new List<string>();
            playerOrder.Add("Mushi");
            playerOrder.Add("Kabuto");
            Player.playerOrder = playerOrder;
        }
    }
}
