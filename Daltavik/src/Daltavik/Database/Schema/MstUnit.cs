using UnityEngine;
using SQLite4Unity3d;

namespace Daltavik.Database.Schema
{
    /// <summary>
    /// キャラクターマスター
    /// </summary>
    [TableAttribute("m_unit")]
    public class MstUnit
    {
        /// キャラクターid
        [PrimaryKey]
        public int unit_id { get; set; }

        /// プレハブ名
        public string prefab { get; set; }

        /// レアリティ
        public int rarity { get; set; }

        /// コスト
        public int cost { get; set; }

        /// ソートタイプ
        public int sort_type { get; set; }
    }
}
