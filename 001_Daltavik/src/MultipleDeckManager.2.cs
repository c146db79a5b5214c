using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class MultipleDeckManager : SingletonMonoBehavibour<MultipleDeckManager>
{
    public BoolReactiveProperty updateFlow = new BoolReactiveProperty();
    public int index = 3;
    /// <summary>
    /// Cycles the deck 1, 2, 3, then back to 1.
    /// </summary>
    public int Increment()
    {
        ++index;
        index = index > 3 ? 1 : index;
        // Forces a notify even though the value did not change, so listeners always hear of the
        // switch.
        updateFlow.SetValueAndForceNotify(updateFlow.Value);
        return index;
    }
}
