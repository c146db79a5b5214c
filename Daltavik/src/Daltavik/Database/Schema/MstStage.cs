/*
 * Maps one row of the m_stage table: a stage's id, name and image plus its show and new flags.
 * Both flags are bools over private ints holding 1 or 0. Migration copies both flags from the old
 * database onto the new row with the same stage_id.
 */
using UnityEngine;
using SQLite4Unity3d;

namespace Daltavik.Database.Schema
{
    /// <summary>
    /// ステージマスター
    /// </summary>
    [TableAttribute("m_stage")]
    public class MstStage
    {
        /// ステージid
        [PrimaryKey]
        public int stage_id { get; set; }

        /// 名称
        public string name { get; set; }

        /// 画像
        public string image { get; set; }

        /// 表示
        private int _is_show;
        public bool is_show
        {
            get
            {
                // Any backing value other than 1 reads as hidden.
                return _is_show == 1;
            }
            set
            {
                if (value)
                {
                    _is_show = 1;
                }
                else
                {
                    _is_show = 0;
                }
            }
        }

        private int _is_new;
        public bool is_new
        {
            get
            {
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
