/*
 * Maps one row of the m_quest table: a quest inside a stage, with its display text, time limit,
 * reward setting ids, story texts and the player's progress for it. The boss and new flags are
 * bool properties over private ints that hold 1 or 0. DataService.MigrateDatabase carries is_new,
 * clear_status and best_time from the old database into the freshly copied one, matching rows on
 * both stage_id and quest_id.
 */
using SQLite4Unity3d;
using UnityEngine;

namespace Daltavik.Database.Schema
{
    /// <summary>
    /// クエストマスター
    /// </summary>
    [TableAttribute("m_quest")]
    public class MstQuest
    {
        /// ステージid
        [PrimaryKey]
        public int stage_id { get; set; }

        /// クエストid
        [PrimaryKey]
        public int quest_id { get; set; }

        /// 名称
        public string name { get; set; }

        /// 説明文
        public string script { get; set; }

        /// 画像
        public string image { get; set; }

        /// ボスステージ
        private int _is_boss;
        public bool is_boss
        {
            get
            {
                // Only a stored 1 reads as true; 0 or any other backing value reads as false.
                return _is_boss == 1;
            }
            set
            {
                // The setter writes only 1 or 0, so a flag set through it reads back the same.
                if (value)
                {
                    _is_boss = 1;
                }
                else
                {
                    _is_boss = 0;
                }
            }
        }

        /// 制限タイム
        public float target_time { get; set; }

        /// クエストクリア報酬
        public int quest_clear_get_card_data_id { get; set; }

        /// 制限タイムクリア報酬
        public int clear_target_time_get_card_data_id { get; set; }

        /// ビデオ広告視聴報酬
        public int video_ads_get_card_data_id { get; set; }

        /// 開始前演出文
        public string start_story { get; set; }

        /// 勝利演出文
        public string win_story { get; set; }

        /// 敗北演出文
        public string lose_story { get; set; }

        /// 新規フラグ
        private int _is_new;
        public bool is_new
        {
            get
            {
                // Uses the same encoding as is_boss: true only when the backing int is exactly 1.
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
        /// ベストタイム
        public float best_time { get; set; }

        /// クリアステータス
        public int clear_status { get; set; }

        /// 背景画像
        public string background_image { get; set; }

        /// bgm
        public int bgm { get; set; }
    }
}
