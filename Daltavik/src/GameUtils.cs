/*
 * Static helpers for game code: two formatters turning seconds into minute'second"hundredths text,
 * a setter copying a level-parameter record onto a unit's components and attack-range collider, a
 * sorting-order shifter, and a weighted random draw of a card from database rows sharing an id.
 */
using UnityEngine;
using System.Linq;
using Daltavik.Database.Schema;

public class GameUtils {

    /// <summary>
    /// 経過時間を整形する
    /// </summary>
    /// <returns>The time format.</returns>
    /// <param name="timeValue">Time value.</param>
    public static string toTimeFormat(float timeValue)
    {
        // Example for 125.5: minute 2, second 5, fraction (5.5 - 5) * 100 = 50, giving 02'05"50;
        // the last field is hundredths, truncated.
        int minute = (int)timeValue / 60;

        int second = (int)timeValue % 60;

        float milliSecFrac = ((timeValue % 60) - second) * 100;

        return string.Format("{0:00}'{1:00}\"{2:00}", minute, second, (int)milliSecFrac);
    }

    /// <summary>
    /// 経過時間を整形する
    /// </summary>
    /// <returns>The time format.</returns>
    /// <param name="timeValue">Time value.</param>
    public static string toTimeFormat3(float timeValue)
    {
        // Same as toTimeFormat but minutes pad to three digits, so 125.5 gives 002'05"50.
        int minute = (int)timeValue / 60;

        int second = (int)timeValue % 60;

        float milliSecFrac = ((timeValue % 60) - second) * 100;

        return string.Format("{0:000}'{1:00}\"{2:00}", minute, second, (int)milliSecFrac);
    }

    /// <summary>
    /// ユニットにパラメータを設定する
    /// </summary>
    /// <returns>The unit parameter.</returns>
    /// <param name="g">The unit object.</param>
    /// <param name="p">The level parameters.</param>
    public static GameObject SetUnitParameter(GameObject g, MstUnitLevelParameter p)
    {
        g.GetComponent<UnitAttackController>().attack = p.attack;

        g.GetComponent<UnitAttackController>().magicAttack = p.magic_attack;

        g.GetComponent<UnitAttackController>().decreaseToughness = p.decrease_toughness;

        g.GetComponent<UnitMoveController>().speed = p.agility;

        g.GetComponent<UnitLifeComponent>().maxLife = p.life;

        g.GetComponent<UnitLifeComponent>().defense = p.defense;

        g.GetComponent<UnitLifeComponent>().magicDefense = p.magic_defense;

        g.GetComponent<UnitToughnessComponent>().maxToughness = p.toughness;

        // Current toughness starts full, equal to the maximum.
        g.GetComponent<UnitToughnessComponent>().toughness = p.toughness;

        // Requires a child named AttackRange carrying a BoxCollider2D.
        BoxCollider2D bc = g.transform.FindChild("AttackRange").GetComponent<BoxCollider2D>();

        int _offset = 0;

        if (g.GetComponent<UnitAttackController>().attack < 0) // 回復魔法だったら
        {
            _offset = 3; // 値が大きいほど，範囲が前に出る
        }
        
        // Example with range 4: a normal box has size 4 and center 2, covering local x 0 to 4; a
        // healing box has size 7 and center -1, covering -4.5 to 2.5.
        bc.size = new Vector2(p.range + _offset, bc.size.y);

        bc.offset = new Vector2(p.range / 2.0f - _offset, bc.offset.y); // offset四角形の中心と
        
        return g;
    }

    /// <summary>
    /// 指定したオフセットだけSortingOrderを変更するメソッド
    /// </summary>
    /// <returns>The unit order in layer.</returns>
    /// <param name="g">The unit object.</param>
    /// <param name="offset">Offset.</param>
    public static GameObject SetUnitOrderInLayer(GameObject g, int offset) {
        SpriteRenderer[] srs = g.GetComponentsInChildren<SpriteRenderer>();

        // Only active renderers are found, since GetComponentsInChildren skips inactive ones by
        // default.
        System.Array.ForEach(srs, sr => sr.sortingOrder = sr.sortingOrder + offset);

        return g;
    }

    public class GetCardData {
        public MstUnit unit;
        public int num;
    }

    /// <summary>
    /// idが一致するレコードの中からランダムにレコードを取得し，idが一致しなければnullで返します。
    /// </summary>
    /// <returns>The card by random.</returns>
    /// <param name="id">Identifier.</param>
    public static GameUtils.GetCardData GetCardByRandom(int id) {
        // Up to six attempts; an exception in an attempt is swallowed and counts as one.
        int loopCount = 0;
        while (loopCount <= 5)
        {
            try
            {
                var query = DataService.instance.connection.Table<MstGetCardData>().Where(_ => _.id == id);

                int offset = 10000000; // offsetが大きいほどアバウトになる。例えば10000000の時，0から9999999までランダムに整数を発生する。

                int rand = Random.Range(0, offset);

                float total = query.Aggregate(0f, (p, c) => p + c.percentage);

                // Example: percentages 30 and 10 give total 40 and scaled widths 7500000 and
                // 2500000.
                var probs = query.ToList().Select(a => ((a.percentage * offset) / total)); // offsetに数値変換する。

                float par = 0f;

                for (int ii = 0; ii < probs.Count(); ii++)
                {
                    // Each row owns the interval (par, par + width]; rand 5000000 picks the first
                    // row, 8000000 the second.
                    if ((par < rand && rand <= (par + probs.ElementAt(ii))))
                    {
                        var result = new GetCardData();

                        result.num = query.ElementAt(ii).num;

                        result.unit = DataService.instance.connection.Find<MstUnit>(query.ElementAt(ii).unit_id);

                        return result;
                    }
                    par += probs.ElementAt(ii);
                }

                loopCount++;
            }
            catch (System.Exception e)
            {
                loopCount++;
            }
        }

        // Reached when no id matches, since total is zero and probs empty, or after every attempt
        // misses or throws.
        return null;
    }
}
