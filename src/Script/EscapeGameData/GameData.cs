/*
 * Asset that holds the game's dialogue table and exposes it read-only.
 */
using UnityEngine;

namespace EscapeGameData
{
	//ゲーム内のデータテーブル
    public class GameData : ScriptableObject
    {
        [SerializeField] private GameTextData.SerifData 文庫;
        public GameTextData.SerifData SerifData { get { return 文庫; } }
    }
}
