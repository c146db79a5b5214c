using UnityEngine;
using SQLite4Unity3d;

namespace Daltavik.Database.Schema
{
    /// <summary>
    /// バージョン情報
    /// </summary>
    [TableAttribute("m_version_info")]
    public class MstVersionInfo
    {
        /// バージョン
        [PrimaryKey]
        public string version { get; set; }

        /// osタイプ
        public string os_name { get; set; }
    }
}
