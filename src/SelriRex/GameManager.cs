namespace SelriRex
{
    using UnityEngine;

    /// <summary>
    /// Keeps the player's money in PlayerPrefs ("money"); the single instance is created on first
    /// access.
    /// </summary>
    public class GameManager
    {
        private static GameManager instance;

        public static GameManager Instance
        {
            get
            {
                return instance ?? (instance = new GameManager());
            }
        }

        public void AddMoney(int amount)
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + amount);
            EventManager.TriggerEvent(GameEvents.UPDATE_GUI);
        }
    }
}
