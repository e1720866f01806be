using System.Collections.Generic;
using UnityEngine;

namespace Combo
{
    /// <summary>
    /// Parent of the tutorial dialogues (Dialog). Each finished dialogue records its object name in
    /// tutorial_done_list, which is kept in db.txt between runs; MegatronMovieHandler reads the
    /// list in its Start.
    /// </summary>
    public class TutorialManager : MonoBehaviour
    {
        public FightManager fightManager;

        [HideInInspector]
        public List<string> tutorial_done_list = new List<string>();

        /// <summary>
        /// The wave in which the last tutorial dialogue was finished.
        /// </summary>
        [HideInInspector]
        public int lastTutorWave;

        /// <summary>
        /// Loads the list before any Start reads it.
        /// </summary>
        void Awake()
        {
            if (ES2.Exists("db.txt?tag=tutorial_done_list"))
            {
                tutorial_done_list = ES2.LoadList<string>("db.txt?tag=tutorial_done_list");
            }
        }

        void Start()
        {
            GameManager.Instance.GameManagerOnQuit += Save;
        }

        protected void Save()
        {
            ES2.Save<string>(tutorial_done_list, "db.txt?tag=tutorial_done_list");
        }
    }
}
