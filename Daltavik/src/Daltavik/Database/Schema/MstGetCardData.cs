using UnityEngine;
using SQLite4Unity3d;

namespace Daltavik.Database.Schema
{
    /// <summary>
    /// 報酬カード設定
    /// </summary>
    [TableAttribute("m_get_card_data")]
    public class MstGetCardData
    {
        /// id
        [PrimaryKey]
        public int id { get; set; }

        ///  ユニットid
        [PrimaryKey]
        public int unit_id { get; set; }

        ///確率
        public float percentage { get; set; }

        ///数
        public int num { get; set; }
    }
}
