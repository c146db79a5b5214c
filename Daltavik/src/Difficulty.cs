/// <summary>
/// Serializable three-value enum; Normal is 0, Hard 1, Ex 2.
/// </summary>
[System.Serializable]
public enum Difficulty
{
    Normal,
    Hard,
    Ex,
}
