/*
 * Maps one row of t_user_unit: how many of a unit the player holds, keyed by unit_id, and whether
 * it is newly gained. Migration puts these rows back whole after the database is rebuilt.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Daltavik.Database.Schema
{
    /// <summary>
    /// 所持カード情報
    /// </summary>
    [TableAttribute("t_user_unit")]
    public class TblUserUnit
    {
        /// キャラクターid
        [PrimaryKey]
        public int unit_id { get; set; }

        /// キャラクター数
        public int num { get; set; }

        /// 新規フラグ
        private int _is_new;
        public bool is_new
        {
            get
            {
                // True only when the backing int is exactly 1.
                return _is_new == 1;
            }
            set
            {
                if (value)
                {
                    _is_new = 1;
                }
                else
                {
                    _is_new = 0;
                }
            }
        }
    }
}
