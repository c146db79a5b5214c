/*
 * Adds to the deck manager singleton a reactive flag, updateFlow, that starts false.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public partial class MultipleDeckManager : SingletonMonoBehavibour<MultipleDeckManager>
{
    public BoolReactiveProperty updateFlow = new BoolReactiveProperty();
}
