using UnityEngine;
using SQLite4Unity3d;

namespace Daltavik.Database.Schema
{
    /// <summary>
    /// キャラクターパラメータマスター
    /// </summary>
    [TableAttribute("m_unit_level_parameter")]
    public class MstUnitLevelParameter
    {
        /// キャラクターid
        [PrimaryKey]
        public int unit_id { get; set; }

        /// キャラクターレベルid
        [PrimaryKey]
        public int level { get; set; }

        /// 体力
        public int life { get; set; }

        /// 攻撃力
        public float attack { get; set; }

        /// 魔法攻撃力
        public float magic_attack { get; set; }

        /// 防御力
        public float defense { get; set; }

        /// 魔法防御力
        public float magic_defense { get; set; }

        /// 素早さ
        public float agility { get; set; }

        /// 射程距離
        public float range { get; set; }

        /// 与ノックバック
        public int toughness { get; set; }

        /// 被ノックバック
        public int decrease_toughness { get; set; }
    }
}
