// Stand-in for Simple IAP System's SIS.DBManager, not the real plug-in: the currency (funds) and
// player-data store, kept in PlayerPrefs under "SIS.funds.<id>" and "SIS.data.<id>".
using SimpleJSON;
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        private const string FundsPrefix = "SIS.funds.";
        private const string DataPrefix = "SIS.data.";

        public static int GetFunds(string currency)
        {
            return PlayerPrefs.GetInt(FundsPrefix + currency, 0);
        }

        public static void SetFunds(string currency, int value)
        {
            PlayerPrefs.SetInt(FundsPrefix + currency, value);
        }

        public static void IncreaseFunds(string currency, int value)
        {
            SetFunds(currency, GetFunds(currency) + value);
        }

        /// <summary>The stored value, or null when nothing is stored under that id.</summary>
        public static JSONNode GetPlayerData(string id)
        {
            if (!PlayerPrefs.HasKey(DataPrefix + id)) return null;
            return new JSONData(PlayerPrefs.GetString(DataPrefix + id, ""));
        }

        public static void SetPlayerData(string id, JSONData data)
        {
            PlayerPrefs.SetString(DataPrefix + id, data == null ? "" : data.Value);
        }

        /// <summary>Adds value to the number stored under id (0 when none) and returns the sum.</summary>
        public static int IncrementPlayerData(string id, int value)
        {
            JSONNode current = GetPlayerData(id);
            int sum = (current == null ? 0 : current.AsInt) + value;
            SetPlayerData(id, new JSONData(sum));
            return sum;
        }
    }
}
