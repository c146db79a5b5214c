/*
 * IMGUI test of the EveryUpdate, TakeWhile and Finally pattern used for timed animations: Start
 * runs a one-second timer fed by Time.deltaTime, and Dispose cancels it.
 */
using UnityEngine;
using System;
using UniRx;

public class TestUniRx : MonoBehaviour
{
    System.IDisposable dispose;

    void Start()
    {
    }
    void Update()
    {

    }
    void OnGUI()
    {

        Rect rect = new Rect(0, 0, 100, 60);
        if (GUI.Button(rect, "Start"))
        {
            float time = 0;
            float end = 1;
            System.Action a = () =>
            {
            };
            // Each Start press makes a new subscription and overwrites dispose, so Dispose reaches
            // only the latest one, and earlier ones end after a second or when the object is
            // destroyed.
            this.dispose = Observable.EveryUpdate().TakeWhile(_ => time < end).Finally(a)
                       .Subscribe(v =>
                       {
                           time += Time.deltaTime;
                       }).AddTo(gameObject);
        }
        rect.y += 70;
        if (GUI.Button(rect, "Dispose"))
        {
            if (dispose != null)
            {
                dispose.Dispose();
            }
        }

    }
}
