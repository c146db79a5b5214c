/*
 * Editor hook that runs as assets are saved: it loads each prefab being saved and logs an error
 * for each null component slot on the prefab or on any child, inactive ones included.
 */
using UnityEngine;
using UnityEditor;
using System;

/// <summary>
/// プレハブ内に謎のMissing(Missing (Mono Script)、Missing Prefab)がないか探す
/// </summary>
public class MissingScriptLogFinder : UnityEditor.AssetModificationProcessor
{
	static string[] OnWillSaveAssets(string[] paths)
	{
		try {
			foreach (string path in paths) {

				// The check ignores case, and paths that aren't prefabs are skipped.
				if (!path.ToUpper().EndsWith(".PREFAB")) {
					continue;
				}

				// The part before "Assets" is cut off so AssetDatabase gets a project-relative
				// path.
				GameObject prefab =  (GameObject)AssetDatabase.LoadMainAssetAtPath(path.Substring(path.IndexOf("Assets")));

				//子も含めたオブジェクトすべてを対象
				Transform[] objectComponents = prefab.GetComponentsInChildren<Transform>(true);
				foreach (Transform go in objectComponents) 
				{
					//このゲームオブジェクトにアタッチされているコンポーネントをすべて対象
					Component[] components = go.gameObject.GetComponents<Component>();
					foreach (Component component in components) 
					{
						//Missingなコンポーネント発見
						if (component==null) 
						{
							Debug.LogError("!!!" + path + "に Missing が見つかったよ!!!");
						}
					}
				}
			}
		}
		catch (Exception ex)
		{	//保存時にエラーpopupが出るが強制的に続ける
			Debug.LogError(ex.Message); 
		}

		// Returning every path unchanged lets all the assets save, even when errors were logged.
		return paths;
	}
}
