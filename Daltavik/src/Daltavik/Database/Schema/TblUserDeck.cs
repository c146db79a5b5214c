using SQLite4Unity3d;
using UnityEngine;

namespace Daltavik.Database.Schema
{
    /// <summary>
    /// デッキ情報
    /// </summary>
    [TableAttribute("t_user_deck")]
    public class TblUserDeck
    {
        /// デッキid
        [PrimaryKey]
        public int deck_id { get; set; }

        /// キャラクターid
        [PrimaryKey]
        public int unit_id { get; set; }

        /// キャラクター数
        public int num { get; set; }
    }
}
