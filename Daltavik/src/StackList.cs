/*
 *  スタック用のリストを作成しています。処理でPOPする際に、上から順に処理を行いたいが、上手くいかなかったため作成しました。
*/


using System;
using System.Collections.Generic;
using UnityEngine;

public class StackList : List<int>
{
	public void Push(int item)
	{
		this.Add(item);
	}
	public int Pop()
	{
		// The last element is the top; an empty list throws here, so check isEmpty first.
		int item = this[Count - 1];
		RemoveAt (Count - 1);
		return item;
	}

	//コピーメソッド
	public StackList Copy()
	{
		//自分と同じリストを作成
		StackList copy = new StackList ();

		//forech文でリストの中を一つ一つコピーしていく。
		foreach (int i in this) 
		{
			copy.Add (i);
		}	
		return copy;
	}

	public void Shuffle()
	{
		int max = Count;
		StackList list = this.Copy ();

		Clear ();

		for (int i = 0; i < max; ++i) 
		{
			// Draws a random remaining item each step, since int Range excludes list.Count, which
			// gives a uniform random order.
			int r = UnityEngine.Random.Range (0, list.Count);
			Add (list [r]);
			list.RemoveAt(r);
		}
	}

	public bool isEmpty()
	{
		return Count == 0;
	}

}
