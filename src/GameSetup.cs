/*
 * Builds fixed game tables when the scene starts and writes them with ES2: five enemy stat records
 * go to hero.txt and five hero-unlock quests go to db.txt. Start calls Initdb, which does all the
 * work.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSetup : MonoBehaviour
{
    /// <summary>
    /// Initdb runs every time this object starts, so both tables are saved again on each scene
    /// load, not just the first time.
    /// </summary>
    void Start ()
    {
        Initdb ();
    }

    /// <summary>
    /// Virtual, so a subclass can save different tables.
    /// </summary>
    public virtual void Initdb ()
    {
        // Each enemy takes four CoinsCurrrency amounts and a trailing 0, and the amounts rise by
        // tier: the first value goes 20, 40, 75, 184, 276.
        Enemy[] nizbase = { new Enemy ().Create (new CoinsCurrrency (20), new CoinsCurrrency (2), new CoinsCurrrency (2), new CoinsCurrrency (2), 0),        /*enemy 1*/
                    new Enemy ().Create (new CoinsCurrrency (40), new CoinsCurrrency (6), new CoinsCurrrency (5), new CoinsCurrrency (5), 0),
                    new Enemy ().Create (new CoinsCurrrency (75), new CoinsCurrrency (12), new CoinsCurrrency (8), new CoinsCurrrency (8), 0),/*enemy 3*/
                    new Enemy ().Create (new CoinsCurrrency (184), new CoinsCurrrency (24), new CoinsCurrrency (48), new CoinsCurrrency (48), 0),
                    new Enemy ().Create (new CoinsCurrrency (276), new CoinsCurrrency (36), new CoinsCurrrency (65), new CoinsCurrrency (65), 0) };                      /*enemy5*/

        // Saving writes the whole enemy array under the tag enemybasestat1 in hero.txt, so array
        // order is the tier order a reader gets back; insert new tiers at the end to keep existing
        // indices.
        ES2.Save (nizbase, "hero.txt?tag=enemybasestat1");

        List<QuestItem> listquest = new List<QuestItem> ();
        // The enum value is cast to int so the saved quest holds a plain integer.
        listquest.Add (new QuestItem ().Create ("New Herobot The Prime", 2, "Quest_optimus", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock1));
        listquest.Add (new QuestItem ().Create ("New Herobot Bee Bee", 9, "Quest_bumblebee", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock2));
        listquest.Add (new QuestItem ().Create ("New Herobot Bulk Head", 17, "Quest_0", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock3));
        listquest.Add (new QuestItem ().Create ("New Herobot Ratch", 33, "Quest_rachet", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock4));
        listquest.Add (new QuestItem ().Create ("New Herobot Magnus", 42, "Quest_magnus", "heroesUnlock", (int)heroesUnlockQuest.heroUnlock5));
        // Quests are saved in a different file from the enemy stats, so a reader must use db.txt
        // with the quest_list tag.
        ES2.Save (listquest, "db.txt?tag=quest_list");
    }
}
