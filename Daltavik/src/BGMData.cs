/// <summary>
/// Serializable enum with None at -1, so MOGISEN is 0 and TITLE 17.
/// </summary>
[System.Serializable]
public enum BGMData
{
    None = -1,
    MOGISEN,
    SYUUGEKI,
    OUKOKUGUN,
    UI,
    KISEISEIBUTU,
    SHINGUN,
    MAKAIYAMA,
    ASYA,
    GAISEN,
    URAGIRI,
    HOPE,
    STAFFROLL,
    BOSS,
    BOSS_LAST,
    BATTLE,
    JINGLE_LOSE,
    JINGLE_WIN,
    TITLE,
}
