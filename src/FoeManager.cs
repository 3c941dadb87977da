/*
 * Fills the shared Foe.foes registry with five enemies the first time a FoeManager wakes. Later
 * wakes find the registry non-empty and leave the stored foes and their current values untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoeManager : MonoBehaviour
{
    void Awake()
    {
        Dictionary<string, Foe> foes = Foe.foes;
        // The registry is static, so this guard seeds it only once per run and keeps any changes
        // made to the stored foes.
        if (foes.Count == 0)
        {
            Foe glassblower = new Foe();
            glassblower.maxHp = 25;
            glassblower.hp = 25;
            glassblower.attack = 5;
            glassblower.defense = 5;
            glassblower.foeName = "glass-blower";
            glassblower.precision = 1;
            // Each foe is stored under its foeName, which must match the names Skills uses
            // (Foe.foes["glass-blower"] and its skills table) and the parent object name that
            // StartFight looks up.
            foes[glassblower.foeName] = glassblower;

            Foe jeweler = new Foe();
            jeweler.maxHp = 30;
            jeweler.hp = 30;
            jeweler.attack = 5;
            jeweler.defense = 5;
            jeweler.foeName = "jeweler";
            jeweler.precision = 1;
            foes[jeweler.foeName] = jeweler;

            Foe vegetable_seller = new Foe();
            vegetable_seller.maxHp = 30;
            vegetable_seller.hp = 30;
            vegetable_seller.attack = 5;
            vegetable_seller.defense = 5;
            vegetable_seller.foeName = "vegetable seller";
            vegetable_seller.precision = 1;
            foes[vegetable_seller.foeName] = vegetable_seller;

            Foe clairvoyant = new Foe();
            clairvoyant.maxHp = 30;
            clairvoyant.hp = 30;
            clairvoyant.attack = 5;
            clairvoyant.defense = 5;
            clairvoyant.foeName = "clairvoyant";
            clairvoyant.precision = 1;
            foes[clairvoyant.foeName] = clairvoyant;

            // The butcher trades attack for defense: with defense 10, a 60-damage hit removes 6 hp
            // instead of 12.
            Foe butcher = new Foe();
            butcher.maxHp = 50;
            butcher.hp = 50;
            butcher.attack = 3;
            butcher.defense = 10;
            butcher.foeName = "butcher";
            butcher.precision = 1;
            foes[butcher.foeName] = butcher;
        }
    }
}
